// Stand-in for the OpenIAB store plug-in (OnePF), an app store that is not on this machine: only the members
// that DemoBilling calls. It answers unpaid; only a test's own call to AnswerPaidForTest makes it answer paid.
using System;
using System.Collections.Generic;

#pragma warning disable 67 // the store raises no consume or restore events
namespace OnePF
{
    public static class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
    }

    public class Options
    {
        public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
    }

    public class Purchase
    {
        public Purchase(string sku) { Sku = sku; }

        public string Sku { get; private set; }

        public override string ToString() { return "Purchase " + Sku; }
    }

    public static class OpenIABEventManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<Purchase> purchaseSucceededEvent;
        public static event Action<int, string> purchaseFailedEvent;
        public static event Action<Purchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;
        public static event Action<string> transactionRestoredEvent;
        public static event Action restoreSucceededEvent;
        public static event Action<string> restoreFailedEvent;

        internal static void BillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }

        internal static void QueryInventoryFailed(string error) { if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(error); }

        internal static void PurchaseSucceeded(Purchase purchase) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase); }

        internal static void PurchaseFailed(int errorCode, string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(errorCode, error); }
    }

    public static class OpenIAB
    {
        static Dictionary<string, string> skus = new Dictionary<string, string>();
        static bool paid;

        /// <summary>
        /// storeName is ignored, so one mapping serves every store, unlike OpenIAB, which keeps the
        /// mappings per store.
        /// </summary>
        public static void mapSku(string sku, string storeName, string storeSku) { skus[sku] = storeSku; }

        /// <summary>
        /// Raises billingSupportedEvent straight away, whatever the options hold; OpenIAB first
        /// connects to a store and may raise billingNotSupportedEvent instead.
        /// </summary>
        public static void init(Options options) { OpenIABEventManager.BillingSupported(); }

        public static void queryInventory(string[] inAppSkus)
        {
            foreach (string sku in inAppSkus)
                if (!skus.ContainsKey(sku))
                    OpenIABEventManager.QueryInventoryFailed("SKU not mapped: " + sku);
        }

        public static void purchaseProduct(string sku, string developerPayload)
        {
            if (!skus.ContainsKey(sku))
                OpenIABEventManager.PurchaseFailed(1, "SKU not mapped: " + sku);
            else if (!paid)
                OpenIABEventManager.PurchaseFailed(2, "Not paid: " + sku);
            else
                OpenIABEventManager.PurchaseSucceeded(new Purchase(sku));
        }

        public static void AnswerPaidForTest(bool answerPaid) { paid = answerPaid; }
    }
}
