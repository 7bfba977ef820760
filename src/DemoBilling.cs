/*
 * Connects OpenIAB billing for six hard-currency packs and grants currency when a purchase
 * succeeds. Awake subscribes the handlers to the OpenIABEventManager events, and OnDestroy removes
 * the same handlers. Start maps each SKU to itself for the Google store and initialises OpenIAB
 * with the store key. Once billing is reported as supported, the inventory of all six packs is
 * queried. BuyBtn starts a purchase; the success handler adds currency, saves it and reports the
 * price, and the remaining handlers only log.
 */
using UnityEngine;
using System;
using OnePF;

public class DemoBilling : MonoBehaviour{


	/// <summary>
	/// Must be assigned, because every successful purchase of a known pack calls it.
	/// </summary>
	public AppsFlyerManager tracker;

    /// <summary>
    /// mapSku maps each id to itself, so these strings must equal the product ids in the Google
    /// store.
    /// </summary>
    public const string pack1 = "pack_1"; //1.99$
    public const string pack2 = "pack_2"; //4.99$
    public const string pack3 = "pack_3"; //9.99$
    public const string pack4 = "pack_4"; //24.99$
    public const string pack5 = "pack_5"; //49.99$
    public const string pack6 = "pack_6"; //99.99$

    /// <summary>
    /// Added to the OpenIAB options as the Google store key in Start.
    /// </summary>
    public const string googleKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
	
    /// <summary>
    /// Subscribing in Awake ensures the handlers are attached before Start calls init and the first
    /// billing events can arrive.
    /// </summary>
    void Awake() {
        OpenIABEventManager.billingSupportedEvent += OnBillingSupported;
        OpenIABEventManager.billingNotSupportedEvent += OnBillingNotSupported;
        OpenIABEventManager.queryInventoryFailedEvent += OnQueryInventoryFailed;
        OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceded;
        OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailed;
        OpenIABEventManager.consumePurchaseSucceededEvent += OnConsumePurchaseSucceeded;
        OpenIABEventManager.consumePurchaseFailedEvent += OnConsumePurchaseFailed;
        OpenIABEventManager.transactionRestoredEvent += OnTransactionRestored;
        OpenIABEventManager.restoreSucceededEvent += OnRestoreSucceeded;
        OpenIABEventManager.restoreFailedEvent += OnRestoreFailed;

    }

    /// <summary>
    /// Removes exactly the handlers added in Awake, so the static events do not keep calling a
    /// destroyed object.
    /// </summary>
    void OnDestroy() {
        OpenIABEventManager.billingSupportedEvent -= OnBillingSupported;
        OpenIABEventManager.billingNotSupportedEvent -= OnBillingNotSupported;
        OpenIABEventManager.queryInventoryFailedEvent -= OnQueryInventoryFailed;
        OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceded;
        OpenIABEventManager.purchaseFailedEvent -= OnPurchaseFailed;
        OpenIABEventManager.consumePurchaseSucceededEvent -= OnConsumePurchaseSucceeded;
        OpenIABEventManager.consumePurchaseFailedEvent -= OnConsumePurchaseFailed;
        OpenIABEventManager.transactionRestoredEvent -= OnTransactionRestored;
        OpenIABEventManager.restoreSucceededEvent -= OnRestoreSucceeded;
        OpenIABEventManager.restoreFailedEvent -= OnRestoreFailed;
    }

    void Start () {
		
        // Attention, do not forget to setup your applications key under Google Play & Dev Console -> Your application -> Services & APIs. You need to create an application
        // and provide its key here.
        // It does not depend on the actual IAP items in the said application.
        OpenIAB.mapSku (pack1, OpenIAB_Android.STORE_GOOGLE, pack1);                    
        OpenIAB.mapSku (pack2, OpenIAB_Android.STORE_GOOGLE, pack2);                    
        OpenIAB.mapSku (pack3, OpenIAB_Android.STORE_GOOGLE, pack3);                    
        OpenIAB.mapSku (pack4, OpenIAB_Android.STORE_GOOGLE, pack4);                    
		OpenIAB.mapSku (pack5, OpenIAB_Android.STORE_GOOGLE, pack5);                    
		OpenIAB.mapSku (pack6, OpenIAB_Android.STORE_GOOGLE, pack6);

        Options options = new Options();
        options.storeKeys.Add(OpenIAB_Android.STORE_GOOGLE, googleKey);


        // Runs after all SKUs are mapped and the key is set; its outcome arrives through
        // OnBillingSupported or OnBillingNotSupported.
        OpenIAB.init (options);

	}

