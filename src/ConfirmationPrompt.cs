/*
 * Yes/no dialog behind two button handlers: each dispatches a ConfirmationCompleteEvent with its
 * answer, plays the click sound, then destroys the prompt.
 */
using UnityEngine;
using UnityEngine.UI;




public class ConfirmationPrompt : MonoBehaviour
{
    public Text ConfirmationText;




    public void OnNoClick()
    {
        CoreController.Instance.EventManager.DispatchEvent<ConfirmationCompleteEvent>(new ConfirmationCompleteEvent(false));
        AudioManager.Instance.PlayOneShot(AudioManager.Instance.ButtonClick);
        // Destroys the whole GameObject, not just this component.
        Destroy(gameObject);
    }



    
    public void OnYesClick()
    {
        CoreController.Instance.EventManager.DispatchEvent<ConfirmationCompleteEvent>(new ConfirmationCompleteEvent(true));
        AudioManager.Instance.PlayOneShot(AudioManager.Instance.ButtonClick);
        Destroy(gameObject);
    }
}
