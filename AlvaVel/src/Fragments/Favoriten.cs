/*
 * Lists the labels of all rows in a local SQLite table, OfflineDB in OfflineDB.db under the
 * personal folder, and opens a tapped entry in HTMLContentViewActivity. OnActivityCreated fills
 * itemlist through WriteListView, which first creates the table when the file is missing, and only
 * then wraps the list in an adapter. A tap looks the label up again and passes content, picture
 * link and label on through the static VariablenPublic fields.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using Android.Gms.Maps;
using Android.OS;
using Android.Views;
using Android.Widget;
using AlvaVel.Common;
using AlvaVel.Helpers;
using SQLite;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace AlvaVel.Fragments
{
    public class Favoriten : Fragment
    {
        private ListView listView;
        private List<string> itemlist;
        private double _currentCheckPosition;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            outState.PutDouble("current_choice", this._currentCheckPosition);
        }

        public override void OnHiddenChanged(bool hidden)
        {
            base.OnHiddenChanged(hidden);
        }

        public static Favoriten NewInstance()
        {
            var frag = new Favoriten
            {
                Arguments = new Bundle()
            };

            return frag;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            return inflater.Inflate(Resource.Layout.InfomFavoriteFragment, null);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override async void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            if (savedInstanceState != null)
                this._currentCheckPosition = savedInstanceState.GetDouble("current_choice", 0);

            listView = View.FindViewById<ListView>(Resource.Id.listView1);


            itemlist = new List<string>();

            // WriteListView contains no await, so it runs to completion synchronously here.
            // itemlist is therefore filled before the adapter below is created.
            WriteListView();

            ArrayAdapter<string> adapter = new ArrayAdapter<string>(this.Context, Android.Resource.Layout.SimpleListItem1, itemlist);
            listView.Adapter = adapter;
            listView.ItemClick += listView_ItemClick;
        }
        /// <summary>
        /// When no row matches the tapped label, an error toast is shown; any exception while
        /// building or showing it is ignored.
        /// </summary>
        private void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Get a reference for the database in your file system
            string Filename = "OfflineDB.db";
            string dbPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), Filename);
            var db = new SQLiteConnection(dbPath, true);
            var res = this.Resources;
            var item = itemlist[e.Position];
            // Matches the label exactly and uses the first row returned.
            var items = db.Query<OfflineDB>("select * from OfflineDB where Label = ?", item);
            if (items.Count > 0)
            {
                VariablenPublic.HttpContent = items[0].Content;
                VariablenPublic.ArtImageURL = items[0].PictureLink;
                VariablenPublic.ArtHeader = items[0].Label;
                Intent myIntent = new Intent(this.Context, typeof(HTMLContentViewActivity));
                StartActivity(myIntent);
            }
            else
            {
                try
                {
                    Toast.MakeText(this.Context, res.GetString(Resource.String.error_nosearchentry), ToastLength.Long).Show();
                }
                catch
                {

                }
            }
        }
        /// <summary>
        /// Offlinedatenbank schreiben wenn Datei nicht vorhanden
        /// Erstmalig Datei schreiben (und speichern)
        /// </summary>
        /// <returns></returns>
        public async Task<bool> WriteListView()
        {
            // The existence check must come before the connection below is opened. sqlite-net
            // opens with the create flag by default, so the file would exist afterwards either
            // way.
            string Filename = "OfflineDB.db";
            string dbPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            var checkIfFileExists = File.Exists(dbPath + "/" + Filename);
            // Get a reference for the database in your file system
            var database = new SQLiteConnection(Path.Combine(dbPath, Filename), true);
            //Wenn keine Datenbank vorhanden ist, diese erstellen mit Schema
            if (!checkIfFileExists)
            {
                // A new file gets the OfflineDB table so that the count and scan below find a
                // table to read. Errors while creating it are ignored.
                try
                {
                    #region
                    // Create the Counter table if it doesn't already exist
                    database.CreateTable<OfflineDB>();
                    #endregion
                }
                catch
                {

                }
            }
            //schreibe weitere Werte in die Liste
            if (database.Table<OfflineDB>().Count() != 0)
            {
                foreach (var cc in database.Table<OfflineDB>())
                {
                    itemlist.Add(cc.Label);
                }
            }
            // Returns true whenever it completes; an empty table just leaves itemlist empty.
            return true;
        }
    }
}
