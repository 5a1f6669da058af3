/*
 * Settings screen: Start mirrors the saved audio volumes and tutorial count onto the toggles. Each
 * handler plays the click, flips its toggle and writes the new setting to AudioManager or
 * UserDataManager. Credits open as a panel; Back loads the Splash scene.
 */
using UnityEngine;
using UnityEngine.UI;




public class SettingsController : MonoBehaviour
{
    public Toggle MusicToggle;
    public Toggle SFXToggle;
    public Toggle TutorialToggle;
    public GameObject CreditsPanel;
    public GameObject RestorePurchaseButton;




    public void Start()
    {
        // Start only switches toggles off, so each stays in its scene state unless its volume is 0
        // or the view count reaches 3.
        if (AudioManager.Instance.MusicSource.volume == 0)
        {
            MusicToggle.isOn = false;
        }

        if (AudioManager.Instance.OneShotSource.volume == 0)
        {
            SFXToggle.isOn = false;
        }

        if (CoreController.Instance.UserDataManager.NumTutorialViews >= 3)
        {
            TutorialToggle.isOn = false;
        }

        // Hidden unconditionally when the screen starts.
        RestorePurchaseButton.SetActive(false);
    }




    public void OnCreditsClick()
    {
        AudioManager.Instance.PlayOneShot(AudioManager.Instance.ButtonClick);
        CreditsPanel.SetActive(true);
    }


    public void OnTutorialClick()
    {
        if (TutorialToggle.isOn)
        {
            TutorialToggle.isOn = false;
            AudioManager.Instance.PlayOneShot(AudioManager.Instance.ButtonClick);
            // 3 matches the threshold Start tests, so the toggle reads off next time; 0 restarts
            // the tutorial count from scratch.
            CoreController.Instance.UserDataManager.NumTutorialViews = 3;
        }
        else
        {
            TutorialToggle.isOn = true;
            AudioManager.Instance.PlayOneShot(AudioManager.Instance.ButtonClick);
            CoreController.Instance.UserDataManager.NumTutorialViews = 0;
        }
    }

    
    
    
    public void OnCreditsDoneClick()
    {
        AudioManager.Instance.PlayOneShot(AudioManager.Instance.ButtonClick);
        CreditsPanel.SetActive(false);
    }




    public void OnRestorePurchasesClick()
    {
        AudioManager.Instance.PlayOneShot(AudioManager.Instance.ButtonClick);
        RestorePurchaseCommand restoreCommand = new RestorePurchaseCommand();
        restoreCommand.Execute();
    }




    public void OnBackClick()
    {
        AudioManager.Instance.PlayOneShot(AudioManager.Instance.ButtonClick);
        LoadSceneCommand loadSceneCommand = new LoadSceneCommand(SceneNames.Splash.ToString());
        loadSceneCommand.Execute();
    }




    public void OnMusicToggle()
    {
        // Flips isOn itself rather than reading it, then passes the inverse, so a toggle now off
        // passes true to SetMusicVolume.
        MusicToggle.isOn = !MusicToggle.isOn;
        AudioManager.Instance.PlayOneShot(AudioManager.Instance.ButtonClick);
        AudioManager.Instance.SetMusicVolume(MusicToggle.isOn ? false : true);
    }




    public void OnSFXToggle()
    {
        SFXToggle.isOn = !SFXToggle.isOn;
        AudioManager.Instance.PlayOneShot(AudioManager.Instance.ButtonClick);
        // Unlike music, the SFX choice is also saved as IsSFXMute.
        CoreController.Instance.UserDataManager.IsSFXMute = !SFXToggle.isOn;
        AudioManager.Instance.SetSFXVolume(SFXToggle.isOn ? false : true);
    }
}
