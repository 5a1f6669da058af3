/*
 * Title screen. Start loads the chosen avatar asleep, checks purchases, logs into Google Play once
 * per app run, reflects purchase state on the IAP button, starts music and sends an analytics
 * event. Buttons play the click and either load other scenes or open the purchase teaser. An
 * IAPUnlockEvent dims the IAP button as soon as a purchase completes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;



public class SplashController : MonoBehaviour
{
    public Transform AvatarParent;
    public Image IAPBGImage;
    public Image IAPIconImage;
    public Button IAPButton;

    /// <summary>
    /// Static, so it survives scene reloads and the login runs only on the first visit to this
    /// scene.
    /// </summary>
    private static bool hasAttemptedLogin = false;




    public void Start()
    {
        LoadAvatar();

        CheckPurchaseAndroidCommand command = new CheckPurchaseAndroidCommand();
        command.Execute();

        //LOGIN TO GOOGLE PLAY SERVICES
        if (!hasAttemptedLogin)
        {
            hasAttemptedLogin = true;
            // Activate makes Play Games the active social platform before LogIn is called.
            GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
            GooglePlayGames.PlayGamesPlatform.Activate();
            GooglePlayManager.Instance.LogIn();
        }

        if(CoreController.Instance.UserDataManager.IsPurchased)
        {
            ShowPurchased();
        }

        // Registered even when already purchased; OnIAPUnlock removes it after the first event.
        CoreController.Instance.EventManager.AddListener<IAPUnlockEvent>(OnIAPUnlock, EventDispatcher.Priority.DEFAULT);

        AudioManager.Instance.PlayMusic();

        //ADD ANALYTICS
        string analyticsString = "Test";
        Dictionary<string, object> analyticsValues = new Dictionary<string, object>();
        // Sends the saved coin count under the custom event name "Test".
        analyticsValues.Add("coins", CoreController.Instance.UserDataManager.CoinCount);
        Analytics.CustomEvent(analyticsString, analyticsValues);
    }


    private void ProcessAuthentication(bool success)
    {

    }


    private void LoadAvatar()
    {
        // Loads the prefab at the current avatar's ResourcePath and parents it under AvatarParent
        // at the local origin, with world identity rotation.
        GameObject loadedAvatar = Instantiate(Resources.Load(CoreController.Instance.UserDataManager.CurrentAvatar.ResourcePath)) as GameObject;
        loadedAvatar.transform.SetParent(AvatarParent);
        loadedAvatar.transform.localPosition = Vector3.zero;
        loadedAvatar.transform.rotation = Quaternion.identity;
        // Only the first Animator found in the avatar's children gets the SLEEP trigger.
        loadedAvatar.GetComponentInChildren<Animator>().SetTrigger(CharacterAnimations.SLEEP.ToString());
    }




    public void OnPurchaseClick()
    {
        AudioManager.Instance.PlayOneShot(AudioManager.Instance.ButtonClick);
        // Spawns the purchase teaser prefab from Resources; IAPTeaser destroys itself on either
        // button.
        Instantiate(Resources.Load("UI/IAPTeaser"));
    }




    public void OnSettingsClick()
    {
        AudioManager.Instance.PlayOneShot(AudioManager.Instance.ButtonClick);

        LoadSceneCommand loadSceneCommand = new LoadSceneCommand(SceneNames.Settings.ToString());
        loadSceneCommand.Execute();
    }




    public void OnPlay2Click()
    {
        AudioManager.Instance.PlayOneShot(AudioManager.Instance.ButtonClick);
        // The only handler here that stops the menu music before loading.
        AudioManager.Instance.StopMusic();

        LoadSceneCommand loadSceneCommand = new LoadSceneCommand(SceneNames.Play2.ToString());
        loadSceneCommand.Execute();
    }





    public void OnLeaderBoardClick()
    {
        AudioManager.Instance.PlayOneShot(AudioManager.Instance.ButtonClick);
        GooglePlayManager.Instance.OnShowLeaderBoard();
    }





    private bool OnIAPUnlock(IAPUnlockEvent evt)
    {
        CoreController.Instance.EventManager.RemoveListener<IAPUnlockEvent>(OnIAPUnlock);
        ShowPurchased();

        return false;
    }




    private void ShowPurchased()
    {
        // Halves the alpha but keeps each colour, and the button stops taking clicks.
        IAPBGImage.color = new Color(IAPBGImage.color.r, IAPBGImage.color.g, IAPBGImage.color.b, 0.5f);
        IAPIconImage.color = new Color(IAPIconImage.color.r, IAPIconImage.color.g, IAPIconImage.color.b, 0.5f);
        IAPButton.interactable = false;
    }




    public void OnAvatarClick()
    {
        AudioManager.Instance.PlayOneShot(AudioManager.Instance.ButtonClick);

        LoadSceneCommand loadSceneCommand = new LoadSceneCommand(SceneNames.AvatarSelect.ToString());
        loadSceneCommand.Execute();
    }
}
