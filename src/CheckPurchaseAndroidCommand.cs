using Prime31;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Check purchase android command to enusre that the IAP is actualy purchased.
/// </summary>
public class CheckPurchaseAndroidCommand
{
	public CheckPurchaseAndroidCommand()
	{
	}

    /// <summary>
    /// Enable event listeners.
    /// </summary>
    public void Execute()
    {
        // Skips the store check once unlocked. Nothing here ever sets IsPurchased back to false.
        if(CoreController.Instance.UserDataManager.IsPurchased)
        {
            return;
        }

        // Handlers are subscribed before init so the async result is not missed.
        GoogleIABManager.billingSupportedEvent      += OnBillingSupported;
        GoogleIABManager.billingNotSupportedEvent   += OnBillingUnsupported;

        GoogleIAB.init("YOUR_GOOGLE_PLAY_LICENSE_KEY");
    }

    /// <summary>
    /// Raises the Async IAP support event.
    /// </summary>
    private void OnBillingSupported()
    {
        // Both handlers are removed on either outcome, so a later Execute subscribes cleanly.
        GoogleIABManager.billingSupportedEvent      -= OnBillingSupported;
        GoogleIABManager.billingNotSupportedEvent   -= OnBillingUnsupported;

        RequestItems();
    }

    /// <summary>
    /// Raises the IAP not supported event.
    /// </summary>
    /// <param name="errorString">Error string.</param>
    private void OnBillingUnsupported(string errorString)
    {
        GoogleIABManager.billingSupportedEvent      -= OnBillingSupported;
        GoogleIABManager.billingNotSupportedEvent   -= OnBillingUnsupported;

        OnCheckCommandFalse();
    }

    /// <summary>
    /// Requests the products from IAP for the unlock sku.
    /// </summary>
    private void RequestItems()
    {
        // Handlers are subscribed before the query is sent so the reply is caught.
        GoogleIABManager.queryInventorySucceededEvent   += OnInventoryQuerySuccess;
        GoogleIABManager.queryInventoryFailedEvent      += OnInventoryQueryFail;
        GoogleIAB.queryInventory(new string[] { "com.sellevia.angryfootballer" });
    }

    /// <summary>
    /// Raises the purchase query success event.
    /// </summary>
    /// <param name="purchaseList">Purchase list.</param>
    /// <param name="inventoryList">Inventory list.</param>
    private void OnInventoryQuerySuccess(List<GooglePurchase> purchaseList, List<GoogleSkuInfo> inventoryList)
    {
        GoogleIABManager.queryInventorySucceededEvent   -= OnInventoryQuerySuccess;
        GoogleIABManager.queryInventoryFailedEvent      -= OnInventoryQueryFail;

        // Any matching purchase unlocks. An empty list leaves the state unchanged.
        for (int i = 0; i < purchaseList.Count; i++)
        {
            if (purchaseList[i].productId == "com.sellevia.angryfootballer")
            {
                OnCheckCommandTrue();
            }
        }
    }

    /// <summary>
    /// Raises the IAP unlock evnet.
    /// </summary>
    /// <param name="errorString">Error string.</param>
    private void OnInventoryQueryFail(string errorString)
    {
        GoogleIABManager.queryInventorySucceededEvent   -= OnInventoryQuerySuccess;
        GoogleIABManager.queryInventoryFailedEvent      -= OnInventoryQueryFail;

        OnCheckCommandFalse();
    }

    /// <summary>
    /// Command to call if failed to find verify purchase.
    /// </summary>
    private void OnCheckCommandFalse()
    {
        //Not unclocked by play store
    }

    /// <summary>
    /// Command to call success.
    /// </summary>
    private void OnCheckCommandTrue()
    {
        // The flag is set before dispatch so IAPUnlockEvent listeners read the new state.
        CoreController.Instance.UserDataManager.IsPurchased = true;
        CoreController.Instance.EventManager.DispatchEvent(new IAPUnlockEvent());
    }
}
