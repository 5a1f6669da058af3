/*
 * Shows "Restoring Purchases" in a newly instantiated IAPDisplay, then at once replaces it with
 * the could-not-restore message.
 */
using UnityEngine;

public class RestorePurchaseCommand
{
    private IAPDisplay IAPDisplayInstance;

    public RestorePurchaseCommand()
    {
    }

    public void Execute ()
    {
        CreateIAPDisplay ();
        IAPDisplayInstance.ShowText ("Restoring Purchases", true);
        // Execute reports failure straight away, without making a restore request.
        OnPurchaseCommandFail();
    }

    private void OnPurchaseCommandFail ()
    {
        IAPDisplayInstance.ShowText ("Could not restore purchases at this time", false);
    }

    private void OnPurchaseCommandSuccess() {
        IAPDisplayInstance.ShowText ("Purchases successfully restored", false);
    }

    private void CreateIAPDisplay () {
        GameObject IAPDisplayObject = Object.Instantiate (Resources.Load ("UI/IAPDisplay")) as GameObject;
        IAPDisplayInstance = IAPDisplayObject.GetComponent<IAPDisplay>();
    }
}
