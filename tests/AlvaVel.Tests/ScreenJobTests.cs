using System.Collections.Generic;
using System.IO;
using System.Linq;
using AlvaVel.Common;
using AlvaVel.Helpers;
using StandIn;
using Xunit;

namespace AlvaVel.Tests
{
    /// <summary>Jobs 5 to 16 and 19: the news, book, web, settings, about and store screens, driven from the start (job 18 stops at its gate: StartTests).</summary>
    public class ScreenJobTests : PhoneTest
    {

        static string Feed(params string[] titles) =>
            "<rss xmlns:dc='http://purl.org/dc/elements/1.1/' xmlns:content='http://purl.org/rss/1.0/modules/content/'><channel>"
            + string.Concat(titles.Select(t => "<item><title>" + t + "</title><link>https://news.example/" + t.Replace(' ', '-') + "</link><description>&lt;img src='https://news.example/p.png'&gt;</description>"
                + "<content:encoded>&lt;p&gt;Text zu " + t + "&lt;/p&gt;</content:encoded></item>"))
            + "</channel></rss>";

        /// <summary>The folder the stand-in internet serves: the news feed, its pictures, the book database and the help feed.</summary>
        string Served()
        {
            string folder = Directory.CreateDirectory(Path.Combine(DataFolder, "served")).FullName;
            File.WriteAllText(Path.Combine(folder, "tpxS"), Feed("Rampen am Bahnhof", "Pflegegeld steigt"));
            File.WriteAllText(Path.Combine(folder, "zbJq"), Feed("Neue Buslinie"));
            File.WriteAllText(Path.Combine(folder, "help.xml"), Feed("Hilfe zur App"));
            File.WriteAllText(Path.Combine(folder, "blog.xml"), Feed("Aus dem Blog"));
            File.WriteAllBytes(Path.Combine(folder, "p.png"), new byte[] { 0x89, 0x50, 0x4E, 0x47, 13, 10, 26, 10, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 1, 0, 0, 0, 1 });
            using (var book = new SQLite.SQLiteConnection(Path.Combine(folder, "BooksOffline.db")))
            {
                book.CreateTable<Books>();
                book.Insert(new Books { Category = "Einleitung", Label = "Willkommen", Content = "<p>Dieses Buch hilft.</p>" });
                book.Insert(new Books { Category = "Rente", Label = "Rente beantragen", Content = "<p>Die Rente beantragen Sie bei der Kasse.</p>" });
                book.Insert(new Books { Category = "Pflege", Label = "Pflegegrad", Content = "<p>Der Pflegegrad hängt nicht an der Rente.</p>" });
                book.Insert(new Books { Category = "Rente", Label = "Rentenpunkte", Content = "<p>Punkte sammeln.</p>" });
            }
            File.WriteAllLines(Path.Combine(folder, "urls.txt"), new[] { "BooksOfflineINIT.txt BooksOffline.db", "BooksOffline.txt BooksOffline.db", "help.portal.example/feeds/posts/default?alt=rss help.xml", "blog.portal.example/feeds/posts/default?alt=rss blog.xml" });
            Phone.Serve(folder);
            return folder;
        }

        /// <summary>The first start with the folder served: the AGB accepted, the start page shown.</summary>
        void Start(System.Action<string> serving = null)
        {
            string folder = Served();
            serving?.Invoke(folder);
            FirstStart();
        }

        static T Shown<T>(string name) where T : Android.Views.View
        {
            Assert.True(Phone.Until(() => Phone.FindView(name).IsShown), name + " not shown");
            return Phone.FindView<T>(name);
        }

        /// <summary>The phone without any network: no Wi-Fi, no data and no mobile signal (as the shell's network off).</summary>
        static void Network(bool on)
        {
            Phone.Signal(on ? 4 : 0);
            Phone.Network(on);
            Phone.Settle(200);
        }

        /// <summary>A finger's action, done once the view is shown and no dialog covers it.</summary>
        static void Finger(System.Action action) => Assert.True(Phone.Until(() => { action(); return true; }));

        /// <summary>Taps the row and gives what the article viewer shows.</summary>
        static string Open(string list, int row)
        {
            Finger(() => Phone.Pick(list, row));
            Assert.True(Phone.Until(() => Phone.Top is HTMLContentViewActivity && Html("videowebcontent") != null));
            return Html("videowebcontent");
        }

