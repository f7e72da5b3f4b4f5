// Stand-in for Plugin.InAppBilling: a store that knows the product "premium" and its price, and
// answers unpaid. A purchase comes back cancelled (null) and a restore finds nothing, unless a
// test's own call to OwnForTest has made a product owned (until its ForgetForTest).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.InAppBilling
{
    public enum ItemType
    {
        InAppPurchase,
        Subscription,
    }

    public enum PurchaseState
    {
        Purchased,
        Canceled,
        Pending,
    }

    public enum PurchaseError
    {
        BillingUnavailable,
        AppStoreUnavailable,
        PaymentInvalid,
        PaymentNotAllowed,
        AlreadyOwned,
        UserCancelled,
        GeneralError,
    }

    public class InAppBillingPurchaseException : Exception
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

    public class InAppBillingPurchase
    {
        public string ProductId { get; set; }
        public PurchaseState State { get; set; }
    }

    public class InAppBilling
    {
        /// <summary>
        /// Static, so every InAppBilling instance sees the same owned products.
        /// </summary>
        static readonly HashSet<string> owned = new HashSet<string>();
        bool connected;

        /// <summary>
        /// For tests only: the store then lists the product as bought.
        /// </summary>
        public static void OwnForTest(string productId)
        {
            owned.Add(productId);
        }

        /// <summary>
        /// For tests only: ends what OwnForTest made owned, so that no later test finds it bought.
        /// </summary>
        public static void ForgetForTest(string productId)
        {
            owned.Remove(productId);
        }

        public Task<bool> ConnectAsync(ItemType itemType)
        {
            // Always succeeds here. The real plugin can return false when billing is unavailable.
            connected = true;
            return Task.FromResult(true);
        }

        public Task DisconnectAsync()
        {
            connected = false;
            return Task.CompletedTask;
        }

        public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds)
        {
            CheckConnected();
            var products = new List<InAppBillingProduct>();
            foreach (string productId in productIds)
            {
                if (productId == "premium")
                {
                    // The price "2,99 €" is fixed whatever the device locale, whereas the real
                    // store returns a price localized for the user's account.
                    products.Add(new InAppBillingProduct { ProductId = productId, LocalizedPrice = "2,99 €" });
                }
            }
            return Task.FromResult<IEnumerable<InAppBillingProduct>>(products);
        }

        public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string payload)
        {
            CheckConnected();
            if (owned.Contains(productId))
            {
                throw new InAppBillingPurchaseException(PurchaseError.AlreadyOwned);
            }
            Console.WriteLine("[store] purchase of " + productId + " cancelled");
            return Task.FromResult<InAppBillingPurchase>(null);
        }

        public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType)
        {
            CheckConnected();
            var purchases = new List<InAppBillingPurchase>();
            foreach (string productId in owned)
            {
                purchases.Add(new InAppBillingPurchase { ProductId = productId, State = PurchaseState.Purchased });
            }
            return Task.FromResult<IEnumerable<InAppBillingPurchase>>(purchases);
        }

        void CheckConnected()
        {
            if (!connected)
            {
                throw new InAppBillingPurchaseException(PurchaseError.BillingUnavailable);
            }
        }
    }

    public static class CrossInAppBilling
    {
        public static InAppBilling Current { get; } = new InAppBilling();
    }
}
