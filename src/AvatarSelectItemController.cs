using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// <c>AvatarSelectItemController</c> handles each avatar item within the AvatarScene horizontal scroll view.
/// </summary>
public class AvatarSelectItemController : MonoBehaviour
{
    /// <summary>
    /// The avatar image.
    /// </summary>
    public RawImage AvatarImage;
    /// <summary>
    /// The name of the avatar.
    /// </summary>
    public Text AvatarNameText;
    /// <summary>
    /// The avatar sel UI element image.
    /// </summary>
    public Image SelectImage;
    /// <summary>
    /// The item layout.
    /// </summary>
    public LayoutElement ItemLayout;
    /// <summary>
    /// The lock UI panel for unpurchased items.
    /// </summary>
    public GameObject LockedPanel;
    /// <summary>
    /// The show amount of currency as text.
    /// </summary>
    public Text CostText;
    /// <summary>
    /// Yes/no prompt for purchasing item.
    /// </summary>
    public GameObject ConfirmationPanel;
    /// <summary>
    /// The avatar render prefab to re-instantiate inside an item so it can be selected by user.
    /// </summary>
    public GameObject AvatarRenderPrefab;

    /// <summary>
    /// Queued state for ownership.
    /// </summary>
    private bool isOwned;
    /// <summary>
    /// Set by LoadAvatar, which AddAvatarItem calls right after Instantiate, before Start runs.
    /// Start and the handlers depend on it.
    /// </summary>
    private PlayerAvatarVO avatar;

    /// <summary>
    /// Subscribe to events.
    /// </summary>
    private void Start()
    {
        CoreController.Instance.EventManager.AddListener<AvatarSelectedEvent>(OnAvatarSelected);
        CoreController.Instance.EventManager.AddListener<IAPUnlockEvent>(OnIAPUnlock);

        ShowPurchasedState();
    }

    /// <summary>
    /// Determines whether this avatar is owned.
    /// </summary>
    private void ShowPurchasedState()
    {
        int[] ownedAvatarIDs = CoreController.Instance.UserDataManager.OwnedAvatarIds;
        isOwned = false ;

        // Scans every owned id without breaking, so duplicate ids are harmless.
        for (int i = 0; i < ownedAvatarIDs.Length; i++)
        {
            if(ownedAvatarIDs[i] == avatar.Id)
            {
                isOwned = true;
            }    
        }
        // The global IsPurchased flag unlocks every avatar, owned or not.
        if(isOwned || CoreController.Instance.UserDataManager.IsPurchased)
        {
            ShowUnlocked();
        }
        else
        {
            ShowLocked();           
        }
    }

    /// <summary>
    /// Set up show locked state UI.
    /// </summary>
    private void ShowLocked()
    {
        LockedPanel.SetActive(true);
        // Shown only while locked, e.g. "1000 Smash Cash".
        CostText.text = avatar.cost.ToString() + " Smash Cash";
    }

    /// <summary>
    /// Set up unlocked statue UI.
    /// </summary>
    private void ShowUnlocked()
    {
        LockedPanel.SetActive(false);
    }

    /// <summary>
    /// Load specified PlayerAvatarVO specified. Pass as reference to require specific interface listings.
    /// </summary>
    /// <param name="avatar">Avatar.</param>
    public void LoadAvatar(PlayerAvatarVO avatar)
    {
        this.avatar = avatar;

        CreateAvatarRender(avatar);
        if(CoreController.Instance.UserDataManager.CurrentAvatar == this.avatar)
        {
            ShowSelected();
        }
        else
        {
            ShowUnselected();
        }
    }

    /// <summary>
    /// Creates an instance of the AvatarRenderPrefab, so that a 3D character asset can show in the UI for the user to select.
    /// </summary>
    /// <param name="avatar">Avatar.</param>
    private void CreateAvatarRender(PlayerAvatarVO avatar)
    {
        AvatarNameText.text = avatar.name;
        GameObject go                   = Instantiate(AvatarRenderPrefab);
        // Needs an active object named SceneParent in the scene. Find returns null otherwise.
        go.transform.SetParent(GameObject.Find("SceneParent").transform, false);
        AvatarRenderController controller   = go.GetComponent<AvatarRenderController>();
        
        controller.RenderAvatar(avatar);

        // Each item gets its own 768x1024 texture with a 24-bit depth buffer, so each camera
        // renders to its own image.
        var avatarTexture               = new RenderTexture(768, 1024, 24);
        
        controller.RenderCamera.targetTexture = avatarTexture;
        AvatarImage.texture = avatarTexture;
    }