        /// <summary>The rows of the shown list, grid or spinner of this name (none shown: throws, so Until waits).</summary>
        static List<string> Rows(string name) => Phone.FindView(name).IsShown ? Phone.Rows(Phone.FindView<Android.Widget.AdapterView>(name)) : throw new System.InvalidOperationException(name + " not shown");

        static string Html(string view) => Phone.FindView<Android.Webkit.WebView>(view).Html ?? Phone.FindView<Android.Webkit.WebView>(view).Url;

        [Fact]
        public void CrashReportSentWithDebugSwitchOnUploadsFatalLogAndDump()
        {
            Start();
            Push("DEBUG:" + Setting("DeviceID") + ":ON");
            Assert.True(Phone.Until(() => Setting("DebugSwitch") == "1"));
            File.WriteAllText(Path.Combine(Phone.FilesFolder, "Fatal.log"), "Time: now\r\nError: Unhandled Exception\r\nSystem.Exception: Absturz");

            Phone.Launch("MainActivity");
            Assert.True(Phone.Until(() => Phone.Dialog?.Title == "Crash Report", 20000));
            Phone.AnswerDialog("senden");

            const string upload = "https://www.portal.example/AppSender/upload/upload.aspx";
            Assert.True(Phone.Until(() => Phone.Internet.Requests.Count(r => r.Method == "POST" && r.Uri.AbsoluteUri == upload) == 2, 20000));
            var uploads = Phone.Internet.Requests.Where(r => r.Uri.AbsoluteUri == upload).Select(r => r.Text).ToList();
            Assert.Contains("System.Exception: Absturz", uploads[0]);
            Assert.Contains("DebugSwitch = 1", uploads[1]);
            Assert.Contains(Phone.Internet.Messages, m => m.Text.Contains("ErrorReport: Time: now"));
        }

        [Fact]
        public void StartPageShowsTheInboxAssetAndWithTheNetworkOffTheBanner()
        {
            MainActivity.AppInit = MainActivity.PortalAccess = false; // a new install starts a new process, where these statics are false
            Start();
            Assert.True(Phone.Until(() => Html("webViewStart")?.Contains("Welcome to AlvaVel.") == true), Html("webViewStart")); // the phone's language is not German

            Network(false);
            Assert.Equal("Keine Verbindung", Shown<Android.Widget.TextView>("rTextStop").Text);
            Phone.Menu("nav_Startpage");
            Assert.True(Phone.Until(() => Phone.FindView<Android.Widget.TextView>("rTextStop").Text == "Keine Verbindung" && Phone.FindView("rTextStop").IsShown));
            Network(true);
            Assert.False(Phone.FindView("rTextStop").IsShown);
        }

        [Fact]
        public void UnlicensedStartPageFetchesNoExpressNewsAndShowsThePlainAlarmButton()
        {
            string folder = Served();
            File.WriteAllText(Path.Combine(folder, "rlNf"), Feed("Eilmeldung"));
            File.WriteAllText(Path.Combine(folder, "29-eilnachricht"), Feed("Eilmeldung"));
            Start();
            var settings = new utilitys();
            foreach (var (key, value) in new[] { ("ExpressNews", "1"), ("AlertActive", "1") })
                settings.Vsaveset(key, value).Wait();

            Phone.Menu("nav_Startpage");
            Assert.True(Phone.Until(() => Phone.ImageName(Shown<Android.Widget.ImageView>("imageButton")) == "alarm_button"));
            Assert.False(Phone.Until(() => Phone.Internet.Requests.Any(r => r.Uri.AbsoluteUri.Contains("news-portal")), 2000));
            Assert.DoesNotContain("EILMELDUNG", Phone.FindView<Android.Widget.TextView>("rTextStop").Text);
        }

