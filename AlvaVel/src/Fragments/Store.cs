using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AlvaVel.Common;
using AlvaVel.Helpers;
using Plugin.InAppBilling;

namespace AlvaVel.Fragments
{
    /// <summary>
    /// The store page of nav_Store. It lists the products whose IDs IAPService puts into the
    /// StoreID_* fields, buys one through Plugin.InAppBilling with Verify checking the signed
    /// purchase, and switches a licence on only for a purchase that the store reports as
    /// purchased. Purchases the store already holds for this account are restored the same way.
    /// </summary>
    public class Store : AndroidX.Fragment.App.Fragment
    {
        private static bool v_UserCall;
        public static bool UserCall { get => v_UserCall; set => v_UserCall = value; }

        private ListView StoreList;
        private TextView StoreStatus;
        private ProgressBar StoreProgress;
        private ArrayAdapter<string> adapter;
        private List<string> itemlist = new List<string>();
        private List<string> productlist = new List<string>();
        private Dictionary<string, string> pricelist = new Dictionary<string, string>();
        private string SelectedProduct = "";
        private bool StoreOnline = false;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            return inflater.Inflate(Resource.Layout.store, null);
        }

        public override async void OnActivityCreated(Bundle savedInstancesState)
        {
            base.OnActivityCreated(savedInstancesState);
            if (!UserCall) { return; }
            UserCall = false;

            StoreList = View.FindViewById<ListView>(Resource.Id.StoreList);
            StoreStatus = View.FindViewById<TextView>(Resource.Id.StoreStatus);
            StoreProgress = View.FindViewById<ProgressBar>(Resource.Id.StoreProgress);

            StoreStatus.Text = "Die Produkte werden geladen. Bitte warten.";
            StoreProgress.Visibility = ViewStates.Visible;

            // Sets the StoreID_* fields and tries the connection.
            var _IAP = new IAPService();
            await _IAP.GetIAPState();

            productlist = new List<string>
            {
                VariablenPublic.StoreID_Advertising,
                VariablenPublic.StoreID_OfflineBook,
                VariablenPublic.StoreID_GeoFence,
                VariablenPublic.StoreID_SMSAllert,
                VariablenPublic.StoreID_TwilioSMS,
                VariablenPublic.StoreID_Administration,
                VariablenPublic.StoreID_Debug
            };

            StoreOnline = await _IAP.CheckStoreLicense();
            if (StoreOnline)
            {
                await ReadStore();
            }

            await ShowProducts();
            StoreList.ItemClick += StoreList_ItemClick;

            StoreProgress.Visibility = ViewStates.Invisible;
            if (StoreOnline)
            {
                StoreStatus.Text = "Bitte wählen Sie ein Produkt aus.";
            }
            else
            {
                StoreStatus.Text = "Der Store ist zurzeit nicht erreichbar. Bitte versuchen Sie es später noch einmal.";
            }
        }

