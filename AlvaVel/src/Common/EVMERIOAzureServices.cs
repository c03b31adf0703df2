/*
 * Posts messages to Service Bus queues and to four notification hubs over their REST endpoints,
 * signing each request with a shared access signature. CreateServiceBusMSG chooses the namespace
 * and connection string from the queue name and two stored preferences, and writes them into the
 * connectionString and serviceNameSpace fields. GetSasToken reads those fields to build the
 * Authorization header. SendRawNotificationAsync reuses GetSasToken by switching the two fields to
 * each hub's values and restoring them after each token. Both senders report HTTP failures and
 * caught request exceptions as false.
 */
using Android;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace AlvaVel.Common
{
    class EVMERIOAzureServices
    {

		private readonly string _connectionString = "Endpoint=sb://demobusalpha.servicebus.windows.net/;SharedAccessKeyName=ListinerSend;SharedAccessKey=<shared-access-key>";
        private readonly string _queueName = "geo1";

        /// <summary>
        /// CreateServiceBusMSG overwrites these fields on every path that sends, and GetSasToken
        /// reads them; the initial values matter only before the first such assignment.
        /// </summary>
        private string queueName = "geo1";
        private string connectionString = "Endpoint=sb://demobusalpha.servicebus.windows.net/;SharedAccessKeyName=ListinerSend;SharedAccessKey=<shared-access-key>";
        private HttpClient httpClient;
        private string subscriptionName = "GeoDeviceMonitor";
        private string serviceNameSpace = "demobusalpha";
        /// <summary>
        /// GetSasToken fills these as a side effect each time it builds a token, so after
        /// SendRawNotificationAsync they hold the last hub's key name and key.
        /// </summary>
        public string SharedAccessKeyName { get; set; }
        public string SharedAccessKey { get; set; }

        public async Task<Boolean> CreateServiceBusMSG(string IncommingMSG, string QueueName)
        {
            BWLUSutilitys _utils = new BWLUSutilitys();
            string SRNummer = "UNKNOWN";
            string DebugSwitch = "0";
            Boolean SendSwitch = true;
            Boolean sent = true;

            // When the preferences are unset, SRNummer defaults to "UNKNOWN" and DebugSwitch to
            // "0".
            var retSRNummer = await _utils.Vretrieveset("SRNummer");
            if (retSRNummer != null)
            {
                SRNummer = retSRNummer.ToString();
            }
            var retDebugSwitch = await _utils.Vretrieveset("DebugSwitch");
            if (retDebugSwitch != null)
            {
                DebugSwitch = retDebugSwitch.ToString();
            }


            // A queue name containing "debug" is sent only when DebugSwitch contains "1". The
            // message is then prefixed with SRNummer and ": " and goes to the first namespace.
            // Otherwise SendSwitch is false, nothing is posted and the method returns true.
            if (QueueName.Contains("debug"))
            {
                if (SRNummer != null)
                {
                        if (DebugSwitch != null)
                        {
                            if (DebugSwitch.ToString().Contains("1"))
                            {
                                SendSwitch = true;
                                IncommingMSG = SRNummer.ToString() + ": " + IncommingMSG;
                                serviceNameSpace = "demobusalpha";
                                connectionString = "Endpoint=sb://demobusalpha.servicebus.windows.net/;SharedAccessKeyName=ListinerSend;SharedAccessKey=<shared-access-key>";
                            }

                            else
                            {
                                SendSwitch = false;
                            }

                        }
                }

            }
            else
            {
                // Any other queue name goes to the second namespace, with a connection string
                // whose EntityPath is geo1.
                connectionString = "Endpoint=sb://demobusbeta.servicebus.windows.net/;SharedAccessKeyName=SenderListner;SharedAccessKey=<shared-access-key>;EntityPath=geo1";
                serviceNameSpace = "demobusbeta";
            }

            // This check runs after the debug branch, so a name containing "emergency" always ends
            // with the emergency connection string, even if it also contains "debug". For a
            // suppressed debug message it changes the fields but sends nothing.
            if (QueueName.Contains("emergency"))
            {
                connectionString = "Endpoint=sb://demobusbeta.servicebus.windows.net/;SharedAccessKeyName=SendListner;SharedAccessKey=<shared-access-key>;EntityPath=emergency";
                serviceNameSpace = "demobusbeta";
            }

            if (SendSwitch)
            {
                try
                {
                    // The body is the local time formatted by the current culture, then ':', then
                    // the message. For example, "hello" on a debug queue with SRNummer "SR1"
                    // becomes the time followed by ":SR1: hello".
                    string messge = string.Format("{0}:", DateTime.Now) + IncommingMSG;


                    // The queue name is the path segment before /messages, so the token below is
                    // signed for the same namespace and queue as this URI.
                    String uri = "https://" + serviceNameSpace + ".servicebus.windows.net/" + QueueName + "/messages?timeout=60";
                    string ContentType = "application/atom+xml;type=entry;charset=utf-8";
                    httpClient = new HttpClient();
                    httpClient.Timeout = TimeSpan.FromMinutes(5);


                    // The BrokerProperties header sets the message's TimeToLive to 30; each call
                    // creates a new HttpClient and stores it in the field.
                    string BrokerProp = "{ \"State\":\"Active\",\"TimeToLive\":30}";
                    // The token is built only after the namespace and connection string are chosen
                    // above, because GetSasToken reads both fields.
                    var serviceSasToken = GetSasToken(QueueName);

                    httpClient.DefaultRequestHeaders.Clear();
                    httpClient.DefaultRequestHeaders.Add("Authorization", serviceSasToken);
                    httpClient.DefaultRequestHeaders.Add("BrokerProperties", BrokerProp);

                    httpClient.DefaultRequestHeaders.Add("Priority", "High");
                    httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Content-Type", ContentType);

                    var mymessage = new StringContent(messge, Encoding.UTF8);

                    var response = await httpClient.PostAsync(uri, mymessage);
                    var result = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        sent = false;
                    }

                }

                catch (HttpRequestException)
                {
                    sent = false;
                }
                // Other execptions that you may need to handle depending on your scenario.
                catch (Exception ex)
                {
                    sent = false;
                }

            }
            // Returns false when the post fails or the service rejects it, and true otherwise,
            // including for a suppressed debug message.
            return sent;
        }



        /// <summary>
        /// Builds the Authorization value for the resource URL made from serviceNameSpace and
        /// resourceName. It holds the URL-encoded resource, the HMAC signature, the expiry in Unix
        /// seconds and the key name, with key name and key taken from the current connectionString.
        /// The caller must therefore set connectionString and serviceNameSpace first.
        /// </summary>
        private string GetSasToken(string resourceName)
        {
            // Each segment is split at its first '=' only, so a key that ends in '=' keeps its
            // padding. Every segment needs an '=' (an empty segment from a trailing ';' throws), a
            // repeated name throws, and a missing SharedAccessKeyName or SharedAccessKey throws
            // KeyNotFoundException.
            var cb = connectionString.Split(';').ToDictionary(i => i.Split(new[] { '=' }, 2)[0], i => i.Split(new[] { '=' }, 2)[1]);
            SharedAccessKeyName = cb["SharedAccessKeyName"];
            SharedAccessKey = cb["SharedAccessKey"];

            string Url = "https://" + serviceNameSpace + ".servicebus.windows.net/" + resourceName;

            var expDate = DateTime.UtcNow;
            expDate = expDate.AddMinutes(20);
            // This is the number of seconds since 1970 for 20 minutes from now in UTC. For
            // example, if now is 1,700,000,000 seconds, se is 1,700,001,200.
            int expiry = (int)(expDate.Subtract(new DateTime(1970, 01, 01)).TotalSeconds);
            var signature = GetSignature(Url, SharedAccessKey);
            var sasToken = String.Format("SharedAccessSignature sr={0}&sig={1}&se={2}&skn={3}", WebUtility.UrlEncode(Url), WebUtility.UrlEncode(signature), expiry, SharedAccessKeyName);
            return sasToken;
        }

        /// <summary>
        /// Signs the URL-encoded URL, a newline and an expiry computed the same way as in
        /// GetSasToken, using HMAC-SHA256 keyed with the UTF-8 bytes of the key. It returns the
        /// hash in Base64, which GetSasToken URL-encodes again.
        /// </summary>
        static string GetSignature(string url, string key)
        {
            int fromMinut = 20;
            var expDate = DateTime.UtcNow;
            expDate = expDate.AddMinutes(fromMinut);
            TimeSpan fromMndT = expDate.Subtract(new DateTime(1970, 01, 01));

            int expiry = (int)(fromMndT.TotalSeconds);
            string stringToSign = WebUtility.UrlEncode(url) + "\n" + expiry.ToString();
            var encoding = new System.Text.UTF8Encoding();
            byte[] keyBytes = encoding.GetBytes(key);
            byte[] dataBytes = encoding.GetBytes(stringToSign);

            using (var hmac = new HMACSHA256(keyBytes))
            {
                return Convert.ToBase64String(hmac.ComputeHash(dataBytes));
            }
        }


        /// <summary>
        /// Sends the toast as a raw notification to the Windows and Android notification hubs.
        /// </summary>
        public async Task<Boolean> SendRawNotificationAsync(string toast)
        {
            // Each hub has its own connection string, and the token for a hub is built with the
            // namespace and the resource name both set to that hub's name.
            string connStr = "Endpoint=sb://demohubone.servicebus.windows.net/;SharedAccessKeyName=ListUndSend2018;SharedAccessKey=<shared-access-key>";
            string AconnStr = "Endpoint=sb://demohubtwo.servicebus.windows.net/;SharedAccessKeyName=Listen2018;SharedAccessKey=<shared-access-key>";
            string connStrf = "Endpoint=sb://demohubthree.servicebus.windows.net/;SharedAccessKeyName=ListenundSend;SharedAccessKey=<shared-access-key>";
            string AConnStrf = "Endpoint=sb://demohubfour.servicebus.windows.net/;SharedAccessKeyName=ListSend2018;SharedAccessKey=<shared-access-key>";

            var cb = new EVMERIOConnectionStringUtility(connStr);
            var cbA = new EVMERIOConnectionStringUtility(AconnStr);

            var cbf = new EVMERIOConnectionStringUtility(connStrf);
            var cbAf = new EVMERIOConnectionStringUtility(AConnStrf);

            // The four posts run one after another in separate try blocks, so a failure at one hub
            // still lets the rest be tried. Any failure sets errFlag, and the method then returns
            // false.
            Boolean errFlag = false;
            string Wuri = "https://demohubone.servicebus.windows.net/demohubone/messages/?api-version=2015-04";
            string Auri = "https://demohubtwo.servicebus.windows.net/demohubtwo/messages/?api-version=2015-04";
            string Furi = "https://demohubthree.servicebus.windows.net/demohubthree/messages/?api-version=2015-04";
            string Aurif = "https://demohubfour.servicebus.windows.net/demohubfour/messages/?api-version=2015-04";

            try
            {
                using (var httpClient = new HttpClient())
                {
                    // The shared fields are saved, set to this hub's values for GetSasToken, and
                    // restored right after, so they hold their previous values again once the
                    // token exists.
                    var connectionString1 = connectionString;
                    var serviceNameSpace1 = serviceNameSpace;
                    connectionString = connStr;
                    serviceNameSpace = "demohubone";
                    var serviceSasToken = GetSasToken("demohubone");
                    serviceNameSpace = serviceNameSpace1;
                    connectionString = connectionString1;

                    var request = new HttpRequestMessage(HttpMethod.Post, Wuri);
                    request.Content = new StringContent(toast);
                    request.Headers.Add("Authorization", serviceSasToken);
                    // The first two hubs get the toast unchanged as an octet-stream body, marked
                    // as a raw Windows notification.
                    request.Headers.Add("ServiceBusNotification-Format", "windows");
                    request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                    request.Headers.Add("X-WNS-Type", "wns/raw");

                    var response = await httpClient.SendAsync(request);
                    var result = await response.Content.ReadAsStringAsync();

                    if (!response.IsSuccessStatusCode)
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
                    var connectionString1 = connectionString;
                    var serviceNameSpace1 = serviceNameSpace;
                    connectionString = connStrf;
                    serviceNameSpace = "demohubthree";
                    var serviceSasToken = GetSasToken("demohubthree");
                    serviceNameSpace = serviceNameSpace1;
                    connectionString = connectionString1;

                    var request = new HttpRequestMessage(HttpMethod.Post, Furi);
                    request.Content = new StringContent(toast);
                    request.Headers.Add("Authorization", serviceSasToken);
                    request.Headers.Add("ServiceBusNotification-Format", "windows");
                    request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                    request.Headers.Add("X-WNS-Type", "wns/raw");

                    var response = await httpClient.SendAsync(request);
                    var result = await response.Content.ReadAsStringAsync();

                    if (!response.IsSuccessStatusCode)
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
                    var connectionString1 = connectionString;
                    var serviceNameSpace1 = serviceNameSpace;
                    connectionString = AconnStr;
                    serviceNameSpace = "demohubtwo";
                    var serviceSasToken = GetSasToken("demohubtwo");

                    serviceNameSpace = serviceNameSpace1;
                    connectionString = connectionString1;
                    // Quotes, backslashes and control characters in the toast are escaped before it
                    // is placed into the JSON string.
                    string message = "{\"data\":{\"message\":\"" + Helpers.StringParsing.JsonEscape(toast) + "\"}}";

                    // The other two hubs get the toast wrapped as the data.message field of a
                    // gcm-format JSON body; for example, the toast hi becomes
                    // {"data":{"message":"hi"}}.
                    var request = new HttpRequestMessage(HttpMethod.Post, Auri);
                    request.Content = new StringContent(message);
                    request.Headers.Add("Authorization", serviceSasToken);
                    request.Headers.Add("ServiceBusNotification-Format", "gcm");
                    request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                    var response = await httpClient.SendAsync(request);
                    var result = await response.Content.ReadAsStringAsync();

                    if (!response.IsSuccessStatusCode)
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
                    var connectionString1 = connectionString;
                    var serviceNameSpace1 = serviceNameSpace;
                    connectionString = AConnStrf;
                    serviceNameSpace = "demohubfour";
                    var serviceSasToken = GetSasToken("demohubfour");

                    serviceNameSpace = serviceNameSpace1;
                    connectionString = connectionString1;
                    string message = "{\"data\":{\"message\":\"" + Helpers.StringParsing.JsonEscape(toast) + "\"}}";

                    var request = new HttpRequestMessage(HttpMethod.Post, Aurif);
                    request.Content = new StringContent(message);
                    request.Headers.Add("Authorization", serviceSasToken);
                    request.Headers.Add("ServiceBusNotification-Format", "gcm");
                    request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                    var response = await httpClient.SendAsync(request);
                    var result = await response.Content.ReadAsStringAsync();

                    if (!response.IsSuccessStatusCode)
                    {
                        errFlag = true;
                    }
                }
            }
            catch
            {
                errFlag = true;
            }

            // errFlag is set by an exception or by a hub that answers with an error status.
            if (errFlag)
            {
                return false;
            }


            return true;
        }


    }
}