    /// <summary>
    /// Raises the click event.
    /// </summary>
    public void OnClick()
    {
        // Uses the same ownership rule as ShowPurchasedState, so a click selects exactly what is
        // shown as unlocked.
        if(isOwned || CoreController.Instance.UserDataManager.IsPurchased)
        {
            CoreController.Instance.UserDataManager.CurrentAvatar = avatar;
            CoreController.Instance.EventManager.DispatchEvent(new AvatarSelectedEvent());
            AudioManager.Instance.PlayOneShot(AudioManager.Instance.ButtonClick);
        }
        else
        {
            AudioManager.Instance.PlayOneShot(AudioManager.Instance.ButtonClick);

            // Equal funds qualify, e.g. 1000 coins can buy a 1000 avatar, leaving 0.
            if (CoreController.Instance.UserDataManager.CoinCount >= avatar.cost)
            {
                ShowConfirmation("Do you want to unlock " + avatar.name + " for " + avatar.cost + " Smash Cash?");
            }
            else
            {
                // Too few coins opens the purchase teaser instead of a prompt.
                Instantiate(Resources.Load("UI/IAPTeaser"));
            }
        }
    }

    /// <summary>
    /// Shows an instance of the prefab for the ConfirmationPanel.
    /// </summary>
    /// <param name="confirmationText">Confirmation text.</param>
    private void ShowConfirmation(string confirmationText)
    {
        GameObject go               = Instantiate(ConfirmationPanel);
        ConfirmationPrompt controller        = go.GetComponent<ConfirmationPrompt>();
        controller.ConfirmationText.text = confirmationText;

        // Only the clicked item subscribes, and the handler removes itself on the first answer.
        CoreController.Instance.EventManager.AddListener<ConfirmationCompleteEvent>(OnConfirmationComplete);
    }

    /// <summary>
    /// Raises the IAP unlock event.
    /// </summary>
    /// <returns>Always <c>false</c>.</returns>
    /// <param name="unlockEvent">Unlock event.</param>
    private bool OnIAPUnlock(IAPUnlockEvent unlockEvent)
    {
        ShowPurchasedState();
        return false;
    }

    /// <summary>
    /// Raises the avatar selected event.
    /// </summary>
    /// <returns>Always <c>false</c>.</returns>
    /// <param name="avatarSelectedEvent">Avatar selected event.</param>
    private bool OnAvatarSelected(AvatarSelectedEvent avatarSelectedEvent)
    {
        if (CoreController.Instance.UserDataManager.CurrentAvatar == avatar)
        {
            ShowSelected();
        }
        else
        {
            ShowUnselected();
        }
        
        return false;
    }
    
    /// <summary>
    /// Changes the layout to show selected.
    /// </summary>
    private void ShowSelected()
    {
        Color color                         = SelectImage.color;
        // Only alpha changes, so the highlight keeps its colour and just shows or hides.
        color.a                             = 1;
        SelectImage.color                   = color;
    }
    
    /// <summary>
    /// Changes the layout to show unselected yet unlocked.
    /// </summary>
    public void ShowUnselected()
    {
        Color color                         = SelectImage.color;
        color.a                             = 0;
        SelectImage.color                   = color;
    }

    /// <summary>
    /// Unsubscribes to events.
    /// </summary>
    public void OnDestroy()
    {
        CoreController.Instance.EventManager.RemoveListener<AvatarSelectedEvent>(OnAvatarSelected);
        CoreController.Instance.EventManager.RemoveListener<IAPUnlockEvent>(OnIAPUnlock);
    }

    /// <summary>
    /// Raises the confirmation complete event.
    /// </summary>
    /// <returns>Always <c>false</c>.</returns>
    /// <param name="evt">Evt.</param>
    public bool OnConfirmationComplete(ConfirmationCompleteEvent evt)
    {
        // Removed first, so one answer is handled once, whether yes or no.
        CoreController.Instance.EventManager.RemoveListener<ConfirmationCompleteEvent>(OnConfirmationComplete);
        
        if(evt.Result)
        {
            var ownedAvatarIDs = CoreController.Instance.UserDataManager.OwnedAvatarIds;
            // The owned list grows by one, e.g. {1, 2} becomes {1, 2, 5}. It is assigned back
            // whole through the setter.
            int[] tempArr = new int[ownedAvatarIDs.Length + 1];
            ownedAvatarIDs.CopyTo(tempArr, 0);
            tempArr[tempArr.Length - 1] = avatar.Id;
            CoreController.Instance.UserDataManager.OwnedAvatarIds = tempArr;

            // For example, 1200 coins minus a 1000 cost leaves 200.
            CoreController.Instance.UserDataManager.CoinCount = CoreController.Instance.UserDataManager.CoinCount - avatar.cost;
            // Lets AvatarSelectController refresh the shown coin total.
            CoreController.Instance.EventManager.DispatchEvent(new AvatarPurchasedEvent());
            // Recomputes isOwned so the next click selects the avatar instead of buying it.
            ShowPurchasedState();
        }
        
        return false;
    }
}
