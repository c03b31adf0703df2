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
            Assert.False(VariablenPublic.AlertSendPos); // a stored "0" turns it off
            Assert.False(VariablenPublic.AlertSendID); // a missing key turns it off
            Assert.Equal("Hilfe", VariablenPublic.AlertSMSText);
        }

    }
}
