using Android.Content;
using Android.Locations;
using Android.OS;
using AlvaVel.Common;
using Plugin.DeviceInfo;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;


namespace AlvaVel.Helpers
{
    public class GeoUtils
    {

       /// <summary>
       /// These stay "0" when no position has been stored. PushSettingGeoLocationUnchecked
       /// overwrites them from settings.
       /// </summary>
       public string SBLalitude = "0";
       public string SBLongitude = "0";

        private HttpClient httpClient;

        /// <summary>
        /// Reports the stored position and the Allow flag for DeviceID. It always returns true, and
        /// failures go only to the debug queue.
        /// </summary>
        public async Task<bool> PushSettingGeoLocationUnchecked(string DeviceID)
        {

            var _Azure = new BW0AzureServices();
            var _Utils = new utilitys();
            var _Help = new CharConverters();

            var GeoLicenseAktiv = await _Utils.Vretrieveset("GeoLicenseAktiv");
            // Defaults to "1" when nothing is stored. The Cancel button in UserNotice stores "0".
            string GeoSearchMe = "1";
            var GeoSearchMeG = await _Utils.Vretrieveset("GeoSearchMe");
            if (GeoLicenseAktiv != null)
            {
                var GLicenseAktiv = (GeoLicenseAktiv).ToString();
            }
            if (GeoSearchMeG != null)
            {
                GeoSearchMe = (GeoSearchMeG).ToString();
            }

            var StoreLalitude = await _Utils.Vretrieveset("StoreLalitude");
            if (StoreLalitude != null)
            {
                SBLalitude = (StoreLalitude).ToString();
            }

            var StoreLongitude = await _Utils.Vretrieveset("StoreLongitude");
            if (StoreLongitude != null)
            {
                SBLongitude = (StoreLongitude).ToString();
            }

            var CTMODE = await _Utils.Vretrieveset("CTMODE");
            bool CTM = false;
            if (CTMODE != null)
            {
                if (CTMODE.Contains("1"))
                {
                    CTM = true;
                }
            }

            await _Utils.Vsaveset("SecretPush", "0");

            var Lalitude = SBLalitude;
            var Longitude = SBLongitude;


            try
            {


                string GeoURL = "https://www.app-backend.example/AppSender/default.aspx";

                // Stored before the request, so it records the attempt even if the post fails.
                await _Utils.Vsaveset("WebJobTick", DateTime.UtcNow.Ticks.ToString());

                // The values travel in the query string, and the body below is fixed text.
                GeoURL = GeoURL + "?DeviceID=" + DeviceID + "&Lalitude=" + Lalitude + "&Longitude=" + Longitude + "&Allow=" + GeoSearchMe;

                // With CTMODE "1", the position is queued to "geo1" here and again after the
                // request. The second send happens even when the request failed.
                if (CTM == true)
                    await _Azure.CreateServiceBusMSG("POSITION:" + DeviceID + ":" + (Lalitude).ToString() + ":" + (Longitude).ToString() + ":" + (GeoSearchMe).ToString(), "geo1");


                HttpClient client = new HttpClient()
                {
                    Timeout = TimeSpan.FromMinutes(5)
                };

                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                string credentials = String.Format("{0}:{1}", "YOUR_API_USER", "YOUR_API_PASSWORD");
                byte[] bytes = Encoding.UTF8.GetBytes(credentials);
                string credentials64 = Convert.ToBase64String(bytes);
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", credentials64);
                var contents = new StringContent("WebPush", Encoding.UTF8);
                var response = await client.PostAsync(GeoURL, contents);

                // EnsureSuccessStatusCode throws HttpRequestException on a non-2xx status, so this
                // message is sent only on success.
                _Azure.CreateServiceBusMSG("PushGeo: Response Geodaten screiben" + response.EnsureSuccessStatusCode().ToString(), "debug");

            }
            catch (HttpRequestException)
            {
                _Azure.CreateServiceBusMSG("PushGeo: Fehler beim schreiben Geodaten", "debug");
            }
            catch
            {

            }

            try
            {
                if (CTM == true)
                    await _Azure.CreateServiceBusMSG("POSITION:" + (DeviceID).ToString() + ":" + (Lalitude).ToString() + ":" + (Longitude).ToString() + ":" + (GeoSearchMe).ToString(), "geo1");
            }
            catch{
            }

            return true;
        }

        /// <summary>
        /// Looks up ClientID's last position and stores it in VariablenPublic. It returns false on
        /// any request error, and the earlier values there are then left unchanged.
        /// </summary>
        public async Task<bool> SearchingGeoClient(string ClientID)
        {
            
            string geoAccess = "0";

            // Any ADMLicense value other than "1" uses the normal key.
            if (VariablenPublic.ADMLicense != "1")
            {
                geoAccess = "YOUR_GEO_ACCESS_KEY";
            }
            else
            {
                geoAccess = "YOUR_ADMIN_GEO_ACCESS_KEY"; 

            }

            var GeoURL = "https://www.app-backend.example/AppSender/requester.aspx?DeviceID=" + ClientID + "&Hash="+ geoAccess;

            var client = new HttpClient();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            string credentials = String.Format("{0}:{1}", "YOUR_API_USER", "YOUR_API_PASSWORD");
            byte[] bytes = Encoding.UTF8.GetBytes(credentials);
            string credentials64 = Convert.ToBase64String(bytes);
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", credentials64);

            string jsonContent = "";
            try
            {
               
                    HttpResponseMessage response = await client.GetAsync(GeoURL);
                    response.EnsureSuccessStatusCode();
                    jsonContent = await response.Content.ReadAsStringAsync();
            }
            catch (Exception ex)
            {
                jsonContent = "Error: " + ex.HResult.ToString("X") + " Message: " + ex.Message;
                return false;
            }

            var _Strparser = new StringParsing();

            // Parsing

            var ParsingText = (jsonContent).ToString();
            VariablenPublic.GeoSearchLalitude = _Strparser.Parsing(ParsingText, "Lalitude");
            VariablenPublic.GeoSearchLalitude = VariablenPublic.GeoSearchLalitude.Replace(">", "");
            VariablenPublic.GeoSearchLongitude = _Strparser.Parsing(ParsingText, "Longitude");
            VariablenPublic.GeoSearchDate = _Strparser.Parsing(ParsingText, "Date");

            // A coordinate shorter than 5 characters, such as "48.1", counts as missing and blanks
            // the date, so the check below fails.
            if (VariablenPublic.GeoSearchLalitude.Length < 5)
            {
                VariablenPublic.GeoSearchDate = "";
            }

            if (VariablenPublic.GeoSearchLongitude.Length < 5)
            {
                VariablenPublic.GeoSearchDate = "";
            }

            // A short date, or one containing "KEIN", means no usable position. The parsed values
            // still stay in VariablenPublic.
            if ((VariablenPublic.GeoSearchDate.Length < 5) || (VariablenPublic.GeoSearchDate).ToString().Contains("KEIN"))
            {
                return false;
            }

            return true;
        }




    }
}
