using System.Linq;
using StandIn;
using Xunit;

namespace AlvaVel.Tests
{
    /// <summary>Jobs 1 and 4: the first start and the drawer, driven as the start (stubs/Device) drives them.</summary>
    public class StartTests : PhoneTest
    {
        [Fact]
        public void FirstStartAcceptedStoresAgbSeedsTheSettingsAndShowsTheStartPage()
        {
            FirstStart();
            Assert.Equal("0", Setting("LizenzStatus"));
            Assert.True(Phone.Until(() => Phone.ServiceCalls.Any(c => c.What == "start" && c.Intent.ComponentType?.Name == "LocationUpdate2020"), 20000));

            Phone.Launch("MainActivity");
            Assert.True(Phone.Until(() => Phone.Activities.Count == 2 && Phone.Top.FindViewById(Phone.ViewId("webViewStart"))?.IsShown == true));
            Assert.True(Phone.Dialog == null || Phone.DialogButtons(Phone.Dialog).Count() != 2, "the AGB dialog again");
        }

        [Fact]
        public void EachDrawerItemOpensItsScreen()
        {
            FirstStart();
            var fragments = new (string Item, string View)[]
            {
                ("nav_webpage", "webfpage_w"), ("nav_favs", "listView1"), ("nav_rss", "spinner1625"),
                ("nav_Blog", "gridview"), ("nav_offlinebook", "gridview"), ("nav_tipsandtrickspage", "editTextSearchBook"),
                ("nav_Store", "StoreList"), ("nav_about", "SettingLocationTrackingOnOff"), ("nav_Testpage", "BHelpSite"),
                ("nav_Startpage", "webViewStart"),
            };
            foreach (var (item, view) in fragments)
            {
                Phone.Menu(item);
                Assert.True(Phone.Until(() => Phone.FindView(view).IsShown && Phone.Dialog == null), item); // the book's download dialog closes
            }
            foreach (var (item, activity) in new[] { ("nav_geo", "AlertButton"), ("nav_SenderSMSUser", "SendSMS"), ("nav_BT", "BluetoothActivity") })
            {
                Phone.Menu(item);
                Assert.True(Phone.Until(() => Phone.Top.GetType().Name == activity), item);
                Phone.OnMainThread(() => Phone.Top.Finish());
            }
            Phone.Menu("nav_wheelmap");
            Assert.True(Phone.Until(() => Phone.FindView("web_view").IsShown && Phone.Dialog != null));
        }

        [Fact]
        public void NavInfoAsksTheCredentialAndOpensEmergencySettingsOnlyWhenGiven()
        {
            FirstStart();
            Phone.Menu("nav_info");
            Phone.AnswerDialog("OK");
            Assert.True(Phone.Until(() => Phone.CredentialAsked));
            Phone.Credential(false);
            Assert.True(Phone.Until(() => Phone.Dialog?.Message == "Die Bestätigung ist fehlgeschlagen."));
            Assert.Equal("MainActivity", Phone.Top.GetType().Name);

            Phone.AnswerDialog("OK");
            Phone.Menu("nav_info");
            Phone.AnswerDialog("OK");
            Assert.True(Phone.Until(() => Phone.CredentialAsked));
            Phone.Credential(true);
            Assert.True(Phone.Until(() => Phone.Top.GetType().Name == "Emergencysetting"));
        }

        [Fact]
        public void NavMovSettingStopsAtItsSensorAndLicenceGate()
        {
            FirstStart();
            Phone.Menu("nav_movsetting");
            Assert.True(Phone.Until(() => Phone.Dialog?.Message == "Die Sensoren sind ausgeschaltet. Diese Funktion ist nicht freigeschaltet."));
            Phone.AnswerDialog("OK");

            Store("SensorState", "1");
            Phone.Menu("nav_movsetting");
            Assert.True(Phone.Until(() => Phone.Dialog?.Message == Text(Resource.String.ActWarningGPSLic)));
            Assert.False(Phone.CredentialAsked);
        }

    }
}
