using System.Threading.Tasks;
using Plugin.InAppBilling;
using Plugin.InAppBilling.InAppBillingImplementation;

namespace AlvaVel
{
    /// <summary>
    /// Plugin.InAppBilling calls this to check that a purchase's signed JSON matches the store
    /// signature before the purchase is accepted.
    /// </summary>
    public class Verify : IInAppBillingVerifyPurchase
    {
        #region Constants
        // \Plugin.InAppBilling\Plugin.InAppBilling.Android\InAppBilling\InAppBillingSecurity.cs
        // wird für die verschlüsselung im Hintergrund verendet der Key ist geteilt damit er nicht irgendwo im Quelltext steht
        const string key1 = "YOUR_LICENSE_KEY_PART_1";
        const string key2 = "YOUR_LICENSE_KEY_PART_2";
        const string key3 = "YOUR_LICENSE_KEY_PART_3";
        #endregion

        /// <summary>
        /// The return value of this method indicated whether the method was run successfully
        /// </summary>
        /// <param name="signedData">This string represents the JSON data that was returned by Android during the purchase process.</param>
        /// <param name="signature">This string contains the purchase signature returned by Android during the purchase process. 
        /// This signature can be seen as a hash for the signed data block, which is also returned by Android.</param>
        
        // this is used to verify if the purchase is really from google and not manipulated
        public Task<bool> VerifyPurchase(string signedData, string signature, string productId = null, string transactionId = null)
        {
            //Wir müssen den Key aufsplitten, da man den key nicht im Klartext speichern kann
            string k1 = InAppBillingSecurity.TransformString(key1, 1);
            // Each part is transformed with its own index, 1 to 3. A part paired with the wrong
            // index yields a different key.
            string k2 = InAppBillingSecurity.TransformString(key2, 2);
            string k3 = InAppBillingSecurity.TransformString(key3, 3);

            // This return statement is just fo demonstaration purpose, please don't use this in commercial apps
            // Its always better to check the purchase on your server with help of obfuscation

            return Task.FromResult(InAppBillingSecurity.VerifyPurchase(k1 + k2 + k3, signedData, signature));
        }
    }
}
