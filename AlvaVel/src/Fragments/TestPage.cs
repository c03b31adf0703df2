/*
 * An AndroidX fragment that only shows the TestPage layout; NewInstance creates it with an empty
 * argument bundle.
 */
using AndroidX.Fragment.App;
using Android.OS;
using Android.Views;
using AlvaVel;

namespace AlvaVel.Fragments {
    public class TestPage: Fragment {
        public override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
        }

        public static TestPage NewInstance() {
            return new TestPage { Arguments = new Bundle() };
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            base.OnCreateView(inflater, container, savedInstanceState);
            // With a null parent, the layout root's XML layout parameters are ignored, and the
            // fragment manager attaches the returned view itself.
            var contentView = inflater.Inflate(Resource.Layout.TestPage, null);

            return contentView;
        }


        public override async void OnActivityCreated(Bundle savedInstancesState) {
            base.OnActivityCreated(savedInstancesState);
        }
    }
}
