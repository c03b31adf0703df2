using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace AlvaVel
{
	public class FBExternalPush
	{
	private HttpClient httpClient;

	public string SBLalitude = "0";
	public string SBLongitude = "0";


		Android.Gms.Location.FusedLocationProviderClient fusedLocationProviderClient;

		/// <summary>
		/// Reads the sharing and location settings, then reports the position to the web endpoint
		/// and to the "geo1" queue. Always returns true, and every network failure is swallowed.
		/// </summary>
		public async Task<bool> PushSettingGeoLocationUnchecked(string DeviceID)
		{

			BW0AzureServices _Azure = new BW0AzureServices();
			BW0utilitys _Utils = new BW0utilitys();
			String IGeoLicenseAktiv = await _Utils.Vretrieveset("GeoLicenseAktiv");
			String IGeoSearchMe = await _Utils.Vretrieveset("GeoSearchMe");
			String ISecretPush = await _Utils.Vretrieveset("SecretPush");

			bool AllowFineLocation = false;
			String IAllowFineLocation = await _Utils.Vretrieveset("AllowFineLocation");
			if (IAllowFineLocation != null)
			{
				if (IAllowFineLocation.Contains("1"))
				{
					AllowFineLocation = true;
				}
			}

			if (IGeoLicenseAktiv != null)
			{
				String GeoLicenseAktiv = IGeoLicenseAktiv.ToString();
			}

			// Defaults to "1" when the setting was never stored, so an unset choice is reported as
			// Allow=1.
			String GeoSearchMe = "1";
			if (IGeoSearchMe != null)
			{
				GeoSearchMe = IGeoSearchMe.ToString();
			}

			String IStoreLalitude = await _Utils.Vretrieveset("StoreLalitude");
			if (IStoreLalitude != null)
			{
				SBLalitude = IStoreLalitude.ToString();
			}

			String IStoreLongitude = await _Utils.Vretrieveset("StoreLongitude");
			if (IStoreLongitude != null)
			{
				SBLongitude = IStoreLongitude.ToString();

			}

			String Lalitude = "";
			String Longitude = "";

			// GPS Location Handling
			if (AllowFineLocation)
			{
				try
				{
					fusedLocationProviderClient = Android.Gms.Location.LocationServices.GetFusedLocationProviderClient(
											 Android.App.Application.Context);
					// The last known fix can be null, which is reported as "0","0". If this call
					// throws, both coordinates stay empty strings and are sent empty.
					var location = await fusedLocationProviderClient.GetLastLocationAsync();
					if (location == null)
					{
						Lalitude = "0";
						Longitude = "0";
					}
					else
					{
						// double.ToString uses the current culture, so the decimal separator may
						// be a comma.
						Lalitude = location.Latitude.ToString();
						Longitude = location.Longitude.ToString();
					}

				}
				catch
				{
					// location services not availible or accessible
				}
			}
			else
			{
				Lalitude = "0";
				Longitude = "0";
			}

			// Whatever this flag holds, it is reset to "0" right after this block.
			if (ISecretPush != null)
			{
				if (ISecretPush.ToString().Contains("1"))
				{

				}
			}

			// kill secret flag
			await _Utils.Vsaveset("SecretPush", "0");

			// Update data on the web server
			try
			{
				String GeoURL = "https://www.appsender.example/AppSender/default.aspx";

				// Stored before the request, so it records the attempt even when the post fails.
				await _Utils.Vsaveset("WebJobTick", DateTime.UtcNow.Ticks.ToString());

				// DeviceID and coordinates are appended unencoded, e.g.
				// ?DeviceID=abc&Lalitude=52.5&Longitude=13.4&Allow=1.
				GeoURL = GeoURL + "?DeviceID=" + DeviceID + "&Lalitude=" + Lalitude + "&Longitude=" + Longitude + "&Allow=" + GeoSearchMe;

				// Configure the client here rather than application wide
				HttpClient client = new HttpClient();
				client.Timeout = TimeSpan.FromMinutes(5);

				client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

				string authString = string.Format("{0}:{1}", "<BASIC_AUTH_USER>", "<BASIC_AUTH_PASSWORD>");
				var authenticationString = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(authString));

				client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", authenticationString);
				StringContent HData = new StringContent("WebPush", Encoding.UTF8);

				var response = await client.PostAsync(GeoURL, HData);
				// Throws HttpRequestException on a non-2xx status, which lands in the debug branch
				// below.
				var responseContent = response.EnsureSuccessStatusCode();

				// Not awaited, so this debug send runs on its own and its outcome is not observed.
				_Azure.CreateServiceBusMSG("WEBPUSH: Response Geodaten screiben" + responseContent.ToString(), "debug");

			}
			catch (HttpRequestException e)
			{
				_Azure.CreateServiceBusMSG("WEBPUSH: Fehler beim schreiben Geodaten", "debug");
			}
			catch
			{
			}

			try
			{
				// Colon-separated, e.g. "POSITION:abc:52.5:13.4:1". A colon inside DeviceID or a
				// coordinate would shift the fields.
				await _Azure.CreateServiceBusMSG("POSITION:" + DeviceID.ToString() + ":" + Lalitude.ToString() + ":" + Longitude.ToString() + ":" + GeoSearchMe.ToString(), "geo1");
			}
			catch
			{

			}


			return true;
		}

	}
}
