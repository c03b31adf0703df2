/*
 * Sends text messages to Azure Service Bus and to notification hubs over their REST APIs, signing
 * every request with a Shared Access Signature. The connectionString and serviceNameSpace fields
 * are shared state: CreateServiceBusMSG sets them from the queue name before signing, and
 * SendRawNotificationAsync swaps in each hub's values for signing and then puts the previous ones
 * back. GetSasToken reads both fields, so they must hold the target's values when it runs.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Android.App;
namespace AlvaVel
{
    class BW5AzureServices
    {
        /// <summary>
        /// GetSasToken reads this field. CreateServiceBusMSG overwrites it on every call, so its
        /// starting value lasts only until the first send.
        /// </summary>
        string connectionString = "Endpoint=sb://debugbus.example/;SharedAccessKeyName=ListinerSend;SharedAccessKey=YOUR_DEBUG_BUS_KEY";

        string queueName = "geo1";
        string serviceNameSpace = "debugbus";
        string subscriptionName = "GeoDeviceMonitor";

        /// <summary>
        /// GetSasToken sets these two from the connection string it last parsed.
        /// SendRawNotificationAsync does not restore them, so after it returns they hold the last
        /// hub's key name and key.
        /// </summary>
        public string SharedAccessKeyName { get; set; }
        public string SharedAccessKey { get; set; }
        readonly string _queueName = "geo1";
        readonly string _connectionString = "Endpoint=sb://debugbus.example/;SharedAccessKeyName=ListinerSend;SharedAccessKey=YOUR_DEBUG_BUS_KEY";

        /// <summary>
        /// CreateServiceBusMSG replaces this with a new client on every send that goes ahead.
        /// </summary>
        HttpClient httpClient;

        /// <summary>
        /// Returns false when the post fails or the service rejects it, and true otherwise.
        /// Queue names containing "emergency" are checked last, so that connection wins even if the
        /// name also contains "debug".
        /// </summary>
        public async Task<bool> CreateServiceBusMSG(string IncommingMSG, string QueueName)
        {
            BW5utilitys _utils = new BW5utilitys();

            bool SendSwitch = true;
            // Vretrieveset returns null for a key that was never saved. Both settings are read
            // even when the queue is not a debug queue.
            string SRNummer = await _utils.Vretrieveset("SRNummer");
            string Debug = await _utils.Vretrieveset("DebugSwitch");
            if (QueueName.Contains("debug"))
            {


                // If either setting is missing, nothing is sent.
                if (SRNummer != null && Debug != null)
                {
                    // This matches any value that contains a 1. For example, "1" or "10" turns
                    // debug sending on, and "0" turns it off.
                    if (Debug.ToString().Contains("1"))
                    {
                        SendSwitch = true;
                        // For example, SRNummer "A12" and message "start" give "A12: start".
                        IncommingMSG = SRNummer.ToString() + ": " + IncommingMSG;
                        serviceNameSpace = "debugbus";
                        connectionString = "Endpoint=sb://debugbus.example/;SharedAccessKeyName=ListinerSend;SharedAccessKey=YOUR_DEBUG_BUS_KEY";

                    }
                    else
                    {
                        // With sending switched off, the method skips the post and still returns
                        // true.
                        SendSwitch = false;
                    }
                }
                else
                {
                    SendSwitch = false;
                }
            }
            else
            {
                // Queue names without "debug" go through the topicbus namespace. No settings are
                // checked on this path, so these messages are always sent.
                connectionString = "Endpoint=sb://topicbus.example/;SharedAccessKeyName=SenderListner;SharedAccessKey=YOUR_TOPIC_GEO_KEY;EntityPath=geo1";
                serviceNameSpace = "topicbus";

            }
            // Only the target changes here. For a name with both "debug" and "emergency",
            // SendSwitch still comes from the debug checks, so a debug switch that is off blocks
            // the emergency message too.
            if (QueueName.Contains("emergency"))
            {
                connectionString = "Endpoint=sb://topicbus.example/;SharedAccessKeyName=SendListner;SharedAccessKey=YOUR_TOPIC_EMERGENCY_KEY;EntityPath=emergency";
                serviceNameSpace = "topicbus";

            }

            if (SendSwitch)
            {

                try
                {
                    // The local time is prefixed with a colon, giving a body such as "<local
                    // time>:A12: start".
                    string messageBody = $"{DateTime.Now}:" + IncommingMSG;

                    string SendEndpointURL = "https://" + serviceNameSpace + ".servicebus.windows.net/" + QueueName + "/messages?timeout=60";
                    string SBMsgContentType = "application/atom+xml;type=entry;charset=utf-8";
                    httpClient = new HttpClient();
                    httpClient.Timeout = TimeSpan.FromMinutes(5);
                    // The Service Bus broker reads TimeToLive in seconds, so an unread message
                    // expires after 30 seconds.
                    string BrokerProperties = @"{ ""State"":""Active"",""TimeToLive"":30}";
                    // This must run after the queue-name branches, because GetSasToken signs with
                    // whatever connectionString and serviceNameSpace hold at this point.
                    string tokenString = GetSasToken(QueueName);
                    httpClient.DefaultRequestHeaders.Clear();
                    httpClient.DefaultRequestHeaders.Add("Authorization", tokenString);
                    httpClient.DefaultRequestHeaders.Add("BrokerProperties", BrokerProperties);
                    httpClient.DefaultRequestHeaders.Add("Priority", "High");
                    httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Content-Type", SBMsgContentType);

                    var content = new StringContent(messageBody, Encoding.UTF8);
                    HttpResponseMessage response = await httpClient.PostAsync(SendEndpointURL, content);
                    var error = await response.Content.ReadAsStringAsync();
                    // Any non-success status, such as a rejected token, makes the method return
                    // false.
                    if (!response.IsSuccessStatusCode)
                    {
                        return false;
                    }

                }
                catch (HttpRequestException e)
                {
                    return false;
                }
                catch (Exception ex)
                {
                    return false;
                }
            }
            // The method reaches this line both after a successful post and when debug sending was
            // switched off.
            return true;
        }

        /// <summary>
        /// Parses the current connectionString into key/value pairs, then signs a resource URI
        /// built from serviceNameSpace and resourceName. Each segment is split at its first '='
        /// only, so Base64 padding inside the key stays intact. A segment without '=' makes the
        /// indexer throw, and so does an empty segment from a trailing ';'. A repeated name makes
        /// ToDictionary throw.
        /// </summary>
        private string GetSasToken(string resourceName)
        {

            var dict = connectionString
                .Split(';')
                .ToDictionary(i => i.Split(new[] { '=' }, 2)[0], i => i.Split(new[] { '=' }, 2)[1]);
            SharedAccessKeyName = dict["SharedAccessKeyName"];
            SharedAccessKey = dict["SharedAccessKey"];

            var uri = "https://" + serviceNameSpace + ".servicebus.windows.net/" + resourceName;

            // The expiry is 20 minutes (1200 seconds) after the current UTC time, counted in whole
            // seconds since the Unix epoch.
            var date = DateTime.UtcNow.AddMinutes(20);
            var expiry = (int)(date.Subtract(new DateTime(1970, 1, 1)).TotalSeconds);

            string signature = GetSignature(uri, SharedAccessKey);
            // This builds the standard SAS header value. The URI and the signature are URL-encoded
            // because Base64 text can contain '+', '/' and '='.
            return string.Format("SharedAccessSignature sr={0}&sig={1}&se={2}&skn={3}", System.Net.WebUtility.UrlEncode(uri), System.Net.WebUtility.UrlEncode(signature), expiry, SharedAccessKeyName);
        }
        /// <summary>
        /// Computes its own 20-minute expiry, which lands on the same whole second as the caller's
        /// unless the clock ticks past a second boundary between the two reads.
        /// </summary>
        private static string GetSignature(string url, string key)
        {
            var date = DateTime.UtcNow.AddMinutes(20);
            var expiry = (int)(date.Subtract(new DateTime(1970, 1, 1)).TotalSeconds);
            // The string to sign is the URL-encoded URI, a newline, and the expiry in seconds.
            string stringToSign = System.Net.WebUtility.UrlEncode(url) + "\n" + expiry;
            var encoding = new UTF8Encoding();
            // The key text itself, as UTF-8 bytes, is the HMAC-SHA256 key; it is not
            // Base64-decoded first. The hash is returned as Base64.
            byte[] keyBytes = encoding.GetBytes(key);
            byte[] hashBytes = encoding.GetBytes(stringToSign);

            using (var hmac = new System.Security.Cryptography.HMACSHA256(keyBytes))
                return Convert.ToBase64String(hmac.ComputeHash(hashBytes));
        }
        /// <summary>
        /// Posts the same text to four hubs: two as raw Windows payloads and two as GCM data
        /// messages. Each hub has its own try, so one failure does not stop the rest. Returns false
        /// if any send threw or a hub answered with an error status.
        /// </summary>
        public async Task<bool> SendRawNotificationAsync(string toast)
        {
            // Each of the four send blocks can only set this flag, never clear it. One failure is
            // therefore enough to make the result false.
            bool errFlag = false;
            string connStr = "Endpoint=sb://newshubpaid.example/;SharedAccessKeyName=ListUndSend2018;SharedAccessKey=YOUR_NEWS_HUB_PAID_KEY";
            string AconnStr = "Endpoint=sb://androidhubpaid.example/;SharedAccessKeyName=Listen2018;SharedAccessKey=YOUR_ANDROID_HUB_PAID_KEY";
            string connStrf = "Endpoint=sb://newshubfree.example/;SharedAccessKeyName=ListenundSend;SharedAccessKey=YOUR_NEWS_HUB_FREE_KEY";
            string AConnStrf = "Endpoint=sb://androidhubfree.example/;SharedAccessKeyName=ListSend2018;SharedAccessKey=YOUR_ANDROID_HUB_FREE_KEY";
            var csb = new BW5ConnectionStringUtility(connStr);
            var Acsb = new BW5ConnectionStringUtility(AconnStr);
            var csbf = new BW5ConnectionStringUtility(connStrf);
            var Acsbf = new BW5ConnectionStringUtility(AConnStrf);
            string uri = "https://newshubpaid.example/newshubpaid/messages/?api-version=2015-04";
            string Auri = "https://androidhubpaid.example/androidhubpaid/messages/?api-version=2015-04";
            string Furi = "https://newshubfree.example/newshubfree/messages/?api-version=2015-04";
            string Aurif = "https://androidhubfree.example/androidhubfree/messages/?api-version=2015-04";
            try
            {
                using (HttpClient httpClient = new HttpClient())
                {
                    // The shared fields are saved, pointed at this hub's connection string and
                    // namespace for GetSasToken, and restored at once. GetSasToken is synchronous,
                    // so the original values are back before the first await.
                    string OriginalConnectionString = connectionString;
                    string OriginalServiceNameSpace = serviceNameSpace;

                    connectionString = connStr;
                    serviceNameSpace = "newshubpaid";

                    string tokenString = GetSasToken("newshubpaid");
                    serviceNameSpace = OriginalServiceNameSpace;
                    connectionString = OriginalConnectionString;
                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, uri);
                    request.Content = new StringContent(toast);
                    request.Headers.Add("Authorization", tokenString);
                    // The Windows format with "wns/raw" and an octet-stream body sends the text as
                    // a raw notification.
                    request.Headers.Add("ServiceBusNotification-Format", "windows");
                    request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                    request.Headers.Add("X-WNS-Type", "wns/raw");
                    var response = await httpClient.SendAsync(request);
                    var result = await response.Content.ReadAsStringAsync();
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
            //send toast to Free
            try
            {
                // This block does the same as the first one, for the second Windows hub.
                using (HttpClient httpClient = new HttpClient())
                {
                    string OriginalConnectionString = connectionString;
                    string OriginalServiceNameSpace = serviceNameSpace;

                    connectionString = connStrf;
                    serviceNameSpace = "newshubfree";

                    string tokenString = GetSasToken("newshubfree");
                    serviceNameSpace = OriginalServiceNameSpace;
                    connectionString = OriginalConnectionString;


                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, Furi);
                    request.Content = new StringContent(toast);
                    request.Headers.Add("Authorization", tokenString);
                    request.Headers.Add("ServiceBusNotification-Format", "windows");
                    request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                    request.Headers.Add("X-WNS-Type", "wns/raw");
                    var response = await httpClient.SendAsync(request);
                    var result = await response.Content.ReadAsStringAsync();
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

            try
            {
                // Android hubs get the text wrapped as a JSON data payload instead of a raw body.
                using (HttpClient httpClient = new HttpClient())
                {

                    string OriginalConnectionString = connectionString;
                    string OriginalServiceNameSpace = serviceNameSpace;

                    connectionString = AconnStr;
                    serviceNameSpace = "androidhubpaid";

                    string tokenString = GetSasToken("androidhubpaid");
                    serviceNameSpace = OriginalServiceNameSpace;
                    connectionString = OriginalConnectionString;


                    // toast is escaped as a JSON string before it is inserted.
                    string jsonddata = "{\"data\":{\"message\":\"" + Helpers.StringParsing.JsonEscape(toast) + "\"}}";


                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, Auri);
                    request.Content = new StringContent(jsonddata);
                    request.Headers.Add("Authorization", tokenString);
                    // The "gcm" format makes the hub deliver the JSON "data" object as a GCM data
                    // message.
                    request.Headers.Add("ServiceBusNotification-Format", "gcm");
                    request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                    var response = await httpClient.SendAsync(request);
                    var result = await response.Content.ReadAsStringAsync();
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

            // This block does the same as the previous one, for the second Android hub.
            try
            {
                using (HttpClient httpClient = new HttpClient())
                {
                    string OriginalConnectionString = connectionString;
                    string OriginalServiceNameSpace = serviceNameSpace;

                    connectionString = AConnStrf;
                    serviceNameSpace = "androidhubfree";

                    string tokenString = GetSasToken("androidhubfree");
                    serviceNameSpace = OriginalServiceNameSpace;
                    connectionString = OriginalConnectionString;

                    string jsonddata = "{\"data\":{\"message\":\"" + Helpers.StringParsing.JsonEscape(toast) + "\"}}";


                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, Aurif);
                    request.Content = new StringContent(jsonddata);
                    request.Headers.Add("Authorization", tokenString);
                    request.Headers.Add("ServiceBusNotification-Format", "gcm");
                    request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");



                    var response = await httpClient.SendAsync(request);
                    var result = await response.Content.ReadAsStringAsync();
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
            // The result is true only if all four hubs accepted their post without an exception.
            if (errFlag)
            {
                return false;
            }
            else
            {
                return true;
            }

        }
    }

}
