/*
 * Purchase offer with two choices: Buy runs an IAPPurchaseCommand and Cancel does nothing more;
 * both play the click sound and destroy the teaser.
 */
using UnityEngine;




public class IAPTeaser : MonoBehaviour
{
    public void OnCancelClick()
    {
        AudioManager.Instance.PlayOneShot(AudioManager.Instance.ButtonClick);
        Destroy(gameObject);
    }




    public void OnBuyClick()
    {
        AudioManager.Instance.PlayOneShot(AudioManager.Instance.ButtonClick);

        IAPPurchaseCommand iapCommand = new IAPPurchaseCommand();
        iapCommand.Execute();

        Destroy(gameObject);
    }
}
