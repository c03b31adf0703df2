// Stand-in of Plugin.InAppBilling: the store answers unpaid. Connecting works; the purchases are
// only those a test set through the phone (StandIn.Phone.Purchase), none otherwise. As the plugin
// does, a purchase is given back only when the app's IInAppBillingVerifyPurchase accepts its
// signed data and signature.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Plugin.InAppBilling
{
    public enum ItemType
    {
        InAppPurchase,
    }

    public enum PurchaseState
    {
        Purchased,
    }

    public class InAppBillingPurchase
    {
        public string Id { get; set; }
        public string ProductId { get; set; }
        public System.DateTime TransactionDateUtc { get; set; }
        public string PurchaseToken { get; set; }
        public PurchaseState State { get; set; }
        public string OriginalJson { get; set; }
        public string Signature { get; set; }
    }

    public interface IInAppBillingVerifyPurchase
    {
        Task<bool> VerifyPurchase(string signedData, string signature, string productId = null, string transactionId = null);
    }

    public enum PurchaseError
    {
        BillingUnavailable,
        UserCancelled,
        AppStoreUnavailable,
        ItemUnavailable,
        AlreadyOwned,
        GeneralError,
    }

    public class InAppBillingPurchaseException : System.Exception
    {
        public InAppBillingPurchaseException(PurchaseError error) : base(error.ToString())
        {
            PurchaseError = error;
        }

        public PurchaseError PurchaseError { get; }
    }

    public class InAppBillingProduct
    {
        public string ProductId { get; set; }
        public string LocalizedPrice { get; set; }
    }

    public interface IInAppBilling
    {
        Task<bool> ConnectAsync(bool enablePendingPurchases = true);
        Task DisconnectAsync();
        Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds);
        Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType);
        Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType, IInAppBillingVerifyPurchase verifyPurchase);
        Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string payload, IInAppBillingVerifyPurchase verifyPurchase = null);
    }

    public static class CrossInAppBilling
    {
        public static IInAppBilling Current { get; } = new InAppBillingImplementation.InAppBillingImplementation();
    }
}

namespace Plugin.InAppBilling.InAppBillingImplementation
{
    class InAppBillingImplementation : IInAppBilling
    {
        public Task<bool> ConnectAsync(bool enablePendingPurchases = true) => Task.FromResult(true);

        public Task DisconnectAsync() => Task.CompletedTask;

        /// <summary>The store lists no products: nothing can be bought here.</summary>
        public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds) =>
            Task.FromResult(Enumerable.Empty<InAppBillingProduct>());

        public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType)
        {
            IEnumerable<InAppBillingPurchase> purchases = StandIn.Phone.Purchases.Where(p => p.Type == itemType).Select(p => p.Purchase).ToList();
            return Task.FromResult(purchases);
        }

        /// <summary>The purchases that verifyPurchase accepts.</summary>
        public async Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType, IInAppBillingVerifyPurchase verifyPurchase)
        {
            var verified = new List<InAppBillingPurchase>();
            foreach (var purchase in await GetPurchasesAsync(itemType))
                if (verifyPurchase == null || await verifyPurchase.VerifyPurchase(purchase.OriginalJson, purchase.Signature))
                    verified.Add(purchase);
            return verified;
        }

        /// <summary>Unpaid: a purchase fails as the product is not for sale, unless a test set it (StandIn.Phone.Purchase);
        /// one that verifyPurchase refuses gives null.</summary>
        public async Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string payload, IInAppBillingVerifyPurchase verifyPurchase = null)
        {
            var bought = (await GetPurchasesAsync(itemType)).FirstOrDefault(p => p.ProductId == productId)
                ?? throw new InAppBillingPurchaseException(PurchaseError.ItemUnavailable);
            return verifyPurchase == null || await verifyPurchase.VerifyPurchase(bought.OriginalJson, bought.Signature, productId, bought.Id) ? bought : null;
        }
    }
}
