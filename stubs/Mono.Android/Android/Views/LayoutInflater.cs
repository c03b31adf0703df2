// Stand-in of Android.Views.LayoutInflater: builds a layout's view tree through the phone's
// layout loader (StandIn.UiResources.Layout); until one is set, an empty FrameLayout.
using Android.Content;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        public LayoutInflater(Context context) { Context = context; }

        public Context Context { get; }

        public LayoutInflater CloneInContext(Context newContext) => new LayoutInflater(newContext);

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = StandIn.UiResources.Layout?.Invoke(Context, resource) ?? new Android.Widget.FrameLayout(Context);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }
    }
}
