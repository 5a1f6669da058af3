// Stand-in for the Prime31 Google Play billing plug-in. It answers unpaid: no product is owned and
// every purchase fails. Only a test's own call (MarkOwned, internal) may mark a product owned.
using System;
using System.Collections.Generic;

namespace Prime31
{
    public class GooglePurchase
    {
        public string productId;
    }

    public class GoogleSkuInfo
    {
        public string productId;
    }

    public static class GoogleIABManager
    {
#pragma warning disable CS0067 // raised only by a store that answers, which this stand-in never does

        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<GooglePurchase> purchaseSucceededEvent;
        public static event Action<string, int> purchaseFailedEvent;
#pragma warning restore CS0067

        internal static void BillingSupported() { billingSupportedEvent?.Invoke(); }
        internal static void InventoryQueried(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { queryInventorySucceededEvent?.Invoke(purchases, skus); }
        internal static void PurchaseFailed(string error, int response) { purchaseFailedEvent?.Invoke(error, response); }
    }

    public static class GoogleIAB
    {
        private static readonly HashSet<string> owned = new HashSet<string>();

        internal static void MarkOwned(string sku, bool isOwned)
        {
            if (isOwned) owned.Add(sku); else owned.Remove(sku);
        }

        /// <summary>
        /// Raises billingSupportedEvent before init returns, while the plug-in reports later once
        /// the store answers; here only listeners attached before init hear it.
        /// </summary>
        public static void init(string publicKey) { GoogleIABManager.BillingSupported(); }

        public static void queryInventory(string[] skus)
        {
            var purchases = new List<GooglePurchase>();
            var infos = new List<GoogleSkuInfo>();
            foreach (string sku in skus)
            {
                infos.Add(new GoogleSkuInfo { productId = sku });
                if (owned.Contains(sku)) purchases.Add(new GooglePurchase { productId = sku });
            }
            GoogleIABManager.InventoryQueried(purchases, infos);
        }

        public static void purchaseProduct(string sku) { GoogleIABManager.PurchaseFailed("Purchase not paid: " + sku, 1); }
    }
}
