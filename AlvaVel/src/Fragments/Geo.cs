/*
 * Shows the GeoTablayout view as a fragment created through NewInstance; its lifecycle overrides
 * only call their base methods.
 */
using Android.Gms.Maps;
using Android.OS;
using Android.Views;
using Android.Widget;
using AlvaVel.Common;
using AlvaVel.Helpers;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace AlvaVel.Fragments
{
    public class Geo : Fragment
    {
        #region Google Map
        private GoogleMap map; //GoogleMap Instanec als Map deklariert
        #endregion
        private GoogleMap _map;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Factory that attaches an empty arguments bundle, matching the other fragments.
        /// </summary>
        public static Geo NewInstance()
        {
            var frag = new Geo
            {
                Arguments = new Bundle()
            };

            return frag;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // Inflated without a parent; the fragment manager attaches the returned view.
            return inflater.Inflate(Resource.Layout.GeoTablayout, null);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override async void OnActivityCreated(Bundle savedInstancesState)
        {
            base.OnActivityCreated(savedInstancesState);

        }
    }
}
