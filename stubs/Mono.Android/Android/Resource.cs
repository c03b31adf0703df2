// Stand-in of Android.Resource: the framework's own resources the app names (Android's ids).
namespace Android
{
    public static class Resource
    {
        public static class Color
        {
            public const int HoloBlueLight = 17170450;
            public const int HoloBlueDark = 17170451;
        }

        public static class Id
        {
            public const int Home = 16908332;
        }

        public static class Layout
        {
            public const int SimpleListItem1 = 17367043;
            public const int SimpleSpinnerItem = 17367048;
            public const int SimpleSpinnerDropDownItem = 17367049;
        }
    }
}
