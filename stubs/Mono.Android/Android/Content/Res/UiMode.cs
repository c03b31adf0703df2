// Stand-in of Android.Content.Res.UiMode: the night and device-type bits of Configuration.UiMode.
using System;

namespace Android.Content.Res
{
    [Flags]
    public enum UiMode
    {
        TypeNormal = 1,
        NightNo = 16,
        NightYes = 32,
    }
}