        [Fact]
        public void NewsReaderListsTheServedFeedCachesItRefreshesOnASwipeChangesTopicAndOpensAnArticle()
        {
            Start();
            Phone.Menu("nav_rss");
            Assert.True(Phone.Until(() => Rows("gridview").SequenceEqual(new[] { "Rampen am Bahnhof", "Pflegegeld steigt" })));
            File.WriteAllText(Path.Combine(Phone.DataFolder, "served", "tpxS"), Feed("Rampen am Bahnhof", "Pflegegeld steigt", "Neuer Aufzug"));
            Finger(() => Phone.Swipe("gridview", "down"));
            Assert.True(Phone.Until(() => Rows("gridview").Count == 3));
            using (var cache = new SQLite.SQLiteConnection(Path.Combine(Phone.FilesFolder, "RSSOfflineDB.db")))
                Assert.Equal(3, cache.Table<AlvaVel.Fragments.RSSView.RSSOfflineDB>().Count());

            Finger(() => Phone.Pick("spinner1625", 1));
            Assert.True(Phone.Until(() => Rows("gridview").SequenceEqual(new[] { "Neue Buslinie" })));
            Phone.Menu("nav_Blog");
            Assert.True(Phone.Until(() => Rows("gridview").SequenceEqual(new[] { "Aus dem Blog" })));
            Assert.True(File.Exists(Path.Combine(Phone.FilesFolder, "BRSSOfflineDB.db")));
            Phone.Menu("nav_rss");
            Assert.True(Phone.Until(() => Rows("gridview").Count == 3));
            Assert.Equal("<p>Text zu Neuer Aufzug</p>", Open("gridview", 2));
        }

        [Fact]
        public void ArticleViewerSpeaksTheTrialNoticeSharesTheLinkAndHidesFav()
        {
            Start();
            Phone.Menu("nav_rss");
            Assert.True(Phone.Until(() => Rows("gridview").Count == 2));
            Assert.Equal("<p>Text zu Pflegegeld steigt</p>", Open("gridview", 1));
            Shown<Android.Widget.ImageButton>("Playbtn");
            Assert.False(Phone.FindView("Favbtn").IsShown);

            Phone.Tap("Playbtn");
            Assert.Contains(Phone.Spoken, s => s.Text == Text(Resource.String.VOICETRIAL));
            Phone.Tap("ShareButton");
            var chooser = Assert.Single(Phone.ExternalActivities, i => i.Action == "android.intent.action.CHOOSER");
            var send = (Android.Content.Intent)chooser.GetParcelableExtra("android.intent.extra.INTENT");
            Assert.Equal("android.intent.action.SEND", send.Action);
            Assert.EndsWith("Pflegegeld steigt unter https://news.example/Pflegegeld-steigt", send.GetStringExtra(Android.Content.Intent.ExtraText));
        }

        [Fact]
        public void FavouritesListTheSavedArticlesAndOpenOne()
        {
            Start();
            new DB_OfflineDB().SaveToDB("Gespeicherter Artikel", "https://news.example/p.png", "<p>Offline lesen</p>").Wait();
            Phone.Menu("nav_favs");
            Assert.True(Phone.Until(() => Rows("listView1").SequenceEqual(new[] { "Gespeicherter Artikel" })));
            Assert.Equal("<p>Offline lesen</p>", Open("listView1", 0));
        }

        [Fact]
        public void BookDownloadedOnFirstOpenFiltersByCategorySearchesOnEnterAndOpensAnArticle()
        {
            Start();
            Assert.True(Phone.Until(() => Phone.Internet.Requests.Any(r => r.Status == 200 && r.Uri.AbsolutePath == "/Appdownload/BooksOfflineINIT.txt")));
            Phone.Menu("nav_tipsandtrickspage");
            Assert.True(Phone.Until(() => Rows("listView1").SequenceEqual(new[] { "Willkommen" })));
            Finger(() => Phone.Pick("spinner1", 2));
            Assert.Equal(new[] { "Rente beantragen", "Rentenpunkte" }, Rows("listView1"));

            Phone.Pick("spinner1", 0);
            Phone.Type("editTextSearchBook", "Rente\n");
            Assert.True(Phone.Until(() => Rows("listView1").SequenceEqual(new[] { "Pflegegrad", "Rente beantragen" })));
            Assert.Equal("", Phone.FindView<Android.Widget.EditText>("editTextSearchBook").Text);
            Assert.Contains("Die Rente beantragen Sie", Open("listView1", 1));
        }

        [Fact]
        public void WebPageLoadsTheSiteOnlineAndTheOfflinePageWithoutNetwork()
        {
            Start();
            Phone.Menu("nav_webpage");
            Assert.True(Phone.Until(() => Phone.FindView<Android.Webkit.WebView>("webfpage_w").Url == "https://www.disability-info.example"));

            Phone.Menu("nav_Startpage");
            Network(false);
            Phone.Menu("nav_webpage");
            Assert.True(Phone.Until(() => Html("webfpage_w")?.Contains("Keine Internetverbindung") == true && Phone.FindView("webfpage_w").IsShown));
        }

