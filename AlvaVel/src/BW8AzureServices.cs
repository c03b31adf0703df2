/*
 * Posts text messages to Service Bus queues or topics, and push payloads to four notification
 * hubs, through their HTTPS REST endpoints, signing each request with a shared access signature.
 * CreateServiceBusMSG first writes the chosen connection string and namespace into instance
 * fields. GetSasToken then reads those fields, parses out the key name and key, and has
 * GetSignature sign the resource URI with HMAC-SHA256. SendRawNotificationAsync reuses the same
 * token path: for each hub it swaps those two fields to that hub's values and restores them before
 * posting. BW8ConnectionStringUtility separately splits a connection string into endpoint, key
 * name and key.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;

namespace AlvaVel
{
    class BW8AzureServices
    {

        /// <summary>
        /// Overwritten with parsed values by each GetSasToken call, so setting these from outside
        /// has no effect on the next token; the connection string is read again each time.
        /// </summary>
        public string SharedAccessKeyName { get; set; }

        public string SharedAccessKey { get; set; }

        HttpClient httpClient;
        /// <summary>
        /// Together with serviceNameSpace, this is what GetSasToken signs with. CreateServiceBusMSG
        /// overwrites both on every path that goes on to send, so values left by an earlier call
        /// are not reused.
        /// </summary>
        string connectionString = "Endpoint=sb://debugqueuehost.servicebus.example/;SharedAccessKeyName=ListinerSend;SharedAccessKey=<DEBUG_QUEUE_KEY>";
        readonly string _queueName = "geo1";
        readonly string _connectionString = "Endpoint=sb://debugqueuehost.servicebus.example/;SharedAccessKeyName=ListinerSend;SharedAccessKey=<DEBUG_QUEUE_KEY>";
        string queueName = "geo1";
        string serviceNameSpace = "debugqueuehost";
        string subscriptionName = "GeoDeviceMonitor";

        /// <summary>
        /// QueueName doubles as the entity path in both the URI and the token. For "debug", it
        /// sends only when SRNummer and DebugSwitch are stored and DebugSwitch contains "1",
        /// prefixing the message with SRNummer. Returns false when the post fails or the service
        /// rejects it, and true otherwise, also when nothing was sent.
        /// </summary>
        public async Task<bool> CreateServiceBusMSG(string IncommingMSG, string QueueName)
        {
            var _utils = new BW8utilitys();

            var SendSwitch = true;
            
            string _SRNummer = await _utils.Vretrieveset("SRNummer");

            string _DebugSwitch = await _utils.Vretrieveset("DebugSwitch");

            // This is a substring test, so any queue name containing "debug" takes this branch and
            // is gated by the stored switches.
            if (QueueName.Contains("debug"))
            {
                if (_SRNummer != null && _DebugSwitch != null)
                {
                    Object DebugSwitch = _DebugSwitch.ToString();
                    if (DebugSwitch.ToString().Contains("1"))
                    {
                        SendSwitch = true;
                        // The timestamp is prefixed further down, so the body becomes "<local
                        // time>:<SRNummer>: <message>".
                        IncommingMSG = _SRNummer+ ": " +  IncommingMSG;
                        serviceNameSpace = "debugqueuehost";
                        connectionString = "Endpoint=sb://debugqueuehost.servicebus.example/;SharedAccessKeyName=ListinerSend;SharedAccessKey=<DEBUG_QUEUE_KEY>";
                    }
                    else
                    {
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
                // Every name without "debug" goes to the topic namespace. The URI and the token
                // take their entity path from QueueName, not from the EntityPath segment.
                connectionString = "Endpoint=sb://topichost.servicebus.example/;SharedAccessKeyName=SenderListner;SharedAccessKey=<GEO_TOPIC_KEY>;EntityPath=geo1";
                serviceNameSpace = "topichost";
            }

            // This is checked after the debug choice, so it overrides both branches. For a name
            // containing both "debug" and "emergency", the debug switches still decide whether
            // anything is sent, but the emergency key signs it.
            if (QueueName.Contains("emergency"))
            {
                connectionString = "Endpoint=sb://topichost.servicebus.example/;SharedAccessKeyName=SendListner;SharedAccessKey=<EMERGENCY_TOPIC_KEY>;EntityPath=emergency";
                serviceNameSpace = "topichost";
            }


            if (SendSwitch)
            {
                try
                {
                    // DateTime.Now is local time, formatted with the device's current culture.
                    var message = $"{DateTime.Now}:" + IncommingMSG;
                    // QueueName is appended as given, so it must already be a valid path segment.
                    // The same string goes to GetSasToken, so the signed resource matches this
                    // path.
                    var uri = "https://" + serviceNameSpace + ".servicebus.example/" + QueueName + "/messages?timeout=60";
                    var contenttype = "application/atom+xml;type=entry;charset=utf-8";

                    httpClient = new HttpClient();
                    httpClient.Timeout = TimeSpan.FromMinutes(5);

                    var BrokerProperties = "{ \"State\":\"Active\",\"TimeToLive\":30}";
                    // This must come after the namespace and connection-string choice above,
                    // because GetSasToken reads both fields.
                    var SasToken = GetSasToken(QueueName);

                    httpClient.DefaultRequestHeaders.Clear();
                    httpClient.DefaultRequestHeaders.Add("Authorization", SasToken);
                    httpClient.DefaultRequestHeaders.Add("BrokerProperties", BrokerProperties);
                    httpClient.DefaultRequestHeaders.Add("Priority", "High");
                    httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Content-Type", contenttype);

                    var httpContent = new StringContent(message, Encoding.UTF8);

                    HttpResponseMessage response = await httpClient.PostAsync(uri, httpContent);

                    HttpContent responseContent = response.Content;

                    // reading the response.  

                    string result = await responseContent.ReadAsStringAsync();
                    // Only the status code decides the result. Any non-success status, for example
                    // a rejected signature, returns false; the body read above is not inspected.
                    if (!response.IsSuccessStatusCode)
                    {
                        return false;
                    }
                }

                catch(HttpRequestException ex)
                {
                    // HttpClient timeouts surface as TaskCanceledException rather than
                    // HttpRequestException, so they reach the general catch below, which also
                    // returns false.
                    return false;
                }

                catch
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds the Authorization value "SharedAccessSignature sr=…&amp;sig=…&amp;se=…&amp;skn=…"
        /// for the URI made from serviceNameSpace and resourceName. Callers must set
        /// connectionString and serviceNameSpace first.
        /// </summary>
        private string GetSasToken(string resourceName)
        {
            var cs = connectionString;
            // Each segment is split at its first '=' only, so a base64 key keeps its padding:
            // "SharedAccessKey=ab+c=" maps to value "ab+c=". A segment without '=' throws
            // IndexOutOfRangeException; this includes the empty segment left by a trailing ';'. A
            // repeated name throws in ToDictionary, and a missing SharedAccessKeyName or
            // SharedAccessKey throws KeyNotFoundException below.
            var csParts = cs.Split(';').ToDictionary(
            i => i.Split(new[] { '=' }, 2)[0],
            i => i.Split(new[] { '=' }, 2)[1]);
            SharedAccessKeyName = csParts["SharedAccessKeyName"];
            SharedAccessKey = csParts["SharedAccessKey"];

            var uri = "https://" + serviceNameSpace + ".servicebus.example/" + resourceName;

                // Whole seconds since the Unix epoch in UTC, 1,200 seconds (20 minutes) ahead of
                // now.
                var expiry = (int)DateTime
                    .UtcNow.AddMinutes(20)
                    .Subtract(new DateTime(1970, 1, 1))
                    .TotalSeconds;
                var signature = GetSignature(uri, SharedAccessKey);

                // The URI and the base64 signature are both URL-encoded, because '+', '/' and '='
                // would otherwise break the query-style token.
                return string.Format(
                    "SharedAccessSignature sr={0}&sig={1}&se={2}&skn={3}",
                    WebUtility.UrlEncode(uri),
                    WebUtility.UrlEncode(signature),
                    expiry,
                    SharedAccessKeyName);
            }

            /// <summary>
            /// Signs the URL-encoded URL, a newline and a freshly computed expiry with HMAC-SHA256,
            /// and returns the base64 hash. The key is used as the UTF-8 bytes of its text in the
            /// connection string; it is not base64-decoded first.
            /// </summary>
            private static string GetSignature(string url, string key)
            {
                var expiry = (int)DateTime
                .UtcNow.AddMinutes(20)
                .Subtract(new DateTime(1970, 1, 1))
                .TotalSeconds;

                var stringToSign = WebUtility.UrlEncode(url) + "\n" + expiry;

                UTF8Encoding enc = new UTF8Encoding();
                var keyByte = enc.GetBytes(key);
                var messageBytes = enc.GetBytes(stringToSign);

                using (var hmacsha256 = new System.Security.Cryptography.HMACSHA256(keyByte))
                {
                    return Convert.ToBase64String(hmacsha256.ComputeHash(messageBytes));
                }
            }

        /// <summary>
        /// Sends the same toast to four hubs one after another, each in its own try block so that a
        /// failure does not stop the rest. It returns true only when all four posts get a success
        /// status.
        /// </summary>
        public async Task<bool> SendRawNotificationAsync(string toast)
        {
            var connStr = "Endpoint=sb://hubone.servicebus.example/;SharedAccessKeyName=ListUndSend2018;SharedAccessKey=<HUB_ONE_KEY>";
            var AconnStr = "Endpoint=sb://hubtwo.servicebus.example/;SharedAccessKeyName=Listen2018;SharedAccessKey=<HUB_TWO_KEY>";
            var connStrf = "Endpoint=sb://hubthree.servicebus.example/;SharedAccessKeyName=ListenundSend;SharedAccessKey=<HUB_THREE_KEY>";
            var AConnStrf = "Endpoint=sb://hubfour.servicebus.example/;SharedAccessKeyName=ListSend2018;SharedAccessKey=<HUB_FOUR_KEY>";

            var csb = new BW8ConnectionStringUtility(connStr);
            var acsb = new BW8ConnectionStringUtility(AconnStr);
            var csbf = new BW8ConnectionStringUtility(connStrf);
            var acsbf = new BW8ConnectionStringUtility(AConnStrf);
            // Set by any failed or throwing post and never cleared, so one failure among the four
            // makes the method return false.
            bool errFlag = false;

            string uri = "https://hubone.servicebus.example/hubone/messages/?api-version=2015-04";
            string Auri = "https://hubtwo.servicebus.example/hubtwo/messages/?api-version=2015-04";
            string Furi = "https://hubthree.servicebus.example/hubthree/messages/?api-version=2015-04";
            string Aurif = "https://hubfour.servicebus.example/hubfour/messages/?api-version=2015-04";

            try
            {
                using (var httpClient = new HttpClient())
                {
                    string _connectionString = connectionString;
                    string _serviceNameSpace = serviceNameSpace;

                    // The fields point at this hub only while its token is built and are restored
                    // right after. This leaves CreateServiceBusMSG's selection unchanged, although
                    // the public key properties keep this hub's values.
                    connectionString = connStr;
                    serviceNameSpace = "hubone";        // Für die Premium Version
                    var SasToken = GetSasToken("hubone");

                    serviceNameSpace = _serviceNameSpace;
                    connectionString = _connectionString;

                    // Raw Windows form: the toast is sent unchanged, encoded as UTF-8 by
                    // StringContent, with an octet-stream type and X-WNS-Type wns/raw. The post to
                    // connStrf below uses the same form.
                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, uri)
                    {
                        Content = new StringContent(toast),
                    };
                    request.Headers.Add("Authorization", SasToken);
                    request.Headers.Add("ServiceBusNotification-Format", "windows");
                    request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                    request.Headers.Add("X-WNS-Type", "wns/raw");

                    HttpResponseMessage response = await httpClient.SendAsync(request);

                    string content1 = await response.Content.ReadAsStringAsync();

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
                using (var httpClient = new HttpClient())
                {
                    string _connectionString = connectionString;
                    string _serviceNameSpace = serviceNameSpace;

                    connectionString = connStrf;
                    serviceNameSpace = "hubthree";        // Für die Free Version
                    var SasToken = GetSasToken("hubthree");

                    serviceNameSpace = _serviceNameSpace;
                    connectionString = _connectionString;

                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, Furi)
                    {
                        Content = new StringContent(toast),
                    };

                    request.Headers.Add("Authorization", SasToken);
                    request.Headers.Add("ServiceBusNotification-Format", "windows");
                    request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                    request.Headers.Add("X-WNS-Type", "wns/raw");

                    HttpResponseMessage response = await httpClient.SendAsync(request);

                    string content1 = await response.Content.ReadAsStringAsync();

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

            // The third and fourth posts use the gcm format and wrap the toast in
            // {"data":{"message":…}} JSON.
            try
            {
                using (var httpClient = new HttpClient())
                {
                    string _connectionString = connectionString;
                    string _serviceNameSpace = serviceNameSpace;

                    connectionString = AconnStr;
                    serviceNameSpace = "hubtwo";        // Für die Premium Version
                    var SasToken = GetSasToken("hubtwo");

                    serviceNameSpace = _serviceNameSpace;
                    connectionString = _connectionString;
                    // toast is JSON-escaped before it is inserted.
                    var content = "{\"data\":{\"message\":\"" + Helpers.StringParsing.JsonEscape(toast) + "\"}}";

                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, Auri)
                    {
                        Content = new StringContent(content),
                    };

                    request.Headers.Add("Authorization", SasToken);
                    request.Headers.Add("ServiceBusNotification-Format", "gcm");
                    request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                    HttpResponseMessage response = await httpClient.SendAsync(request);

                    string content1 = await response.Content.ReadAsStringAsync();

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
                using (var httpClient = new HttpClient())
                {
                    string _connectionString = connectionString;
                    string _serviceNameSpace = serviceNameSpace;

                    connectionString = AConnStrf;
                    serviceNameSpace = "hubfour";        // Für die Free Version
                    var SasToken = GetSasToken("hubfour");

                    serviceNameSpace = _serviceNameSpace;
                    connectionString = _connectionString;
                    var content = "{\"data\":{\"message\":\"" + Helpers.StringParsing.JsonEscape(toast) + "\"}}";

                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, Aurif)
                    {
                        Content = new StringContent(content),
                    };

                    request.Headers.Add("Authorization", SasToken);
                    request.Headers.Add("ServiceBusNotification-Format", "gcm");
                    request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                    HttpResponseMessage response = await httpClient.SendAsync(request);

                    string content1 = await response.Content.ReadAsStringAsync();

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

            if (errFlag)
            {
                return false;
            }
            return true;

        }

    }


    /// <summary>
    /// Splits a connection string at ';' and picks fields by prefix, reading the text after each
    /// '=' at a fixed offset.
    /// </summary>
    public class BW8ConnectionStringUtility
    {
        // Must use the HTTPS endpoint.
        public string Endpoint { get; private set; }
        public string SasKeyName { get; private set; }
        public string SasKeyValue { get; private set; }

        public BW8ConnectionStringUtility(string connectionString)
        {
            char[] separator = { ';' };
            string[] parts = connectionString.Split(separator);

            for (int i = 0; i < parts.Length; i++)
            {
                if (parts[i].StartsWith("Endpoint"))
                {
                    this.Endpoint = "https" + parts[i].Substring(11);
                }
                if (parts[i].StartsWith("SharedAccessKeyName"))
                {
                    // 20 is the length of "SharedAccessKeyName=".
                    this.SasKeyName = parts[i].Substring(20);
                }
                // A SharedAccessKeyName segment also passes this test and briefly sets SasKeyValue
                // to "Name=…". The later SharedAccessKey segment overwrites it, so the key segment
                // must come after the name segment.
                if (parts[i].StartsWith("SharedAccessKey"))
                {
                    this.SasKeyValue = parts[i].Substring(16);
                }
            }
        }
    }
}
