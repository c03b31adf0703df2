// Stand-in of Android.Util.ComplexUnitType: the units of a dimension (TextView.SetTextSize).
namespace Android.Util
{
    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
        Pt = 3,
        In = 4,
        Mm = 5,
    }
}
