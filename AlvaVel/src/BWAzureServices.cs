/*
 * Sends text messages to Azure Service Bus queues or topics over REST, and pushes a text to four
 * Notification Hubs, all through HttpClient. Both public senders get their Authorization header
 * from GetSasToken. GetSasToken reads the shared connectionString and serviceNameSpace fields and
 * signs with GetSignature, so those fields must hold the target's values at the moment it runs.
 * CreateServiceBusMSG sets the fields from the queue name and leaves them set.
 * SendRawNotificationAsync swaps each hub's values in and puts the previous ones back right after
 * the token is made. BWConnectionStringUtility splits a connection string into endpoint, key name
 * and key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;


namespace AlvaVel
{
    class BWAzureServices
    {
        /// <summary>
        /// Replaced with a new client on every send in CreateServiceBusMSG;
        /// SendRawNotificationAsync uses its own local clients instead.
        /// </summary>
        private HttpClient httpClient;

        private readonly string _queueName = "geo1";
        private readonly string _connectionString = "Endpoint=sb://queuebus.example/;SharedAccessKeyName=ListinerSend;SharedAccessKey=YOUR_SHARED_ACCESS_KEY";
        /// <summary>
        /// Read by GetSasToken for the key name and key. CreateServiceBusMSG overwrites it
        /// according to the queue name, and the value stays in place for the next call.
        /// </summary>
        string connectionString = "Endpoint=sb://queuebus.example/;SharedAccessKeyName=ListinerSend;SharedAccessKey=YOUR_SHARED_ACCESS_KEY";
        string queueName = "geo1";
        string serviceNameSpace = "queuebus";
        string subscriptionName = "GeoDeviceMonitor";


        // Set later after parsing
        public string SharedAccessKeyName { get; set; }
        /// <summary>
        /// Like SharedAccessKeyName, overwritten by every GetSasToken call, so after
        /// SendRawNotificationAsync both hold the androidfreepushhub values.
        /// </summary>
        public string SharedAccessKey { get; set; }

        /// <summary>
        /// QueueName picks the settings and is also the entity path in the URI. Names containing
        /// "debug" send only when SRNummer and DebugSwitch are both stored and DebugSwitch contains
        /// "1"; the text is then prefixed with SRNummer. Other names use the topicbus namespace.
        /// Returns false when the post fails or the service rejects it, and true otherwise, also
        /// for a skipped send.
        /// </summary>
        public async Task<bool> CreateServiceBusMSG(String IncommingMSG, String QueueName)
        {

            // SRNummer and DebugSwitch are read again on every call, so a changed DebugSwitch
            // takes effect with the next message.
            AlvaVel.Helpers.utilitys _utils = new AlvaVel.Helpers.utilitys();
            bool SendSwitch = true;
            var SRNummer = await _utils.Vretrieveset("SRNummer");

            var _DebugSwitch = await _utils.Vretrieveset("DebugSwitch");
            // Contains is case-sensitive, so "Debug" skips this branch and is sent through
            // topicbus like any other name.
            if (QueueName.Contains("debug"))
            {

                if (SRNummer != null && _DebugSwitch != null)
                {
                    // Any stored value containing the character 1, such as "1" or "10", turns
                    // debug sending on.
                    if (_DebugSwitch.ToString().Contains("1"))
                    {
                        SendSwitch = true;
                        // Example: SRNummer "42" and text "ping" give "42: ping". The send step
                        // below then prepends the local time and a colon.
                        IncommingMSG = SRNummer.ToString() + ": " + IncommingMSG;
                        serviceNameSpace = "queuebus";
                        connectionString = "Endpoint=sb://queuebus.example/;SharedAccessKeyName=ListinerSend;SharedAccessKey=YOUR_SHARED_ACCESS_KEY";
             
                }
                    else
                    {
                        SendSwitch = false;
                    }
            }
                else
                {
                    // With SRNummer or DebugSwitch not stored, debug messages are never sent.
                    SendSwitch = false;
                }
            }

            else
            {
                // Every name without "debug" is sent with no settings check to the topicbus
                // namespace, under the path QueueName.
                connectionString = "Endpoint=sb://topicbus.example/;SharedAccessKeyName=SenderListner;SharedAccessKey=YOUR_SHARED_ACCESS_KEY;EntityPath=geo1";
                serviceNameSpace = "topicbus";
            }



            // This check runs after the debug branch, so a name containing "emergency" always ends
            // up with the emergency connection string. SendSwitch still comes from the debug
            // check, so a name holding both words sends only when debug sending is on.
            if (QueueName.Contains("emergency"))
            {
                connectionString = "Endpoint=sb://topicbus.example/;SharedAccessKeyName=SendListner;SharedAccessKey=YOUR_SHARED_ACCESS_KEY;EntityPath=emergency";
                serviceNameSpace = "topicbus";
            }



            if (SendSwitch == true)
            {
                try
                {
                    // Send HTTP request to Service Bus Queue

                    var message = $"{DateTime.Now}:" + IncommingMSG;
                    string uri = "https://" + serviceNameSpace + ".servicebus.windows.net/" + QueueName + "/messages?timeout=60";
                    string contentType = "application/atom+xml;type=entry;charset=utf-8";
                     httpClient = new HttpClient();
                     httpClient.Timeout =TimeSpan.FromMinutes(5);
                    // Sent as the BrokerProperties header; in the Service Bus REST protocol
                    // TimeToLive is given in seconds, here 30.
                    string BrokerProperties = "{ \"State\":\"Active\",\"TimeToLive\":30}";
                    // Must come after the connectionString and serviceNameSpace assignments above,
                    // because GetSasToken reads both fields. The signed URI is the namespace URL
                    // plus QueueName.
                    string token = GetSasToken(QueueName);

                    httpClient.DefaultRequestHeaders.Clear();


                    httpClient.DefaultRequestHeaders.Add("Authorization", token);
                    httpClient.DefaultRequestHeaders.Add("BrokerProperties", BrokerProperties);
                    httpClient.DefaultRequestHeaders.Add("Priority", "High");
                    httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Content-Type", contentType);

                    StringContent httpContent = new StringContent(message, Encoding.UTF8);


                    var response = await httpClient.PostAsync(uri, httpContent);

                    var result = await response.Content.ReadAsStringAsync();
                    // Any status outside 200 to 299 yields false.
                    if (!response.IsSuccessStatusCode)
                    {
                        return (false);
                    }

                }
                catch (HttpRequestException ex)
                {
                    return (false);
                }
                catch
                {
                    // Exceptions from GetSasToken also end here and return false: a part without
                    // '=', a repeated name, or a missing SharedAccessKey.
                    return (false);
                }
            }
            return true;
        }

        private string GetSasToken(string resourceName)
        {
            // Parse connection string into hash
            var dict = connectionString.Split(';').ToDictionary(i => i.Split(new char[] { '=' }, 2)[0], i => i.Split(new char[] { '=' }, 2)[1]);

            // Store the needed key and name
            SharedAccessKeyName = dict["SharedAccessKeyName"];
            SharedAccessKey = dict["SharedAccessKey"];

            // Full service namespace URL
            string uri = "https://" + serviceNameSpace + ".servicebus.windows.net/" + resourceName;
            // Compute expiration time
            int unixTime = (int)DateTime.UtcNow.AddMinutes(20).Subtract(new DateTime(1970, 1, 1)).TotalSeconds;

            // Generate token (sometimes called a "signature")
            string sig = GetSignature(uri, SharedAccessKey);

            // Return the header value
            return string.Format("SharedAccessSignature sr={0}&sig={1}&se={2}&skn={3}",
                                            WebUtility.UrlEncode(uri), WebUtility.UrlEncode(sig), unixTime, SharedAccessKeyName);
        }

        /// <summary>
        /// Signs the URL-encoded URI, a newline and an expiry in Unix seconds 20 minutes ahead. It
        /// uses HMAC-SHA256 keyed with the UTF-8 bytes of the key text as given, not
        /// Base64-decoded, and returns the hash in Base64. The service recomputes this from the
        /// header's sr and se, so the expiry signed here has to equal the se that GetSasToken
        /// sends.
        /// </summary>
        private static string GetSignature(string url, string key)
        {
            // Compute signature using computed expition (unixtime) 20 minutes into future
            int expire = (int)DateTime.UtcNow.AddMinutes(20).Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
            string stringToSign = WebUtility.UrlEncode(url) + "\n" + expire;

            var encoding = new UTF8Encoding();
            byte[] secretKeyBytes = encoding.GetBytes(key);
            byte[] signatureBytes = encoding.GetBytes(stringToSign);

            using (var hmacsha256 = new HMACSHA256(secretKeyBytes))
            {
                return Convert.ToBase64String(hmacsha256.ComputeHash(signatureBytes));
            }
        }

        /// <summary>
        /// Sends the toast to four hubs in turn, each in its own try, so one failure does not stop
        /// the rest. Returns false if any attempt threw or a hub answered with an error status.
        /// </summary>
        public async Task<bool> SendRawNotificationAsync(string toast)
        {
            //This is the basic Hub for Notifications

              string HubConnectionStringFull = "Endpoint=sb://iospushhub.example/;SharedAccessKeyName=ListUndSend2018;SharedAccessKey=YOUR_SHARED_ACCESS_KEY";
              string AconnStr = "Endpoint=sb://androidpushhub.example/;SharedAccessKeyName=Listen2018;SharedAccessKey=YOUR_SHARED_ACCESS_KEY";


     

              string connStrf = "Endpoint=sb://freepushhub.example/;SharedAccessKeyName=ListenundSend;SharedAccessKey=YOUR_SHARED_ACCESS_KEY";
              string AConnStrf = "Endpoint=sb://androidfreepushhub.example/;SharedAccessKeyName=ListSend2018;SharedAccessKey=YOUR_SHARED_ACCESS_KEY";




            BWConnectionStringUtility cs = new BWConnectionStringUtility(HubConnectionStringFull);
            BWConnectionStringUtility csA = new BWConnectionStringUtility(AconnStr);
            BWConnectionStringUtility csf = new BWConnectionStringUtility(connStrf);
            BWConnectionStringUtility csAF = new BWConnectionStringUtility(AConnStrf);
            bool errFlag = false;


            string uri = "https://iospushhub.example/iospushhub/messages/?api-version=2015-04";
            string Auri = "https://androidpushhub.example/androidpushhub/messages/?api-version=2015-04";

            string Furi = "https://freepushhub.example/freepushhub/messages/?api-version=2015-04";
            string Aurif = "https://androidfreepushhub.example/androidfreepushhub/messages/?api-version=2015-04";





            // The four sends run one after another: iospushhub, freepushhub, androidpushhub,
            // androidfreepushhub. Each awaits its response before the next starts.
            try
            {

                using (var httpClient = new HttpClient())
                {

                    // GetSasToken reads the shared fields, so the hub's connection string and
                    // namespace are swapped in only for the token call. The previous values are
                    // then restored, leaving CreateServiceBusMSG's settings untouched.
                    string connectionString_orig = connectionString;
                    string serviceNameSpace_orig = serviceNameSpace;
                    connectionString = HubConnectionStringFull;
                    serviceNameSpace = "iospushhub";
                    string token = GetSasToken("iospushhub");
                    connectionString = connectionString_orig;
                    serviceNameSpace = serviceNameSpace_orig;
                    var request = new HttpRequestMessage(HttpMethod.Post, uri);
                    request.Content = new StringContent(toast);
                    request.Headers.Add("Authorization", token);
                    // The windows format with X-WNS-Type wns/raw asks the hub for a raw push
                    // carrying the toast text as is, which requires the application/octet-stream
                    // content type set below.
                    request.Headers.Add("ServiceBusNotification-Format", "windows");
                    request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                    request.Headers.Add("X-WNS-Type", "wns/raw");

                    

                    var response = await httpClient.SendAsync(request);
                    var result = await response.Content.ReadAsStringAsync();
                    // A failure only sets errFlag; the remaining hubs are still tried.
                    if (response == null || !response.IsSuccessStatusCode)
                    {
                        errFlag = true;
                    }
                }
            }
            catch (Exception e)
            {
                errFlag = true;
            }

            try
            {

                using (var httpClient = new HttpClient())
                {

                    string connectionString_orig = connectionString;
                    string serviceNameSpace_orig = serviceNameSpace;
                    connectionString = connStrf;
                    serviceNameSpace = "freepushhub";
                    string token = GetSasToken("freepushhub");
                    connectionString = connectionString_orig;
                    serviceNameSpace = serviceNameSpace_orig;
                    var request = new HttpRequestMessage(HttpMethod.Post, Furi);
                    request.Content = new StringContent(toast);
                    request.Headers.Add("Authorization", token);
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
            catch (Exception e)
            {
                errFlag = true;
            }


            try
            {

                using (var httpClient = new HttpClient())
                {

                    string connectionString_orig = connectionString;
                    string serviceNameSpace_orig = serviceNameSpace;
                    connectionString = AconnStr;
                    serviceNameSpace = "androidpushhub";
                    string token = GetSasToken("androidpushhub");
                    connectionString = connectionString_orig;
                    serviceNameSpace = serviceNameSpace_orig;


                    // The toast is JSON-escaped before it is inserted into the payload.
                    string payload = "{\"data\":{\"message\":\"" + Helpers.StringParsing.JsonEscape(toast) + "\"}}";
                    var request = new HttpRequestMessage(HttpMethod.Post, Auri);
                    request.Content = new StringContent(payload);
                    request.Headers.Add("Authorization", token);
                    // The gcm format passes this JSON body to FCM, so the device receives the text
                    // under data.message.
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
            catch (Exception e)
            {
                errFlag = true;
            }


            try
            {

                using (var httpClient = new HttpClient())
                {

                    string connectionString_orig = connectionString;
                    string serviceNameSpace_orig = serviceNameSpace;
                    connectionString = AConnStrf;
                    serviceNameSpace = "androidfreepushhub";
                    string token = GetSasToken("androidfreepushhub");
                    connectionString = connectionString_orig;
                    serviceNameSpace = serviceNameSpace_orig;


                    string payload = "{\"data\":{\"message\":\"" + Helpers.StringParsing.JsonEscape(toast) + "\"}}";
                    var request = new HttpRequestMessage(HttpMethod.Post, Aurif);
                    request.Content = new StringContent(payload);
                    request.Headers.Add("Authorization", token);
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
            catch (Exception e)
            {
                errFlag = true;
            }


            // A failure at any one of the four hubs is enough for false, and the result does not
            // say which hub failed.
            if (errFlag == true)
            {
                return false;
            }
            else
            {
                return true;
            }

        }
    }

   /// <summary>
   /// Splits a connection string on ';' and keeps the endpoint, key name and key. Unrecognised
   /// parts are ignored, and a property whose part is absent stays null.
   /// </summary>
   public class BWConnectionStringUtility
    {
        public string Endpoint {
            get;
            private set;
        }

        public string SasKeyName {
            get;
            private set;
        }

        public string SasKeyValue {
            get;
            private set;
        }

        public BWConnectionStringUtility(string connectionString) {
            var parts = connectionString.Split(';');
            for (int i = 0; i < parts.Length; i++) {
                if (parts[i].StartsWith("Endpoint")) {
                    Endpoint = "https" + parts[i].Substring("Endpoint".Length+3);
                }

                if (parts[i].StartsWith("SharedAccessKeyName")) {
                    SasKeyName = parts[i].Substring("SharedAccessKeyName".Length+1);
                }

                // "SharedAccessKeyName" also starts with "SharedAccessKey", so the name part sets
                // SasKeyValue too, for example to "ame=Listen2018". A later key part overwrites
                // it, so SasKeyValue is right only when the key comes after the name.
                if (parts[i].StartsWith("SharedAccessKey")) {
                    SasKeyValue = parts[i].Substring("SharedAccessKey".Length+1);
                }
            }
        }
    }
}
