// Stand-in of AndroidX.Fragment.App.FragmentActivity: an activity with a FragmentManager; back pops
// its back stack before finishing; its fragments follow its resume/pause/destroy.
namespace AndroidX.Fragment.App
{
    public class FragmentActivity : Android.App.Activity
    {
        FragmentManager fragments;

        public FragmentManager SupportFragmentManager => fragments ??= new FragmentManager(this);

        protected override void OnResume()
        {
            base.OnResume();
            fragments?.DispatchResume();
        }

        protected override void OnPause()
        {
            fragments?.DispatchPause();
            base.OnPause();
        }

        protected override void OnDestroy()
        {
            fragments?.DispatchDestroy();
            base.OnDestroy();
        }

        public override void OnBackPressed()
        {
            if (!SupportFragmentManager.PopBackStackImmediate())
                base.OnBackPressed();
        }
    }
}
