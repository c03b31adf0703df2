/*
 * Sends text messages to Azure Service Bus queues and raw push notifications to four notification
 * hubs, all over HTTPS REST with Shared Access Signature tokens built locally. The mutable fields
 * connectionString and serviceNameSpace are shared state: CreateServiceBusMSG sets them from the
 * queue name, and SendRawNotificationAsync swaps them per hub and then restores them. GetSasToken
 * reads both fields, so they must hold the target's values before it is called. GetSignature
 * produces the HMAC that GetSasToken puts into the token. Debug messages go out only when the
 * stored settings allow it.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace AlvaVel
{
    /// <summary>
    /// Keeps per-instance state, so each caller here creates its own instance rather than sharing
    /// one.
    /// </summary>
    internal class BW3AzureServices
    {
        private readonly string _queueName = "geo1";

        private readonly string _connectionString = "Endpoint=sb://samplebus1.servicebus.windows.net/;SharedAccessKeyName=ListinerSend;SharedAccessKey=<shared-access-key>";

        /// <summary>
        /// Replaced by a new client on every send from CreateServiceBusMSG, so its headers only
        /// ever belong to the current call.
        /// </summary>
        private HttpClient httpClient;

        /// <summary>
        /// Read by GetSasToken for the key name and key; it stays at its last value across calls on
        /// the same instance.
        /// </summary>
        private string connectionString = "Endpoint=sb://samplebus1.servicebus.windows.net/;SharedAccessKeyName=ListinerSend;SharedAccessKey=<shared-access-key>";

        private string queueName = "geo1";
        /// <summary>
        /// Used both as the host prefix of the posted URI and inside the signed resource URI, so
        /// the two always name the same namespace.
        /// </summary>
        private string serviceNameSpace = "samplebus1";
        private string subscriptionName = "GeoDeviceMonitor";

        /// <summary>
        /// Filled as a side effect of GetSasToken from whatever connection string was current at
        /// that moment.
        /// </summary>
        public string SharedAccessKeyName { get; set; }

        public string SharedAccessKey { get; set; }

        /// <summary>
        /// Returns false only when the HTTP post fails or throws; when the debug gate suppresses
        /// sending, it still returns true without contacting the server.
        /// </summary>
        public async Task<bool> CreateServiceBusMSG(string IncommingMSG,string QueueName)
        {
           
            BW3utilitys _utils = new BW3utilitys();
            bool SendSwitch = true;

            // Both settings come from the app's shared preferences and are null when they were
            // never saved.
            var SRNummer = await _utils.Vretrieveset("SRNummer");
            var DebugSwitch = await _utils.Vretrieveset("DebugSwitch");            

            // A case-sensitive substring test, so any queue name containing "debug" goes through
            // the settings gate.
            if (QueueName.Contains("debug"))
            {
                if (SRNummer != null && DebugSwitch != null)
                {
                    // Substring test on the stored text, so a value such as "10" also switches
                    // debug sending on.
                    if (DebugSwitch.ToString().Contains("1"))
                    {
                        SendSwitch = true;
                        // Prefixes the serial from settings, e.g. "42" and "started" become "42:
                        // started".
                        IncommingMSG = SRNummer.ToString() + ": " + IncommingMSG;
                        serviceNameSpace = "samplebus1";
                        connectionString = "Endpoint=sb://samplebus1.servicebus.windows.net/;SharedAccessKeyName=ListinerSend;SharedAccessKey=<shared-access-key>";
                    }
                    else
                        SendSwitch = false;
                }
                else
                    SendSwitch = false;
            }
            else
            {
                // Every non-debug queue is routed to the second namespace with its own send key.
                connectionString = "Endpoint=sb://samplebus2.servicebus.windows.net/;SharedAccessKeyName=SenderListner;SharedAccessKey=<shared-access-key>;EntityPath=geo1";
                serviceNameSpace = "samplebus2";
            }

            // Checked after the debug branch, so an emergency queue name overrides whatever
            // namespace and key were chosen above.
            if (QueueName.Contains("emergency"))
            {
                connectionString = "Endpoint=sb://samplebus2.servicebus.windows.net/;SharedAccessKeyName=SendListner;SharedAccessKey=<shared-access-key>;EntityPath=emergency";
                serviceNameSpace = "samplebus2";
            }

            if (SendSwitch)
            {
                try
                {
                    // The local time is formatted by the current culture and put in front of the
                    // message text.
                    string messageBody = $"{DateTime.Now}:" + IncommingMSG;
                    // The queue name becomes the path segment and must match the resource
                    // GetSasToken signs.
                    var uri = "https://" + serviceNameSpace + ".servicebus.windows.net/" + QueueName + "/messages?timeout=60";
                    var contentType = "application/atom+xml;type=entry;charset=utf-8";

                    httpClient = new HttpClient();
                    httpClient.Timeout = TimeSpan.FromMinutes(5);
                    // Sent as the BrokerProperties header, which Service Bus reads as message
                    // properties, here with a TimeToLive of 30.
                    var brokerProperties = "{ \"State\":\"Active\",\"TimeToLive\":30}";
                    // Called only after the namespace and connection string were chosen above,
                    // because GetSasToken reads those fields.
                    var token = GetSasToken(QueueName);
                    httpClient.DefaultRequestHeaders.Clear();
                    httpClient.DefaultRequestHeaders.Add("Authorization", token);
                    httpClient.DefaultRequestHeaders.Add("BrokerProperties", brokerProperties);
                    httpClient.DefaultRequestHeaders.Add("Priority", @"High");
                    httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Content-Type", contentType);
                    var content = new StringContent(messageBody, Encoding.UTF8);

                    HttpResponseMessage response = await httpClient.PostAsync(uri, content);
                    string result = await response.Content.ReadAsStringAsync();
                    // Any non-2xx status, such as 401 for a rejected token, makes the method
                    // report failure.
                    if (!response.IsSuccessStatusCode)
                        return false;
                }
                catch (HttpRequestException ex)
                {
                    return false;
                }
                catch (Exception ex2)
                {
                    // Includes a TaskCanceledException raised when the five-minute client timeout
                    // runs out.
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Parses the current connection string and builds a token for one entity under the current
        /// namespace, valid for 20 minutes.
        /// </summary>
        private string GetSasToken(string resourceName)
        {
            // Splits each part at the first '=' only, so base64 keys ending in '=' keep their
            // padding; a part without '=' makes the [1] index throw, and a repeated key makes
            // ToDictionary throw.
            var cs = connectionString.Split(';')
            .ToDictionary(i => i.Split(new[] { '=' }, 2)[0], i => i.Split(new[] { '=' }, 2)[1]);

            SharedAccessKeyName = cs["SharedAccessKeyName"];
            SharedAccessKey = cs["SharedAccessKey"];
            var resourceUri = "https://" + serviceNameSpace + ".servicebus.windows.net/" + resourceName;

            // Unix time in seconds, 20 minutes ahead, which is the token's se value.
            var expires = (int)DateTime.UtcNow.AddMinutes(20).Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
            string signature = GetSignature(resourceUri, SharedAccessKey);

            // sr and sig are URL-encoded because the signature's base64 can contain '+', '/' and
            // '='.
            return $"SharedAccessSignature sr={WebUtility.UrlEncode(resourceUri)}&sig={WebUtility.UrlEncode(signature)}&se={expires}&skn={SharedAccessKeyName}";
        }

        /// <summary>
        /// HMAC-SHA256 over the URL-encoded resource URI, a newline and the expiry, keyed with the
        /// key text's UTF-8 bytes, returned as base64.
        /// </summary>
        private static string GetSignature(string url, string key)
        {
            // Computed the same way as GetSasToken's expiry; the service checks the signature
            // against the se value in the token, so the two must be equal for it to verify.
            var tick = (int)DateTime.UtcNow.AddMinutes(20).Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
            var encodedUri = WebUtility.UrlEncode(url);
            string stringToSign = encodedUri + "\n" + tick;
            var enc = new UTF8Encoding();
            byte[] keyBytes = enc.GetBytes(key);
            byte[] messageBytes = enc.GetBytes(stringToSign);

            using (var hmacSha256 = new HMACSHA256(keyBytes))
            {
                var hash = hmacSha256.ComputeHash(messageBytes);
                return Convert.ToBase64String(hash);
            }
        }

        /// <summary>
        /// Posts the same payload to four hubs: two as raw Windows notifications and two as GCM
        /// JSON. Each hub is tried even when an earlier one failed, and the result is true only if
        /// all four succeed.
        /// </summary>
        public async Task<bool> SendRawNotificationAsync(string toast)
        {
            var connStr = "Endpoint=sb://samplehub1.servicebus.windows.net/;SharedAccessKeyName=ListUndSend2018;SharedAccessKey=<shared-access-key>";
            var AconnStr = "Endpoint=sb://samplehub2.servicebus.windows.net/;SharedAccessKeyName=Listen2018;SharedAccessKey=<shared-access-key>";
            var connStrf = "Endpoint=sb://samplehub3.servicebus.windows.net/;SharedAccessKeyName=ListenundSend;SharedAccessKey=<shared-access-key>";
            var AConnStrf = "Endpoint=sb://samplehub4.servicebus.windows.net/;SharedAccessKeyName=ListSend2018;SharedAccessKey=<shared-access-key>";

            new BW3ConnectionStringUtility(connStr);
            new BW3ConnectionStringUtility(AconnStr);
            new BW3ConnectionStringUtility(connStrf);
            new BW3ConnectionStringUtility(AConnStrf);

            bool errFlag = false;

            string uri = "https://samplehub1.servicebus.windows.net/samplehub1/messages/?api-version=2015-04";
            string Auri = "https://samplehub2.servicebus.windows.net/samplehub2/messages/?api-version=2015-04";
            string Furi = "https://samplehub3.servicebus.windows.net/samplehub3/messages/?api-version=2015-04";
            string Aurif = "https://samplehub4.servicebus.windows.net/samplehub4/messages/?api-version=2015-04";

            // WNS
            try
            {
                using (var httpClient = new HttpClient())
                {
                    // The current queue settings are saved and restored right after the token is
                    // made, so CreateServiceBusMSG calls later on this instance keep their own
                    // namespace and key.
                    var origConnStr = connectionString;
                    var origServiceNameSpace = serviceNameSpace;
                    connectionString = connStr;
                    serviceNameSpace = "samplehub1";
                    var authorizationToken = GetSasToken("samplehub1");
                    serviceNameSpace = origServiceNameSpace;
                    connectionString = origConnStr;

                    var request = new HttpRequestMessage(HttpMethod.Post, uri);
                    request.Content = new StringContent(toast);
                    request.Headers.Add("Authorization", authorizationToken);
                    // Tells the hub to treat the body as a Windows notification payload.
                    request.Headers.Add("ServiceBusNotification-Format", "windows");
                    request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                    // wns/raw sends the body to the app as it is; raw notifications need the
                    // octet-stream content type set just above.
                    request.Headers.Add("X-WNS-Type", "wns/raw");

                    var response = await httpClient.SendAsync(request);
                    await response.Content.ReadAsStringAsync();

                    // Only sets the flag; the remaining hubs are still attempted.
                    if (response == null || !response.IsSuccessStatusCode)
                    {
                        errFlag = true;
                    }
                }
            }

            catch
            {
                // Any exception, including token building or network failures, counts as a failure
                // for this hub only.
                errFlag = true;
            }

            
            // WNS free
            try
            {
                using (var httpClient = new HttpClient())
                {
                    var origConnStr = connectionString;
                    var origServiceNameSpace = serviceNameSpace;
                    connectionString = connStrf;
                    serviceNameSpace = "samplehub3";
                    var authorizationToken = GetSasToken("samplehub3");
                    serviceNameSpace = origServiceNameSpace;
                    connectionString = origConnStr;

                    var request = new HttpRequestMessage(HttpMethod.Post, Furi);
                    request.Content = new StringContent(toast);
                    request.Headers.Add("Authorization", authorizationToken);
                    request.Headers.Add("ServiceBusNotification-Format", "windows");
                    request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                    request.Headers.Add("X-WNS-Type", "wns/raw");

                    var response = await httpClient.SendAsync(request);
                    await response.Content.ReadAsStringAsync();

                    if (response == null || !response.IsSuccessStatusCode)
                    {
                        errFlag = true;
                    }
                }
            }

            catch
            {
                errFlag = true;
            }


            // Android
            try
            {
                using (var httpClient = new HttpClient())
                {
                    var origConnStr = connectionString;
                    var origServiceNameSpace = serviceNameSpace;
                    connectionString = AconnStr;
                    serviceNameSpace = "samplehub2";
                    var authorizationToken = GetSasToken("samplehub2");
                    serviceNameSpace = origServiceNameSpace;
                    connectionString = origConnStr;

                    // The body is {"data":{"message":"<toast>"}}, with the toast passed through
                    // JsonEscape before it is placed inside the quotes.
                    string json = "{\"data\":{\"message\":\"" + Helpers.StringParsing.JsonEscape(toast) + "\"}}";

                    var request = new HttpRequestMessage(HttpMethod.Post, Auri);
                    request.Content = new StringContent(json);
                    request.Headers.Add("Authorization", authorizationToken);
                    // gcm makes the hub forward the JSON body to Android devices as a data
                    // message.
                    request.Headers.Add("ServiceBusNotification-Format", "gcm");
                    request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                    var response = await httpClient.SendAsync(request);
                    await response.Content.ReadAsStringAsync();

                    if (response == null || !response.IsSuccessStatusCode)
                    {
                        errFlag =  true;
                    }
                }
            }
            catch
            {
                errFlag =  true;
            }


            // Android free
            try
            {
                using (var httpClient = new HttpClient())
                {
                    var origConnStr = connectionString;
                    var origServiceNameSpace = serviceNameSpace;
                    connectionString = AConnStrf;
                    serviceNameSpace = "samplehub4";
                    var authorizationToken = GetSasToken("samplehub4");
                    serviceNameSpace = origServiceNameSpace;
                    connectionString = origConnStr;

                    string json = "{\"data\":{\"message\":\"" + Helpers.StringParsing.JsonEscape(toast) + "\"}}";

                    var request = new HttpRequestMessage(HttpMethod.Post, Aurif);
                    request.Content = new StringContent(json);
                    request.Headers.Add("Authorization", authorizationToken);
                    request.Headers.Add("ServiceBusNotification-Format", "gcm");
                    request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                    var response = await httpClient.SendAsync(request);
                    await response.Content.ReadAsStringAsync();

                    if (response == null || !response.IsSuccessStatusCode)
                    {
                        errFlag = true;
                    }
                }
            }
            catch
            {
                errFlag = true;
            }

            // One failure among the four sends is enough to report false.
            if (errFlag)
                return false;

            return true;
        }
    }
}