        [Fact]
        public void WheelMapAsksConsentAndLoadsTheMapAtTheStoredPosition()
        {
            Start();
            var settings = new utilitys();
            settings.Vsaveset("AllowFineLocation", "1").Wait();
            settings.Vsaveset("StoreLalitude", "52,52").Wait();
            settings.Vsaveset("StoreLongitude", "13,41").Wait();
            Phone.Menu("nav_wheelmap");
            Assert.True(Phone.Until(() => Phone.Dialog != null && Phone.DialogButtons(Phone.Dialog).Contains("Zustimmen")));
            Assert.False(Phone.Until(() => Phone.FindView<Android.Webkit.WebView>("web_view").Url != null, 2000)); // no map before the consent
            Phone.AnswerDialog("Zustimmen");
            Assert.True(Phone.Until(() => Setting("WheelAGB") == "1"));
            Assert.True(Phone.Until(() => Phone.FindView<Android.Webkit.WebView>("web_view").Url == "https://wheelmap.org/search?accessibility=yes&toilet=yes&lat=52.52&lon=13.41"));

            Phone.Menu("nav_wheelmap");
            Assert.True(Phone.Until(() => Phone.WebPages.Count(p => p.Contains("wheelmap.org/search")) == 2));
            Assert.Null(Phone.Dialog);
        }

        [Fact]
        public void SettingsStoreEachSwitchAndTextShowThemAgainDeleteArticlesAndColourTheServices()
        {
            Start();
            Push("DEBUG:" + Setting("DeviceID") + ":ON");
            Assert.True(Phone.Until(() => Setting("DebugSwitch") == "1"));
            Phone.Menu("nav_about");
            Shown<Android.Widget.EditText>("editText1");
            var switches = new[] { ("SettingAutoUpdateOnOff", "AutoUpdate"), ("SettingRotateOff", "Rotate"), ("SettingAutoStartOnOff", "AutoRestart") };
            var states = switches.ToDictionary(s => s.Item1, s => !Phone.FindView<Android.Widget.Switch>(s.Item1).Checked);
            foreach (var (view, key) in switches)
            {
                Finger(() => Phone.Check(view, states[view]));
                Assert.True(Phone.Until(() => Setting(key) == (states[view] ? "1" : "0")), key);
            }
            Phone.Type("editText1", "SR-42");
            Assert.True(Phone.Until(() => Setting("SRNummer") == "SR-42"));

            Phone.Menu("nav_Startpage");
            Phone.Menu("nav_about");
            Assert.True(Phone.Until(() => Phone.FindView<Android.Widget.EditText>("editText1").Text == "SR-42"));
            foreach (var (view, _) in switches)
                Assert.Equal(states[view], Phone.FindView<Android.Widget.Switch>(view).Checked);
            Assert.False(Phone.FindView("refreshbutton").Enabled);
            Assert.False(Phone.FindView("radioButtonIAN").IsShown);

            Phone.Tap("tbDelbutton");
            Phone.AnswerDialog("negative");
            Assert.True(Phone.Until(() => Phone.Dialog?.Title == "Artikel oder Favoriten löschen"));
            Phone.AnswerDialog("Artikel");
            Assert.True(Phone.Until(() => Phone.Toasts.Contains("Löschen abgeschlossen.")));
            Assert.False(File.Exists(Path.Combine(Phone.FilesFolder, "config.xml")));

            var status = new[] { "SettingLCSImageButton", "SettingGFSImageButton", "SettingSJImageButton", "SettingSBSImageButton", "SettingWPImageButton", "SettingTMImageButton" };
            Assert.True(Phone.Until(() => status.All(v => Phone.ImageName(Phone.FindView<Android.Widget.ImageView>(v)) != "StatusGray"), 15000));
            Phone.Tap("SettingLCSImageButton");
            Assert.DoesNotContain(Phone.Toasts, t => t.StartsWith("Location Service"));

            // The safeguard goes off with the right PIN, on again, and then stays on with a wrong PIN.
            Store("UserPin", "12345");
            Store("SaveGuard", "1");
            Phone.Menu("nav_Startpage");
            Phone.Menu("nav_about");
            Assert.True(Phone.Until(() => Phone.FindView<Android.Widget.Switch>("SettingSafeGuardOnOff").Checked));
            Finger(() => Phone.Check("SettingSafeGuardOnOff", false));
            Finger(() => Phone.Type("-", "12345"));
            Phone.AnswerDialog("positive");
            Assert.True(Phone.Until(() => Setting("SaveGuard") == "0"));
            Finger(() => Phone.Check("SettingSafeGuardOnOff", true));
            Assert.True(Phone.Until(() => Setting("SaveGuard") == "1"));
            Finger(() => Phone.Check("SettingSafeGuardOnOff", false));
            Finger(() => Phone.Type("-", "54321"));
            Phone.AnswerDialog("positive");
            Assert.True(Phone.Until(() => Phone.FindView<Android.Widget.Switch>("SettingSafeGuardOnOff").Checked));
            Phone.Settle(500);
            Assert.Equal("1", Setting("SaveGuard"));
        }

