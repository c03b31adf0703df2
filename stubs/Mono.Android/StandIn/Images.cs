// Stand-in phone: the picture an ImageView shows, by the name of the app's drawable or mipmap.
namespace StandIn
{
    public static partial class Phone
    {
        public static string ImageName(Android.Widget.ImageView view) => view.ImageResource == 0 ? null
            : Android.Content.Res.ResourceTable.NameOf("Drawable", view.ImageResource) ?? Android.Content.Res.ResourceTable.NameOf("Mipmap", view.ImageResource);
    }
}
