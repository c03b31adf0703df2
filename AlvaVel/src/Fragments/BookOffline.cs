/*
 * Shows a searchable list of entry titles read from a local SQLite file, BooksOffline.db, in the
 * app's personal folder, and opens the chosen entry in HTMLContentViewActivity. On first start
 * WriteListView downloads that file over HTTP when it is missing, then fills the shared itemlist
 * with every Label. Only if that succeeds does OnActivityCreated wire up the list, the search box
 * and the category spinner. The spinner and the search box both rebuild itemlist from a LIKE
 * query, and they keep the category and search text in static VariablenPublic fields, so each
 * handler sees the other's last value. Tapping a row looks the title up again and passes its
 * content and label on through VariablenPublic.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AlvaVel.Common;
using AlvaVel.Helpers;
using SQLite;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace AlvaVel.Fragments
{
    public class BookOffline : Fragment
    {
        private ListView listView;
        private Spinner spinner1;
        /// <summary>
        /// Labels currently shown. The list view's adapter wraps this list, and listView_ItemClick
        /// indexes it by row position, so it must stay in the same order as the adapter's rows.
        /// </summary>
        private List<string> itemlist;
        private EditText editView;
        private AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout swipeContainer;

        /// <summary>
        /// Popup Dialog on Android
        /// </summary>
        private AlertDialog dialog;
        /// <summary>
        /// Popup Dialog on Android Builder
        /// </summary>
        private AlertDialog.Builder dialogBuilder;
        private readonly string _fullPathWhereToSave;
        private ProgressBar Progressbar;
        /// <summary>
        /// Stored under "current_choice" in OnSaveInstanceState and read back in OnActivityCreated.
        /// It defaults to 0 when there is no saved state.
        /// </summary>
        private double _currentCheckPosition;
        /// <summary>
        /// Length of the search box text at its last change, set before the newline check.
        /// </summary>
        private int _TextLenght;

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

        /// <summary>
        /// Factory that attaches an empty arguments bundle to each new fragment.
        /// </summary>
        public static BookOffline NewInstance()
        {
            var frag = new BookOffline
            {
                Arguments = new Bundle()
            };

            return frag;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // The layout is inflated without a parent; the fragment manager attaches the returned
            // view.
            return inflater.Inflate(Resource.Layout.BookFragmentOffline, null);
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

            var res = this.Resources; // Resource object which will be used to retrieve strings

            listView = View.FindViewById<ListView>(Resource.Id.listView1);
            spinner1 = View.FindViewById<Spinner>(Resource.Id.spinner1);

            editView = View.FindViewById<EditText>(Resource.Id.editTextSearchBook);

            swipeContainer = View.FindViewById<AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout>(Resource.Id.swipeContainer);
            // The pull-to-refresh container serves only as a busy indicator. It is disabled here
            // and turned on just while a download or search runs.
            swipeContainer.Refreshing = false;
            swipeContainer.Enabled = false;

            itemlist = new List<string>();
           
            // WriteListView may download the database first. The handlers are attached only when
            // it returns true. After a failure the list stays empty, and taps, typing and spinner
            // choices do nothing; a toast reports the error.
            if (await WriteListView())
            {
                ArrayAdapter<string> adapter = new ArrayAdapter<string>(this.Context, Android.Resource.Layout.SimpleListItem1, itemlist);
                listView.Adapter = adapter;
                listView.ItemClick += listView_ItemClick;
                editView.TextChanged += editView_Changed;
                spinner1.ItemSelected += spinner_ItemSelected;
            }
            else
            {
                Toast.MakeText(Context, res.GetString(Resource.String.error_dbopen), ToastLength.Long).Show();
            }

            // Android normally reports the initial selection, so spinner_ItemSelected also runs
            // once at startup for position 0.
            var ad = ArrayAdapter.CreateFromResource(this.Context, Resource.Array.Book_Options, Android.Resource.Layout.SimpleSpinnerItem);
            ad.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spinner1.Adapter = ad;
        }

        /// <summary>
        /// Runs a content search only when the text ends with a newline. Example: "Rente" followed
        /// by a newline gives "Rente\n", length 6. Its last character is '\n', so the search text
        /// becomes "Rente". If the selected category is neither empty nor Einleitung, the query
        /// filters by both category and content.
        /// </summary>
        private async void editView_Changed(object sender, Android.Text.TextChangedEventArgs e)
        {
            IEnumerable<char> Text = e.Text;
            this._TextLenght = (Text.ToString().Length);
            if (_TextLenght > 0)
            {
                // Text without a trailing newline is ignored, so plain typing never touches the
                // database.
                if (Convert.ToChar(Text.ToString().Substring(_TextLenght - 1, 1)) == '\n')
                {

                    swipeContainer.Enabled = true;
                    // Refreshing is posted to the view, and the half-second delay yields the UI
                    // thread so the indicator can appear before the blocking query below.
                    swipeContainer.Post(() => swipeContainer.Refreshing = true);
                    await Task.Delay(500);
                    // Get a reference for the database in your filessytem
                    string Filename = "BooksOffline.db";
                    string dbPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), Filename);
                    var db = new SQLiteConnection(dbPath, true);
                    VariablenPublic.BookSearchBox = Text.ToString();
                    // Text longer than two characters loses only its final character. Anything
                    // shorter empties the search text, and the pattern "%%" then matches any
                    // content.
                    if (VariablenPublic.BookSearchBox.Contains("\n"))
                    {
                        if (VariablenPublic.BookSearchBox.Length > 2)
                        {
                            VariablenPublic.BookSearchBox = VariablenPublic.BookSearchBox.Substring(0, VariablenPublic.BookSearchBox.Length - 1);
                        }
                        else
                        {
                            VariablenPublic.BookSearchBox = "";
                        }
                    }

                    // query stays null when no category has been chosen yet. The check further
                    // down then skips the database and shows the invalid-selection toast instead.
                    string query = null;
                    object[] queryArgs = null;
                    if (VariablenPublic.SelectBookCategory != null)
                    {
                        // An empty category, or one containing "Einleitung", searches content
                        // across all categories. Any other category also limits Category by a
                        // substring match, so a category that merely contains the chosen word also
                        // qualifies.
                        if (VariablenPublic.SelectBookCategory.Length > 0 && !VariablenPublic.SelectBookCategory.Contains("Einleitung"))
                        {
                            query = "select * from Books where Category Like ? AND Content Like ? order by Label ASC";
                            queryArgs = new object[] { "%" + VariablenPublic.SelectBookCategory + "%", "%" + VariablenPublic.BookSearchBox + "%" };

                        }
                        else
                        {
                            query = "select * from Books where Content Like ? order by Label ASC";
                            queryArgs = new object[] { "%" + VariablenPublic.BookSearchBox + "%" };
                        }
                    }

                    if (VariablenPublic.SelectBookCategory != null && VariablenPublic.BookSearchBox != null)
                    {

                        // Values are bound to the ? placeholders. Any % or _ typed by the user
                        // still acts as a LIKE wildcard inside the pattern.
                        List<Books> items = db.Query<Books>(query, queryArgs);
                        if (items.Count > 0)
                        {
                            // The list is cleared and refilled, and a new adapter is set so the
                            // view shows the new labels. When nothing is found the previous list
                            // stays on screen.
                            itemlist?.Clear();
                            foreach (var x in items)
                            {
                                itemlist.Add(x.Label);
                            }

                            ArrayAdapter<string> adapter = new ArrayAdapter<string>(this.Context, Android.Resource.Layout.SimpleListItem1, itemlist);
                            listView.Adapter = adapter;
                        }
                        else
                        {
                            Toast.MakeText(this.Context, "Keine Einträge nach ihren Suchanforderungen gefunden.", ToastLength.Long).Show();
                        }
                    }
                    else
                    {
                        Toast.MakeText(this.Context, "Auswahl ungültig", ToastLength.Long).Show();
                    }
                    swipeContainer.Refreshing = false;
                    swipeContainer.Enabled = false;
                    // Clearing the box raises TextChanged again with empty text. The length check
                    // at the top then skips it, so no second search runs.
                    editView.Text = "";
                }
            }
        }

        #region Buttonclick private context
        /// <summary>
        /// Maps the spinner position to a category name, then lists every entry in that category
        /// whose content contains the current search box text. Positions outside 0 to 5 keep the
        /// previous category. Unlike the text search, position 0 (Einleitung) is applied here as a
        /// real category filter.
        /// </summary>
        private void spinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            switch (e.Position)
            {
                case 0:
                    VariablenPublic.SelectBookCategory = "Einleitung";
                    break;
                case 1:
                    VariablenPublic.SelectBookCategory = "Pflege";
                    break;
                case 2:
                    VariablenPublic.SelectBookCategory = "Rente";
                    break;
                case 3:
                    VariablenPublic.SelectBookCategory = "Recht";
                    break;
                case 4:
                    VariablenPublic.SelectBookCategory = "Schwerbehinderung";
                    break;
                case 5:
                    VariablenPublic.SelectBookCategory = "Allgemeines";
                    break;
            }


            // Get a reference for the database in your filessytem
            string Filename = "BooksOffline.db";
            string dbPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), Filename);
            var db = new SQLiteConnection(dbPath, true);
            // An empty search box gives the pattern "%%", so the whole category is listed.
            VariablenPublic.BookSearchBox = editView.Text;
            if (VariablenPublic.SelectBookCategory != null && VariablenPublic.BookSearchBox != null)
            {
                List<Books> items = db.Query<Books>("select * from Books where Category Like ? AND Content Like ? order by Label ASC", "%" + VariablenPublic.SelectBookCategory + "%", "%" + VariablenPublic.BookSearchBox + "%");
                if (items.Count > 0)
                {
                    itemlist?.Clear();
                    foreach (var x in items)
                    {
                        itemlist.Add(x.Label);
                    }

                    ArrayAdapter<string> adapter = new ArrayAdapter<string>(this.Context, Android.Resource.Layout.SimpleListItem1, itemlist);
                    listView.Adapter = adapter;
                }
                else
                {
                    Toast.MakeText(this.Context, "Keine Einträge nach ihren Suchanforderungen gefunden.", ToastLength.Long).Show();
                }
            }
            else
            {
                Toast.MakeText(this.Context, "Auswahl ungültig", ToastLength.Long).Show();
            }

        }

        /// <summary>
        /// Looks the tapped label up again and hands its content and label over through
        /// VariablenPublic before opening HTMLContentViewActivity.
        /// </summary>
        private void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Get a reference for the database in your filessytem
            string Filename = "BooksOffline.db";
            string dbPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), Filename);
            var db = new SQLiteConnection(dbPath, true);

            // e.Position indexes itemlist, which is the list the current adapter wraps, so the row
            // and the label match.
            var item = itemlist[e.Position];
            // Matches the label exactly and uses the first row returned.
            var items = db.Query<Books>("select * from Books where Label = ?", item);
            if (items.Count > 0)
            {
                VariablenPublic.HttpContent = items[0].Content;
                VariablenPublic.ArtHeader = items[0].Label;
                Intent myIntent = new Intent(this.Context, typeof(HTMLContentViewActivity));
                StartActivity(myIntent);
            }

            else
            {
                Toast.MakeText(this.Context, "Datensatz nicht gefunden", ToastLength.Long).Show();
            }
        }
        #endregion
        //Write the listview with entries from db files
        /// <summary>
        /// Offlinedatenbank schreiben wenn Datei nicht vorhanden
        /// Erstmalig Datei schreiben (und speichern)
        /// </summary>
        /// <returns></returns>
        public async Task<bool> WriteListView()
        {
            //Falls Datenbank (DB) nicht vorhanden ist, wird die Datenbank offline neu geschrieben. Falls Online keine Verbindung besteht und auch keine Datenbank auf dem Gerät liegt, erhält der 
            //Anwender eine Mitteilung, dass Online eine Verbindung aufgebaut werden muss, da ansonsten der Datensatz (Tipps & Tricks Artikel) nicht gefunden werden kann.

            // Get a reference for the database in your filessytem
            string Filename = "BooksOffline.db";
            // Returns true once itemlist holds the labels of an existing or freshly downloaded
            // BooksOffline.db. It returns false when the download is skipped or fails, or when the
            // file cannot be read.
            string dbPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            var checkIfFileExists = File.Exists(dbPath + "/" + Filename);
            // The dialog is not cancelable, so it stays on screen until the code dismisses it.
            dialogBuilder = new AlertDialog.Builder(this.Context);
            var res = this.Resources;
            dialogBuilder.SetTitle(res.GetString(Resource.String.dbBookInit));
            dialogBuilder.SetMessage("lade Initial Tipps & Tricks ...");
            dialogBuilder.SetCancelable(false);
            dialog = dialogBuilder.Create();
            #region Daten Update
            var fileURL = "https://www.handbook-app.example/Appdownload/BooksOfflineINIT.txt";
            // Local path built from the same folder and file name as the existence check above.
            string _fullPathWhereToSave = Path.Combine(dbPath, Filename);
            if (!checkIfFileExists)
            {

                swipeContainer.Post(() => swipeContainer.Refreshing = true);
                dialog.Show();
                // Without a value in VariablenPublic.WebUpdateP no download is attempted. The
                // method then clears the busy state and returns false without writing a file.
                if (VariablenPublic.WebUpdateP.Length < 1)
                {
                    dialog.Dismiss();
                    swipeContainer.Refreshing = false;
                    swipeContainer.Enabled = false;
                    return false;
                }
                swipeContainer.Post(() => swipeContainer.Refreshing = true);
                dialog.Show();
                try
                {
                    HttpClient client = new HttpClient();

                    // The request carries an HTTP Basic Authorization header holding the
                    // user:password pair encoded as Base64.
                    string authToken = string.Format("{0}:{1}", "YOUR_USERNAME", "YOUR_PASSWORD");
                    string authTokenb64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(authToken));
                    client.DefaultRequestHeaders.Authorization =
                        new AuthenticationHeaderValue("Basic", authTokenb64);

                    using var response = await client.GetAsync(fileURL);
                    // A non-success status throws and lands in the catch below before any file is
                    // touched.
                    response.EnsureSuccessStatusCode();
                    // Delete file if it already exists
                    if (File.Exists(_fullPathWhereToSave))
                    {
                        File.Delete(_fullPathWhereToSave);
                    }
                    using Stream contentStream = await response.Content.ReadAsStreamAsync(),
                                  fileStream = new FileStream(_fullPathWhereToSave, FileMode.Create, FileAccess.Write, FileShare.None, 8192, true);
                    {
                        var totalRead = 0L;
                        var totalReads = 0L;
                        var buffer = new byte[8192];
                        var isMoreToRead = true;

                        // Copies in 8192-byte chunks until ReadAsync returns 0 at the end of the
                        // stream. If every read filled the buffer, a 20,000-byte body would take
                        // reads of 8192, 8192 and 3616 bytes, leaving totalRead at 20000 and
                        // totalReads at 3.
                        do
                        {
                            var read = await contentStream.ReadAsync(buffer, 0, buffer.Length);
                            if (read == 0)
                            {
                                isMoreToRead = false;
                            }
                            else
                            {
                                await fileStream.WriteAsync(buffer, 0, read);

                                totalRead += read;
                                totalReads += 1;
                            }
                        }
                        while (isMoreToRead);
                    }
                    //Fertig der Datenbank wurde geschrieben
                }
                catch
                {
                    // Any failure in the request or the copy shows an error text for five seconds,
                    // then clears the busy state and returns false.
                    dialog.SetMessage("fehlerhafter Download ...");
                    await Task.Delay(5000);
                    dialog.Dismiss();
                    swipeContainer.Refreshing = false;
                    swipeContainer.Enabled = false;

                    return false;
                }


            }
            // Reached both after a successful download and when the file already existed; in the
            // latter case the dialog was never shown.
            dialog.Dismiss();
            swipeContainer.Refreshing = false;
            swipeContainer.Enabled = false;
            #endregion
            try
            {
                //schreibe weitere Werte aus aufgefrischter oder bestehender Datenbank in die Liste
                var database = new SQLiteConnection(Path.Combine(dbPath, Filename), true);
                // The table is counted first and only scanned when it has rows. Each label is
                // appended to the list the adapter will wrap.
                if (database.Table<Books>().Count() != 0)
                {
                    foreach (var cc in database.Table<Books>())
                    {
                        itemlist.Add(cc.Label);
                    }
                }
            }
            catch
            {
                // If the file cannot be opened or read as a Books table, it is deleted, so the
                // next call finds no file and downloads it again.
                if (File.Exists(dbPath + "/" + Filename))
                {
                    File.Delete(dbPath + "/" + Filename);
                    Toast.MakeText(this.Context, res.GetString(Resource.String.error_nopersenal), ToastLength.Long).Show();
                }
                return false;
            }
            return true;
        }
    }
}