        [Fact]
        public void AboutShowsTheHelpFeedAndTheRefusedAlexaSignIn()
        {
            Start();
            Phone.Menu("nav_Testpage");
            Assert.Equal("Alexa Skill aktivieren", Shown<Android.Widget.Button>("Amazon").Text);
            Finger(() => Phone.Tap("BHelpSite"));
            Assert.True(Phone.Until(() => Rows("gridview").SequenceEqual(new[] { "Hilfe zur App" })));

            Phone.Tap("Amazon");
            Phone.AnswerDialog("Weiter");
            Assert.True(Phone.Until(() => Phone.Top is WebPageToast && Phone.FindView<Android.Webkit.WebView>("webview1").Url != null));
            Assert.StartsWith("https://www.amazon.com/ap/oa?client_id=", Phone.FindView<Android.Webkit.WebView>("webview1").Url);
            Assert.True(Phone.Until(() => Phone.Internet.Requests.Any(r => r.Host == "www.amazon.com" && r.Status == 403)));
            Assert.NotEqual("1", Setting("aws"));
        }

        [Fact]
        public void StoreListsTheProductsAndNeitherAnUnpaidNorAnUnverifiedPurchaseSwitchesALicenceOn()
        {
            Start();
            Phone.Menu("nav_Store");
            Assert.True(Phone.Until(() => Rows("StoreList").Count == 7 && Phone.FindView<Android.Widget.TextView>("StoreStatus").Text == "Bitte wählen Sie ein Produkt aus."));
            Assert.Equal("Vollversion ohne Werbung", Rows("StoreList")[0]);
            Finger(() => Phone.Pick("StoreList", 0));
            Phone.AnswerDialog("Kaufen");
            Assert.True(Phone.Until(() => Phone.FindView<Android.Widget.TextView>("StoreStatus").Text == "Der Kauf ist fehlgeschlagen."));

            // The test's own purchases of every product: Verify refuses them when bought and when the store reopens.
            foreach (var product in new[] { VariablenPublic.StoreID_Advertising, VariablenPublic.StoreID_OfflineBook, VariablenPublic.StoreID_GeoFence,
                VariablenPublic.StoreID_SMSAllert, VariablenPublic.StoreID_TwilioSMS, VariablenPublic.StoreID_Administration, VariablenPublic.StoreID_Debug })
                Phone.Purchase(product);
            Finger(() => Phone.Pick("StoreList", 0));
            Phone.AnswerDialog("Kaufen");
            Assert.True(Phone.Until(() => Phone.FindView<Android.Widget.TextView>("StoreStatus").Text == "Der Kauf wurde nicht abgeschlossen."));
            Phone.Menu("nav_Store");
            Assert.True(Phone.Until(() => Rows("StoreList").Count == 7 && Phone.FindView<Android.Widget.TextView>("StoreStatus").Text == "Bitte wählen Sie ein Produkt aus."));
            foreach (var key in new[] { "LizenzStatus", "OfflineBookEnabled", "GeoLicenseAktiv", "SMSAllertLicAktive", "TwilioSMSLicense", "ADMLicense", "DebugAktiv" })
                Assert.Equal("0", Setting(key) ?? "0"); // the first start stores no DebugAktiv
            Assert.DoesNotContain(Rows("StoreList"), r => r.Contains("freigeschaltet"));
        }

