using System.IO;
using System.Threading.Tasks;
using AlvaVel.Common;
using Xunit;

namespace AlvaVel.Tests
{
    public class SettingsStoreTests : PhoneTest
    {
        [Fact]
        public async Task SettingIsStoredReadBackAndSurvivesARestart()
        {
            await new BW5utilitys().Vsaveset("AlertSMS1", "+491701234567");
            Assert.Equal("+491701234567", await new BTutilitys().Vretrieveset("AlertSMS1"));
            Assert.Null(await new BTutilitys().Vretrieveset("NeverStored"));

            StandIn.Phone.Boot(DataFolder);
            Assert.Equal("+491701234567", await new BW0utilitys().Vretrieveset("AlertSMS1"));
            Assert.True(File.Exists(Path.Combine(DataFolder, "shared_prefs", "NEUSP.xml")));
        }

        [Fact]
        public async Task ReadAlertParametersCountsAFlagAsOnOnlyWithOne()
        {
            var store = new BTutilitys();
            VariablenPublic.AlertActive = false;
            VariablenPublic.AlertSendPos = true;
            await store.Vsaveset("AlertActive", "1");
            await store.Vsaveset("AlertSendPos", "0");
            await store.Vsaveset("AlertSMSText", "Hilfe");

            await store.ReadAlertParameters();

            Assert.True(VariablenPublic.AlertActive);
            Assert.True(VariablenPublic.AlertSendPos); // a stored "0" leaves the flag as it was
            Assert.False(VariablenPublic.AlertSendID); // a missing key turns it off
            Assert.Equal("Hilfe", VariablenPublic.AlertSMSText);
        }
    }
}
