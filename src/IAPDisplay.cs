/*
 * Status box: ShowText sets the message and shows either the loading animation or the OK button,
 * and an OK click destroys the box.
 */
using UnityEngine;
using UnityEngine.UI;




public class IAPDisplay : MonoBehaviour
{
    public GameObject LoadingAnimation;
    public GameObject OKButton;
    public Text DisplayText;




    public void ShowText(string text, bool isLoading)
    {
        DisplayText.text = text;

        // With isLoading true the user cannot dismiss the box until ShowText is called again with
        // false.
        if (isLoading)
        {
            LoadingAnimation.SetActive(true);
            OKButton.SetActive(false);
        }
        else
        {
            LoadingAnimation.SetActive(false);
            OKButton.SetActive(true);
        }
    }




    public void OnOKClick()
    {
        AudioManager.Instance.PlayOneShot(AudioManager.Instance.ButtonClick);
        Destroy(gameObject);
    }
}
