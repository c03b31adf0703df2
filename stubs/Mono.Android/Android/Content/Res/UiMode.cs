// Stand-in of Android.Content.Res.UiMode: the night and device-type bits of Configuration.UiMode.
using System;

namespace Android.Content.Res
{
    [Flags]
    public enum UiMode
    {
        TypeUndefined = 0,
        TypeNormal = 1,
        TypeDesk = 2,
        TypeCar = 3,
        TypeTelevision = 4,
        TypeAppliance = 5,
        TypeWatch = 6,
        TypeVrHeadset = 7,
        TypeMask = 15,
        NightUndefined = 0,
        NightNo = 16,
        NightYes = 32,
        NightMask = 48,
    }
}
