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
	internal class BW0AzureServices
	{
		private readonly string _queueName = "geo1";
		private readonly string _connectionString = "Endpoint=sb://logbus.servicebus.windows.net/;SharedAccessKeyName=ListinerSend;SharedAccessKey=<SHARED_ACCESS_KEY>";

		private string connectionString = "Endpoint=sb://logbus.servicebus.windows.net/;SharedAccessKeyName=ListinerSend;SharedAccessKey=<SHARED_ACCESS_KEY>";
		private string queueName = "geo1";
		private string serviceNameSpace = "logbus";
		private string subscriptionName = "GeoDeviceMonitor";


		private HttpClient httpClient;
		public string SharedAccessKeyName { get; set; }
		public string SharedAccessKey { get; set; }

		/// <summary>
		/// Posts one toast to four notification hubs in turn: two as WNS raw and two as FCM data.
		/// Each hub has its own try, so one failure does not stop the rest. Returns false if a send
		/// threw or a hub answered with an error status.
		/// </summary>
		public async Task<bool> SendRawNotificationAsync(String toast)
		{

			string AccessSBconnectionString = "Endpoint=sb://newspremium.servicebus.windows.net/;SharedAccessKeyName=ListUndSend2018;SharedAccessKey=<SHARED_ACCESS_KEY>";
			string AccessSBconnectionStringA = "Endpoint=sb://newsandroid.servicebus.windows.net/;SharedAccessKeyName=Listen2018;SharedAccessKey=<SHARED_ACCESS_KEY>";

			string AccessSBconnectionStringf = "Endpoint=sb://newsfree.servicebus.windows.net/;SharedAccessKeyName=ListenundSend;SharedAccessKey=<SHARED_ACCESS_KEY>";
			string AccessSBconnectionStringAf = "Endpoint=sb://newsandroidfree.servicebus.windows.net/;SharedAccessKeyName=ListSend2018;SharedAccessKey=<SHARED_ACCESS_KEY>";


			var azureServicebusConnect = new BW0ConnectionStringUtility(AccessSBconnectionString);
			var azureServicebusConnectA = new BW0ConnectionStringUtility(AccessSBconnectionStringA);

			var azureServicebusConnectf = new BW0ConnectionStringUtility(AccessSBconnectionStringf);
			var azureServicebusConnectAf = new BW0ConnectionStringUtility(AccessSBconnectionStringAf);




			bool errFlag = false;
			String PremiumURI = "https://newspremium.servicebus.windows.net/newspremium/messages/?api-version=2015-04";

			String AndroidURI = "https://newsandroid.servicebus.windows.net/newsandroid/messages/?api-version=2015-04";

			String FreeURI = "https://newsfree.servicebus.windows.net/newsfree/messages/?api-version=2015-04";
			String AndroidFreeURI = "https://newsandroidfree.servicebus.windows.net/newsandroidfree/messages/?api-version=2015-04";

			try
			{
				using (var httpClient = new HttpClient())
				{
					// GetSasToken reads connectionString and serviceNameSpace from the fields.
					// They are switched to this hub's values for the call and restored right
					// after, so later calls on this instance see the defaults again.
					var tmpconnection = connectionString;
					var tmpserviceNameSpace = serviceNameSpace;
					connectionString = AccessSBconnectionString;
					serviceNameSpace = "newspremium";
					var userSasToken = GetSasToken("newspremium");
					connectionString = tmpconnection;
					serviceNameSpace = tmpserviceNameSpace;

					var message = new HttpRequestMessage(HttpMethod.Post, PremiumURI);
					// Raw WNS notifications are sent as opaque bytes, hence the octet-stream
					// content type below.
					message.Content = new StringContent(toast);
					message.Headers.Add("Authorization", userSasToken);
					message.Headers.Add("ServiceBusNotification-Format", "windows");
					message.Content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
					// This header is the WNS-specific property that controls the notification type
					message.Headers.Add("X-WNS-Type", "wns/raw");
					var response = await httpClient.SendAsync(message);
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
				using (var httpClient = new HttpClient())
				{
					var tmpconnection = connectionString;
					var tmpserviceNameSpace = serviceNameSpace;
					connectionString = AccessSBconnectionStringf;
					serviceNameSpace = "newsfree";
					var userSasToken = GetSasToken("newsfree");
					connectionString = tmpconnection;
					serviceNameSpace = tmpserviceNameSpace;

					var message = new HttpRequestMessage(HttpMethod.Post, FreeURI);

					message.Content = new StringContent(toast);
					message.Headers.Add("Authorization", userSasToken);
					message.Headers.Add("ServiceBusNotification-Format", "windows");
					message.Content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
					// This header is the WNS-specific property that controls the notification type
					message.Headers.Add("X-WNS-Type", "wns/raw");
					var response = await httpClient.SendAsync(message);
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


			// Android SENDER

			try
			{
				using (var httpClient = new HttpClient())
				{
					var tmpconnection = connectionString;
					var tmpserviceNameSpace = serviceNameSpace;
					connectionString = AccessSBconnectionStringA;
					serviceNameSpace = "newsandroid";
					var userSasToken = GetSasToken("newsandroid");
					connectionString = tmpconnection;
					serviceNameSpace = tmpserviceNameSpace;

					// FCM
					//to identify the message from the toast
					var l_sJsonMsg = "{\"data\":{\"message\":\"" + Helpers.StringParsing.JsonEscape(toast) + "\"}}";

					// FCM
					var message = new HttpRequestMessage(HttpMethod.Post, AndroidURI);
					// The toast is JSON-escaped before insertion, so double quotes, backslashes
					// or line breaks keep the payload valid. Example: toast Hi
					// gives {"data":{"message":"Hi"}}.
					message.Content = new StringContent(l_sJsonMsg);
					message.Headers.Add("Authorization", userSasToken);
					// "gcm" makes the hub deliver this body through FCM rather than WNS.
					message.Headers.Add("ServiceBusNotification-Format", "gcm");
					message.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");



					var response = await httpClient.SendAsync(message);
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

			// Free 2 Android SENDER

			try
			{
				using (var httpClient = new HttpClient())
				{
					var tmpconnection = connectionString;
					var tmpserviceNameSpace = serviceNameSpace;
					connectionString = AccessSBconnectionStringAf;
					serviceNameSpace = "newsandroidfree";
					var userSasToken = GetSasToken("newsandroidfree");
					connectionString = tmpconnection;
					serviceNameSpace = tmpserviceNameSpace;

					// FCM
					//to identify the message from the toast
					var l_sJsonMsg = "{\"data\":{\"message\":\"" + Helpers.StringParsing.JsonEscape(toast) + "\"}}";

					// FCM
					var message = new HttpRequestMessage(HttpMethod.Post, AndroidFreeURI);
					message.Content = new StringContent(l_sJsonMsg);
					message.Headers.Add("Authorization", userSasToken);
					message.Headers.Add("ServiceBusNotification-Format", "gcm");
					message.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");



					var response = await httpClient.SendAsync(message);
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



			if (errFlag == true)
			{
				return false;
			}
			return true;

		}


		/// <summary>
		/// Same steps as SendRawNotificationAsync, but only for the premium Windows hub and the
		/// Android hub.
		/// </summary>
		public async Task<bool> SendRawNotificationPremiumAsync(String toast)
		{
			string AccessSBconnectionString = "Endpoint=sb://newspremium.servicebus.windows.net/;SharedAccessKeyName=ListUndSend2018;SharedAccessKey=<SHARED_ACCESS_KEY>";
			string AccessSBconnectionStringA = "Endpoint=sb://newsandroid.servicebus.windows.net/;SharedAccessKeyName=Listen2018;SharedAccessKey=<SHARED_ACCESS_KEY>";

			var azureServicebusConnect = new BW0ConnectionStringUtility(AccessSBconnectionString);
			var azureServicebusConnectA = new BW0ConnectionStringUtility(AccessSBconnectionStringA);

			bool errFlag = false;
			String PremiumURI = "https://newspremium.servicebus.windows.net/newspremium/messages/?api-version=2015-04";

			String AndroidURI = "https://newsandroid.servicebus.windows.net/newsandroid/messages/?api-version=2015-04";


			try
			{
				using (var httpClient = new HttpClient())
				{
					// Same field swap as above, so the token is signed for newspremium while the
					// instance defaults are kept.
					var tmpconnection = connectionString;
					var tmpserviceNameSpace = serviceNameSpace;
					connectionString = AccessSBconnectionString;
					serviceNameSpace = "newspremium";
					var userSasToken = GetSasToken("newspremium");
					connectionString = tmpconnection;
					serviceNameSpace = tmpserviceNameSpace;

					var message = new HttpRequestMessage(HttpMethod.Post, PremiumURI);

					message.Content = new StringContent(toast);
					message.Headers.Add("Authorization", userSasToken);
					message.Headers.Add("ServiceBusNotification-Format", "windows");
					message.Content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
					// This header is the WNS-specific property that controls the notification type
					message.Headers.Add("X-WNS-Type", "wns/raw");
					var response = await httpClient.SendAsync(message);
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


			// Android Sender-----------------

			try
			{
				using (var httpClient = new HttpClient())
				{
					var tmpconnection = connectionString;
					var tmpserviceNameSpace = serviceNameSpace;
					connectionString = AccessSBconnectionStringA;
					serviceNameSpace = "newsandroid";
					var userSasToken = GetSasToken("newsandroid");
					connectionString = tmpconnection;
					serviceNameSpace = tmpserviceNameSpace;

					// FCM
					//to identify the message from the toast
					var l_sJsonMsg = "{\"data\":{\"message\":\"" + Helpers.StringParsing.JsonEscape(toast) + "\"}}";

					// FCM
					var message = new HttpRequestMessage(HttpMethod.Post, AndroidURI);
					// The toast is escaped the same way as in SendRawNotificationAsync.
					message.Content = new StringContent(l_sJsonMsg);
					message.Headers.Add("Authorization", userSasToken);
					message.Headers.Add("ServiceBusNotification-Format", "gcm");
					message.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");



					var response = await httpClient.SendAsync(message);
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



			if (errFlag == true)
			{
				return false;
			}
			return true;

		}



		/// <summary>
		/// Posts one message to a Service Bus queue over REST. Returns false when the post fails or
		/// the service rejects it, and true otherwise, including for a suppressed debug message.
		/// </summary>
		public async Task<bool> CreateServiceBusMSG(String IncommingMSG, String QueueName)
		{
			BW0utilitys _utils = new BW0utilitys();

			bool SendSwitch = true;

			String SRNummer = await _utils.Vretrieveset("SRNummer");
			String IDebugSwitch = await _utils.Vretrieveset("DebugSwitch");

			// A queue name containing "debug" is sent only when SRNummer is stored and DebugSwitch
			// contains "1".
			if (QueueName.Contains("debug"))
			{
				if (SRNummer != null && IDebugSwitch != null)
				{
					var DebugSwitch = IDebugSwitch.ToString();

					if (DebugSwitch.Contains("1"))
					{
						SendSwitch = true;

						IncommingMSG = SRNummer.ToString() + ": " + IncommingMSG;

						// LoggerNamespace
						serviceNameSpace = "logbus";
						connectionString = "Endpoint=sb://logbus.servicebus.windows.net/;SharedAccessKeyName=ListinerSend;SharedAccessKey=<SHARED_ACCESS_KEY>";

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
				// Dispatcher into geo
				connectionString = "Endpoint=sb://geotopic.servicebus.windows.net/;SharedAccessKeyName=SenderListner;SharedAccessKey=<SHARED_ACCESS_KEY>;EntityPath=geo1";
				serviceNameSpace = "geotopic";
			}

			// Checked after the geo branch, so an "emergency" queue overrides the geo connection
			// string.
			if (QueueName.Contains("emergency"))
			{
				// Dispatcher into emergency
				connectionString = "Endpoint=sb://geotopic.servicebus.windows.net/;SharedAccessKeyName=SendListner;SharedAccessKey=<SHARED_ACCESS_KEY>;EntityPath=emergency";
				serviceNameSpace = "geotopic";
			}


			if (SendSwitch)
			{
				try
				{
					// Stellt einen messaege in information service busService
					string messageText = string.Format("{0}:", DateTime.Now) + IncommingMSG;

					var geoTargetUrl = "https://" + serviceNameSpace + ".servicebus.windows.net/" + QueueName + "/messages?timeout=60";

					var ContentType = "application/atom+xml;type=entry;charset=utf-8";
					httpClient = new HttpClient();
					httpClient.Timeout = TimeSpan.FromMinutes(5);

					// Service Bus reads BrokerProperties as JSON. TimeToLive is in seconds, so a
					// message that nobody receives expires after 30 seconds.
					var GernegicList = "{ \"State\":\"Active\",\"TimeToLive\":30}";


					// Relies on the connection string and namespace chosen above, so it must stay
					// after those branches.
					var sasToken = GetSasToken(QueueName);

					// Publish to Azure Service Bus namespace
					httpClient.DefaultRequestHeaders.Clear();
					httpClient.DefaultRequestHeaders.Add("Authorization", sasToken);
					httpClient.DefaultRequestHeaders.Add("BrokerProperties", GernegicList);
					httpClient.DefaultRequestHeaders.Add("Priority", "High");
					httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Content-Type", ContentType);

					// The body is DateTime.Now in the current culture's format, then a colon, then
					// the message.
					var multiContent = new StringContent(messageText, System.Text.Encoding.UTF8);

					// POST
					var result = await httpClient.PostAsync(geoTargetUrl, multiContent);
					var Rresult = await result.Content.ReadAsStringAsync();
					if (!result.IsSuccessStatusCode)
					{
						return false;
					}

				}
				catch (HttpRequestException e)
				{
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
		/// Creates a Service Bus Shared Access Signature token that can be used to authenticate access to Service Bus resources
		/// </summary>
		/// <param name="resourceName">Name of the Service Bus entity, appended to the namespace URI used in the HTTP POST</param>
		private string GetSasToken(string resourceName)
		{
			// Each part is split at its first '=' only, so base64 padding inside the key survives.
			// Every part must contain '=' and the names must be unique, or this throws.
			var rawConnectionString = connectionString.Split(';').ToDictionary(i => i.Split(new[] { '=' }, 2)[0], i => i.Split(new[] { '=' }, 2)[1]);

			// Also written to the public properties, which therefore hold the values of the last
			// token built.
			SharedAccessKeyName = rawConnectionString["SharedAccessKeyName"];
			SharedAccessKey = rawConnectionString["SharedAccessKey"];

			var sharedAccessKeyName = SharedAccessKeyName;
			var sharedAccessKey = SharedAccessKey;

			var encodedResourceName = "https://" + serviceNameSpace + ".servicebus.windows.net/" + resourceName;

			// Expiry is in Unix seconds, 20 minutes ahead. At 1,000,000 seconds now, se is
			// 1,001,200.
			var expirationSeconds = (int)DateTime.UtcNow.AddMinutes(20).Subtract(new DateTime(1970, 1, 1)).TotalSeconds;

			// Service Bus recomputes the HMAC over the encoded sr, a newline and se. GetSignature
			// has to build that same string.
			var encodedSignedSignature = GetSignature(encodedResourceName, sharedAccessKey);

			var sasToken = String.Format("SharedAccessSignature sr={0}&sig={1}&se={2}&skn={3}", WebUtility.UrlEncode(encodedResourceName), WebUtility.UrlEncode(encodedSignedSignature), expirationSeconds, sharedAccessKeyName);
			return sasToken;
		}

		/// <summary>
		/// Returns a HMAC signed Signature.
		/// Takes the encoded(resource name) Uri and encodes it with an SharedAccessKey and Salt
		/// </summary>
		/// <param name="url">Encoded Uri to be signed</param>
		/// <param name="key">Shared Access Key</param>
		private static string GetSignature(string url, string key)
		{
			//Timestamp in seconds used for expiry of tokens, this is what we add to url to make a salt
			var expirationSeconds = (int)DateTime.UtcNow.AddMinutes(20).Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
			// Uses the same URL encoding and expiry formula as GetSasToken. The token is rejected
			// if this string differs from its sr and se.
			var stringToSign = WebUtility.UrlEncode(url) + "\n" + expirationSeconds;

			var encoding = new UTF8Encoding();

			//Our salted key bytes
			var keyBytes = encoding.GetBytes(key);

			//Our url and expiry seconds as bytes
			var valueBytes = encoding.GetBytes(stringToSign);

			//Encode our value in our salted key to get our symmetric signature
			using (var hmac = new HMACSHA256(keyBytes))
			{
				//Base64 encode the signature
				return Convert.ToBase64String(hmac.ComputeHash(valueBytes));
			}
		}
	}
}
