// Stand-in of Plugin.InAppBilling's InAppBillingSecurity: the Play signature check (SHA1withRSA
// over the signed data, with the Base64 X.509 public key). The app's scrambled key parts are
// not unscrambled here: they stay as the app wrote them, so no purchase verifies.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Plugin.InAppBilling.InAppBillingImplementation
{
    public static class InAppBillingSecurity
    {
        public static string TransformString(string key, int i) => key;

        public static bool VerifyPurchase(string publicKey, string signedData, string signature)
        {
            if (string.IsNullOrEmpty(signedData) || string.IsNullOrEmpty(publicKey) || string.IsNullOrEmpty(signature))
                return false;
            try
            {
                using (var rsa = RSA.Create())
                {
                    rsa.ImportSubjectPublicKeyInfo(Convert.FromBase64String(publicKey), out _);
                    return rsa.VerifyData(Encoding.UTF8.GetBytes(signedData), Convert.FromBase64String(signature), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