        [Fact]
        public void FeedParserFindsThePictureInTheDescriptionAndFallsBack()
        {
            File.WriteAllText(Path.Combine(Served(), "branches"), "<rss xmlns:content='http://purl.org/rss/1.0/modules/content/'><channel>"
                + "<item><title>A</title><pubDate>Mon, 02 Jun 2025 10:00:00 GMT</pubDate><description>Bild https://x.example/Foto.JPG hier</description></item>"
                + "<item><title>B</title><description>ohne Bild</description></item>"
                + "<item><title>C</title><description>&lt;img src='https://x.example/b.PNG'&gt;</description><content:encoded>Voll</content:encoded></item></channel></rss>");

            var items = FeedService.GetFeedItems("https://feeds.example/branches");

            Assert.Equal(new[] { "https://x.example/Foto.jpg", "https://www.newsportal.example/images/NoPicture.png", "https://x.example/b.png" }, items.Select(i => i.PictureLink));
            Assert.Equal(new[] { "Bild https://x.example/Foto.JPG hier", "ohne Bild", "Voll" }, items.Select(i => i.Content));
            Assert.Equal(new System.DateTime(2025, 6, 2, 10, 0, 0, System.DateTimeKind.Utc), items[0].PubDate.ToUniversalTime());
            Assert.Empty(FeedService.GetFeedItems("https://feeds.example/missing"));
            File.WriteAllText(Path.Combine(DataFolder, "served", "gaps"), "<rss><channel><item><title>D</title></item>"
                + "<item><title>E</title><description>\n  &lt;img src='https://x.example/e.jpg'&gt;</description></item>"
                + "<item><title>F</title><description>&lt;img src='bilder/f.png'&gt;</description></item><item><title>G</title><description>Ende</description></item></channel></rss>");
            const string none = "https://www.newsportal.example/images/NoPicture.png";
            Assert.Equal(new[] { none, "https://x.example/e.jpg", none, none }, FeedService.GetFeedItems("https://feeds.example/gaps").Select(i => i.PictureLink));
        }

        [Fact]
        public void NewsReaderCachesTheFeedWhenNoPictureCanBeFetched()
        {
            Start(folder => File.Delete(Path.Combine(folder, "p.png")));
            Phone.Menu("nav_rss");
            Assert.True(Phone.Until(() => Rows("gridview").Count == 2 && Phone.Dialog == null));
            using (var cache = new SQLite.SQLiteConnection(Path.Combine(Phone.FilesFolder, "RSSOfflineDB.db")))
                Assert.Equal(2, cache.Table<AlvaVel.Fragments.RSSView.RSSOfflineDB>().Count());
            Assert.False(File.Exists(Path.Combine(Phone.FilesFolder, "Fatal.log")));
        }

        [Fact]
        public void BookFailedAtFirstOpenDownloadsAtTheNext()
        {
            string urls = null;
            Start(folder => { urls = File.ReadAllText(Path.Combine(folder, "urls.txt")); File.Delete(Path.Combine(folder, "urls.txt")); });
            Assert.Contains("Die Datenbank kann nicht geöffnet werden.", Phone.Toasts);
            Assert.False(File.Exists(Path.Combine(Phone.FilesFolder, "BooksOffline.db")));
            File.WriteAllText(Path.Combine(DataFolder, "served", "urls.txt"), urls);

            Phone.Menu("nav_tipsandtrickspage");
            Assert.True(Phone.Until(() => Rows("listView1").SequenceEqual(new[] { "Willkommen" })));
            Assert.True(File.Exists(Path.Combine(Phone.FilesFolder, "BooksOffline.db")));
        }

        [Fact]
        public void OfflineTheNewsReaderSaysSoOverItsCacheAndAnUnreachableFeedListsNothing()
        {
            Start();
            Phone.Menu("nav_rss");
            Assert.True(Phone.Until(() => Rows("gridview").Count == 2 && Phone.Dialog == null)); // the loading dialog closes
            Network(false);
            Phone.Menu("nav_rss");
            Assert.True(Phone.Until(() => Phone.Dialog?.Message?.StartsWith("Ihr Gerät ist zur Zeit nicht online.") == true));
            Assert.Equal(2, Shown<Android.Widget.GridView>("gridview").Count);
            Phone.AnswerDialog("OK");

            Network(true);
            Phone.Menu("nav_offlinebook");
            Assert.True(Phone.Until(() => Phone.Internet.Requests.Any(r => r.Host == "medien.portal.example" && r.Status == 404)));
            Assert.Equal(0, Shown<Android.Widget.GridView>("gridview").Count);
        }
    }
}
