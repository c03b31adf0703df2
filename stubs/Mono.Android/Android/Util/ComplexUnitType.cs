// Stand-in of Android.Util.ComplexUnitType: the units of a dimension (TextView.SetTextSize).
namespace Android.Util
{
    public enum ComplexUnitType
    {
        Dip = 1,
    }
}
