/*
 * Unlocks the paid version through the Prime31 Google in-app billing plugin. It shows a status
 * display, logs an analytics event with the coin count and initialises billing. It then queries
 * the inventory for one product ID and buys the product only if it is not already owned. Each step
 * subscribes to a pair of static plugin events, and whichever handler fires removes both. Any
 * failure shows a failure message; success stores the purchase, dispatches IAPUnlockEvent and
 * shows a success message.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class IAPPurchaseCommand
{
    private IAPDisplay IAPDisplayInstance;

	public IAPPurchaseCommand()
	{
	}

    public void Execute ()
    {
        CreateIAPDisplay ();
        // ShowText gets true for this in-progress message and false for every final result.
        IAPDisplayInstance.ShowText ("Attempting Purchase", true);


        // Log purchase attempt analytics event
        string eventName = "purchasseAttempt";
        Dictionary<string,object> eventParameters = new Dictionary<string,object>();
        eventParameters.Add("coins", CoreController.Instance.UserDataManager.CoinCount);
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventParameters);


        // Subscribe before init so that the support result raised by init reaches these handlers.
        GoogleIABManager.billingSupportedEvent += OnBillingSupported;
        GoogleIABManager.billingNotSupportedEvent += OnBillingUnsupported;

        GoogleIAB.init("YOUR_GOOGLE_PLAY_LICENSE_KEY");
    }

    private void OnBillingSupported() {
        // The events are static, so removing both handlers stops this command being called again
        // by a later billing result.
        GoogleIABManager.billingSupportedEvent -= OnBillingSupported;
        GoogleIABManager.billingNotSupportedEvent -= OnBillingUnsupported;

        RequestItems();
    }

    private void OnBillingUnsupported(string errorString) {
        GoogleIABManager.billingSupportedEvent -= OnBillingSupported;
        GoogleIABManager.billingNotSupportedEvent -= OnBillingUnsupported;
        OnPurchaseCommandFail();
    }

    private void RequestItems() {
        GoogleIABManager.queryInventorySucceededEvent += OnInventoryQuerySuccess;
        GoogleIABManager.queryInventoryFailedEvent += OnInventoryQueryFail;

        GoogleIAB.queryInventory( new string[] { "com.sellevia.angryfootballer" } );
    }

    private void OnInventoryQuerySuccess(List<GooglePurchase> purchaseList, List<GoogleSkuInfo> inventoryList) {
        GoogleIABManager.queryInventorySucceededEvent -= OnInventoryQuerySuccess;
        GoogleIABManager.queryInventoryFailedEvent -= OnInventoryQueryFail;

        // An existing purchase of the product counts as success without buying again.
        for (int i = 0; i < purchaseList.Count; i++) {
        	if(purchaseList[i].productId == "com.sellevia.angryfootballer") {
        		OnPurchaseCommandSuccess();
        		return;
        	}
        }

        PurchaseItem();
    }

    private void OnInventoryQueryFail(string errorString) {
        GoogleIABManager.queryInventorySucceededEvent -= OnInventoryQuerySuccess;
        GoogleIABManager.queryInventoryFailedEvent -= OnInventoryQueryFail;
        OnPurchaseCommandFail();
    }

    private void PurchaseItem() {
        GoogleIABManager.purchaseSucceededEvent += OnPurchaseItemSuccess;
        GoogleIABManager.purchaseFailedEvent += OnPurchaseItemFail;

        GoogleIAB.purchaseProduct( "com.sellevia.angryfootballer" );
    }

    private void OnPurchaseItemSuccess(GooglePurchase purchase) {
        GoogleIABManager.purchaseSucceededEvent -= OnPurchaseItemSuccess;
        GoogleIABManager.purchaseFailedEvent -= OnPurchaseItemFail;
        OnPurchaseCommandSuccess();
    }

    private void OnPurchaseItemFail(string errorString, int responseInt) {
        GoogleIABManager.purchaseSucceededEvent -= OnPurchaseItemSuccess;
        GoogleIABManager.purchaseFailedEvent -= OnPurchaseItemFail;
        OnPurchaseCommandFail();
    }

    private void OnPurchaseCommandFail ()
    {
        IAPDisplayInstance.ShowText ("Purchase Failed", false);
    }

    private void OnPurchaseCommandSuccess() {
    	// Setting IsPurchased saves user data at once. The dispatched event lets other listeners
    	// react to the unlock.
    	CoreController.Instance.UserDataManager.IsPurchased = true;
    	CoreController.Instance.EventManager.DispatchEvent<IAPUnlockEvent> (new IAPUnlockEvent ());
        IAPDisplayInstance.ShowText ("Purchase Success", false);
    }

    private void CreateIAPDisplay () {
        // Each command instantiates its own display from the UI/IAPDisplay resource.
        GameObject IAPDisplayObject = Object.Instantiate (Resources.Load ("UI/IAPDisplay")) as GameObject;
        IAPDisplayInstance = IAPDisplayObject.GetComponent<IAPDisplay>();
    }
}