    /// <summary>
    /// Can be called from a UI button with a pack id and passes an empty payload. The result
    /// arrives only through the purchase events.
    /// </summary>
    public void BuyBtn(string sku) {
        OpenIAB.purchaseProduct(sku, string.Empty);
    }

    void OnBillingSupported() {
        Debug.Log("Billing is supported");
        // Queries only after support is confirmed. Failures are logged by OnQueryInventoryFailed,
        // and no success handler is attached here.
        OpenIAB.queryInventory(new string[]{ pack1,pack2,pack3,pack4,pack5,pack6});
    }

    void OnBillingNotSupported(string error) {
        Debug.Log("Billing not supported: " + error);
    }

    void OnQueryInventoryFailed(string error) {
        Debug.Log("Query inventory failed: " + error);
    }
   
    void OnPurchaseSucceded(Purchase purchase) {
        // An unknown SKU falls through the switch and grants nothing. Each known pack adds a fixed
        // amount, from 50 for pack1 up to 5000 for pack6.
        switch (purchase.Sku) {
            case pack1:
                HardCurrencyManager.hardCurrencyValue += 50;
                // Saves the new total right away under "HardCurrencyValue", so the grant survives
                // a restart.
                PlayerPrefs.SetInt("HardCurrencyValue",HardCurrencyManager.hardCurrencyValue);
				tracker.PurchaseTracking("1.99 $");
                break;
            case pack2:
                HardCurrencyManager.hardCurrencyValue += 150;
                PlayerPrefs.SetInt("HardCurrencyValue", HardCurrencyManager.hardCurrencyValue);
				tracker.PurchaseTracking("4.99 $");
                break;
            case pack3:
                HardCurrencyManager.hardCurrencyValue += 350;
                PlayerPrefs.SetInt("HardCurrencyValue", HardCurrencyManager.hardCurrencyValue);
				tracker.PurchaseTracking("9.99 $");
                break;
            case pack4:
                HardCurrencyManager.hardCurrencyValue += 1000;
                PlayerPrefs.SetInt("HardCurrencyValue", HardCurrencyManager.hardCurrencyValue);
				tracker.PurchaseTracking("24.99 $");
                break;
            case pack5:
                HardCurrencyManager.hardCurrencyValue += 2000;
                PlayerPrefs.SetInt("HardCurrencyValue", HardCurrencyManager.hardCurrencyValue);
				tracker.PurchaseTracking("49.99 $");
                break;
            case pack6:
                HardCurrencyManager.hardCurrencyValue += 5000;
                PlayerPrefs.SetInt("HardCurrencyValue", HardCurrencyManager.hardCurrencyValue);
				tracker.PurchaseTracking("99.99 $");
                break;
        }
        
               
    }

    /// <summary>
    /// Only the message is logged; errorCode is not used.
    /// </summary>
    void OnPurchaseFailed(int errorCode, string error) {
        Debug.Log("Purchase failed: " + error);
    }

    void OnConsumePurchaseSucceeded(Purchase purchase) {
        Debug.Log("Consume purchase succeded: " + purchase);

    }

    void OnConsumePurchaseFailed(string error) {
        Debug.Log("Consume purchase failed: " + error);
    }

    void OnTransactionRestored(string sku) {
        Debug.Log("Transaction restored: " + sku);
    }

    void OnRestoreSucceeded() {
        Debug.Log("Transactions restored successfully");
    }

    void OnRestoreFailed(string error) {
        Debug.Log("Transaction restore failed: " + error);
    }

	
}