        /// <summary>
        /// Prices of the products and the purchases the store already holds (checked by Verify).
        /// </summary>
        private async Task ReadStore()
        {
            var billing = CrossInAppBilling.Current;
            try
            {
                if (!await billing.ConnectAsync(true))
                {
                    StoreOnline = false;
                    return;
                }

                var products = await billing.GetProductInfoAsync(ItemType.InAppPurchase, productlist.ToArray());
                if (products != null)
                {
                    foreach (var product in products)
                    {
                        if (product != null && product.ProductId != null)
                        {
                            pricelist[product.ProductId] = product.LocalizedPrice;
                        }
                    }
                }

                var purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase, new Verify());
                if (purchases != null)
                {
                    foreach (var purchase in purchases)
                    {
                        if (purchase != null && purchase.State == PurchaseState.Purchased && productlist.Contains(purchase.ProductId))
                        {
                            await SetLicense(purchase.ProductId);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Android.Util.Log.Info("Store", ex.Message);
            }
            finally
            {
                try { await billing.DisconnectAsync(); } catch { }
            }
        }

        private async Task ShowProducts()
        {
            itemlist.Clear();
            foreach (var product in productlist)
            {
                string line = ProductName(product);
                if (pricelist.ContainsKey(product) && pricelist[product] != null)
                {
                    line = line + " - " + pricelist[product];
                }
                if (await LicenseActive(product))
                {
                    line = line + " (freigeschaltet)";
                }
                itemlist.Add(line);
            }
            adapter = new ArrayAdapter<string>(Activity, Android.Resource.Layout.SimpleListItem1, itemlist);
            StoreList.Adapter = adapter;
        }

        private void StoreList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            SelectedProduct = productlist[e.Position];
            string Message = "Möchten Sie \"" + ProductName(SelectedProduct) + "\" kaufen?";
            if (!StoreOnline)
            {
                Message = "Der Store ist zurzeit nicht erreichbar. Möchten Sie es trotzdem versuchen?";
            }

            new AlertDialog.Builder(Activity)
                .SetTitle("Store")
                .SetMessage(Message)
                .SetPositiveButton("Kaufen", Buy_True)
                .SetNegativeButton("Abbrechen", Buy_False)
                .Show();

            if (MainActivity.SpeachOn)
            {
                var Speach = new TextToSpeechImplementation();
                Speach.Speak(Activity, Message);
            }
        }

        private void Buy_False(object sender, DialogClickEventArgs e)
        {
        }

        private async void Buy_True(object sender, DialogClickEventArgs e)
        {
            StoreProgress.Visibility = ViewStates.Visible;
            string Result = await Purchase(SelectedProduct);
            StoreProgress.Visibility = ViewStates.Invisible;
            StoreStatus.Text = Result;
            await ShowProducts();

            try
            {
                Toast.MakeText(Activity, Result, ToastLength.Long).Show();
            }
            catch
            { }
            if (MainActivity.SpeachOn)
            {
                var Speach = new TextToSpeechImplementation();
                Speach.Speak(Activity, Result);
            }
        }

        /// <summary>
        /// Returns the text to show. The licence is switched on only when the store answers with a
        /// purchase in the state Purchased.
        /// </summary>
        private async Task<string> Purchase(string productId)
        {
            var billing = CrossInAppBilling.Current;
            var _Azure = new BW0AzureServices();
            try
            {
                if (!await billing.ConnectAsync(true))
                {
                    StoreOnline = false;
                    return "Der Store ist zurzeit nicht erreichbar. Es wurde nichts gekauft.";
                }
                StoreOnline = true;

                var purchase = await billing.PurchaseAsync(productId, ItemType.InAppPurchase, "apppayload", new Verify());
                if (purchase == null)
                {
                    return "Der Kauf wurde nicht abgeschlossen.";
                }
                if (purchase.State == PurchaseState.Purchased && purchase.ProductId == productId)
                {
                    await SetLicense(productId);
                    _Azure.CreateServiceBusMSG("Store: Kauf erfolgreich " + productId, "debug");
                    return "Vielen Dank! \"" + ProductName(productId) + "\" ist jetzt freigeschaltet.";
                }
                return "Der Kauf wurde nicht abgeschlossen.";
            }
            catch (InAppBillingPurchaseException purchaseEx)
            {
                _Azure.CreateServiceBusMSG("Store: Kauf fehlgeschlagen " + productId + " " + purchaseEx.PurchaseError.ToString(), "debug");
                if (purchaseEx.PurchaseError == PurchaseError.UserCancelled)
                {
                    return "Der Kauf wurde abgebrochen.";
                }
                if (purchaseEx.PurchaseError == PurchaseError.AlreadyOwned)
                {
                    return "Sie besitzen dieses Produkt bereits. Es wird beim nächsten Öffnen des Stores wiederhergestellt.";
                }
                return "Der Kauf ist fehlgeschlagen.";
            }
            catch (Exception ex)
            {
                _Azure.CreateServiceBusMSG("Store: Fehler beim Kauf " + productId + " " + ex.Message, "debug");
                return "Der Kauf ist fehlgeschlagen.";
            }
            finally
            {
                try { await billing.DisconnectAsync(); } catch { }
            }
        }

        private string ProductName(string productId)
        {
            if (productId == VariablenPublic.StoreID_Advertising) return "Vollversion ohne Werbung";
            if (productId == VariablenPublic.StoreID_OfflineBook) return "Tipps und Tricks (Offline-Buch)";
            if (productId == VariablenPublic.StoreID_GeoFence) return "Heimatzone und Ortung";
            if (productId == VariablenPublic.StoreID_SMSAllert) return "SMS-Alarm";
            if (productId == VariablenPublic.StoreID_TwilioSMS) return "SMS über Internet";
            if (productId == VariablenPublic.StoreID_Administration) return "Administration";
            if (productId == VariablenPublic.StoreID_Debug) return "Fehlerdiagnose";
            return productId;
        }

        /// <summary>
        /// The setting each product switches on; the app reads these keys as its licences.
        /// </summary>
        private string LicenseKey(string productId)
        {
            if (productId == VariablenPublic.StoreID_Advertising) return "LizenzStatus";
            if (productId == VariablenPublic.StoreID_OfflineBook) return "OfflineBookEnabled";
            if (productId == VariablenPublic.StoreID_GeoFence) return "GeoLicenseAktiv";
            if (productId == VariablenPublic.StoreID_SMSAllert) return "SMSAllertLicAktive";
            if (productId == VariablenPublic.StoreID_TwilioSMS) return "TwilioSMSLicense";
            if (productId == VariablenPublic.StoreID_Administration) return "ADMLicense";
            if (productId == VariablenPublic.StoreID_Debug) return "DebugAktiv";
            return null;
        }

        private async Task<bool> LicenseActive(string productId)
        {
            var key = LicenseKey(productId);
            if (key == null)
            {
                return false;
            }
            var value = await new utilitys().Vretrieveset(key);
            return value != null && value.Contains("1");
        }

        private async Task SetLicense(string productId)
        {
            var key = LicenseKey(productId);
            if (key == null)
            {
                return;
            }
            await new utilitys().Vsaveset(key, "1");

            if (productId == VariablenPublic.StoreID_Advertising)
            {
                VariablenPublic.LizenzStatus = "1";
                MainActivity.Lizenz = true;
                MainActivity.AdMobOn = false;
            }
            if (productId == VariablenPublic.StoreID_OfflineBook) VariablenPublic.OfflineBookEnabled = "1";
            if (productId == VariablenPublic.StoreID_GeoFence) VariablenPublic.GeoLicenseAktive = "1";
            if (productId == VariablenPublic.StoreID_SMSAllert) VariablenPublic.SMSAllertLicAktive = "1";
            if (productId == VariablenPublic.StoreID_TwilioSMS) VariablenPublic.TwilioSMSLicense = "1";
            if (productId == VariablenPublic.StoreID_Administration) VariablenPublic.ADMLicense = "1";
            if (productId == VariablenPublic.StoreID_Debug) VariablenPublic.DebugAktiv = "1";
        }
    }
}
