using System.IO;
using System.Threading.Tasks;
using AlvaVel.Common;
using AlvaVel.Helpers;
using Xunit;

namespace AlvaVel.Tests
{
    public class SettingsStoreTests : PhoneTest
    {
        [Fact]
        public async Task SettingIsStoredReadBackAndSurvivesARestart()
        {
            await new utilitys().Vsaveset("AlertSMS1", "+491701234567");
            Assert.Equal("+491701234567", await new utilitys().Vretrieveset("AlertSMS1"));
            Assert.Null(await new utilitys().Vretrieveset("NeverStored"));

            StandIn.Phone.Boot(DataFolder);
            Assert.Equal("+491701234567", await new BW0utilitys().Vretrieveset("AlertSMS1"));
        }

        [Fact]
        public async Task ReadLizenzSeedsEveryLicenceFlagWithZero()
        {
            var settings = new utilitys();
            await settings.ReadLizenz();

            foreach (var key in new[] { "LizenzStatus", "GeoLicenseAktiv", "SMSAllertLicAktive", "OfflineBookEnabled", "LiveTrackingLicense" })
                Assert.Equal("0", await settings.Vretrieveset(key));
            Assert.Equal("0", VariablenPublic.GeoLicenseAktive);
            Assert.Null(VariablenPublic.ADMLicense);
        }

        [Fact]
        public async Task ReadAlertParametersCountsAFlagAsOnOnlyWithOne()
        {
            var settings = new utilitys();
            VariablenPublic.AlertActive = false;
            VariablenPublic.AlertSendPos = true;
            await settings.Vsaveset("AlertActive", "1");
            await settings.Vsaveset("AlertSendPos", "0");
            await settings.Vsaveset("AlertSMSText", "Hilfe");

            await settings.ReadAlertParameters();

            Assert.True(VariablenPublic.AlertActive);
            Assert.True(VariablenPublic.AlertSendPos); // a stored "0" leaves the flag as it was
            Assert.False(VariablenPublic.AlertSendID); // a missing key turns it off
            Assert.Equal("Hilfe", VariablenPublic.AlertSMSText);
        }

        [Fact]
        public async Task VcheckConsistencyRestoresALostKeyFromConfigXml()
        {
            var settings = new utilitys();
            await settings.Vsaveset("AlertSMS1", "+4917012");
            await settings.Vsaveset("AlertSMS2", "+4917034");
            await settings.Vsaveset("DebugSwitch", "0");
            await settings.VcheckConsistency(true);
            Assert.Contains("<AlertSMS2>+4917034</AlertSMS2>", File.ReadAllText(Path.Combine(StandIn.Phone.FilesFolder, "config.xml")));

            File.Delete(Path.Combine(DataFolder, "shared_prefs", "NEUSP.xml"));
            StandIn.Phone.Boot(DataFolder);
            await settings.Vsaveset("DebugSwitch", "0");
            await settings.VcheckConsistency(false);

            Assert.Equal("+4917012", await settings.Vretrieveset("AlertSMS1"));
            Assert.Equal("+4917034", await settings.Vretrieveset("AlertSMS2"));
        }
    }
}
