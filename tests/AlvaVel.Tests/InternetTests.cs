using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using AlvaVel.Helpers;
using Xunit;
using static StandIn.Phone;

namespace AlvaVel.Tests
{
    public class InternetTests : PhoneTest
    {
        [Fact]
        public async Task EmergencyMessageGoesToTheEmergencyTopicWithItsSasTokenAndA30SecondLife()
        {
            await new BW0AzureServices().CreateServiceBusMSG("Hilfe", "emergency");

            var message = Assert.Single(Internet.Messages);
            Assert.Equal("geotopic.servicebus.windows.net", message.Host);
            Assert.Equal("/emergency/messages?timeout=60", message.PathAndQuery);
            Assert.StartsWith("SharedAccessSignature sr=" + WebUtility.UrlEncode("https://geotopic.servicebus.windows.net/emergency") + "&sig=", message.Headers["Authorization"]);
            Assert.EndsWith("&skn=SendListner", message.Headers["Authorization"]);
            Assert.Equal("{ \"State\":\"Active\",\"TimeToLive\":30}", message.Headers["BrokerProperties"]);
            // The atom+xml Content-Type is refused as a request header; the StringContent's own goes out.
            Assert.Equal("text/plain; charset=utf-8", message.ContentType);
            Assert.EndsWith(":Hilfe", message.Text);
        }

        [Fact]
        public async Task DebugMessageGoesOutOnlyWhenDebugSwitchHoldsOneWithSRNummerFirst()
        {
            var settings = new BW0utilitys();
            await settings.Vsaveset("SRNummer", "SR-7");
            await settings.Vsaveset("DebugSwitch", "0");
            await new BW0AzureServices().CreateServiceBusMSG("Test", "debug");
            Assert.Empty(Internet.Messages);

            await settings.Vsaveset("DebugSwitch", "1");
            await new BW0AzureServices().CreateServiceBusMSG("Test", "debug");

            var message = Assert.Single(Internet.Messages);
            Assert.Equal("https://logbus.servicebus.windows.net/debug/messages?timeout=60", message.Uri.AbsoluteUri);
            Assert.EndsWith(":SR-7: Test", message.Text);
        }

        [Fact]
        public async Task RawNotificationReachesEveryHubItNames()
        {
            Assert.True(await new BW0AzureServices().SendRawNotificationAsync("Hi"));

            string[] hubs = { "newspremium", "newsfree", "newsandroid", "newsandroidfree" };
            Assert.Equal(hubs.Select(h => "https://" + h + ".servicebus.windows.net/" + h + "/messages/?api-version=2015-04"),
                Internet.Messages.Select(m => m.Uri.AbsoluteUri));
            Assert.Equal(new[] { "windows", "windows", "gcm", "gcm" }, Internet.Messages.Select(m => m.Headers["ServiceBusNotification-Format"]));
            Assert.Equal(new[] { "Hi", "Hi", "{\"data\":{\"message\":\"Hi\"}}", "{\"data\":{\"message\":\"Hi\"}}" }, Internet.Messages.Select(m => m.Text));

            // A quote in the text stays part of the FCM data message.
            Assert.True(await new BW0AzureServices().SendRawNotificationAsync("Bin bei \"Anna\""));
            Assert.All(Internet.Messages.Skip(6), m => Assert.Equal("Bin bei \"Anna\"",
                System.Text.Json.JsonDocument.Parse(m.Text).RootElement.GetProperty("data").GetProperty("message").GetString()));
        }

    }
}
