using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// Avatar select controller.
/// </summary>
public class AvatarSelectController : MonoBehaviour
{
    /// <summary>
    /// Scroll view content.
    /// </summary>
    public Transform ScrollContent;
    /// <summary>
    /// The scroll snap behaviour.
    /// </summary>
    public HorizontalScrollSnap ScrollSnap;

    /// <summary>
    /// The points text.
    /// </summary>
    public Text PointsText;

    /// <summary>
    /// The avatar select item for each character in the scroll list.
    /// </summary>
    public GameObject AvatarSelectItebPrefab;

    /// <summary>
    /// Loads the avatars,
    /// </summary>
    private void Start()
    {
        // Items are added before ScrollSnap.Init so Init runs over the full list.
        LoadAvatars();
        DisplayCurrency();
        ScrollSnap.Init();
        CoreController.Instance.EventManager.AddListener<AvatarPurchasedEvent>(OnAvatarPurchased);
    }

    private bool OnAvatarPurchased(AvatarPurchasedEvent avatarPurchasedEvent)
    {
        DisplayCurrency();
        return false;
    }

    /// <summary>
    /// Displays the currency.
    /// </summary>
    private void DisplayCurrency()
    {
        // The colour tag wraps only the label. The coin count is appended unstyled.
        PointsText.text = "<color=#ffffffff>Smash Cash:</color> " + CoreController.Instance.UserDataManager.CoinCount.ToString();
    }

    /// <summary>
    /// Loads the avatars.
    /// </summary>
    private void LoadAvatars()
    {
        for (int i = 0; i < AvatarList.Avatars.Length; i++)
        {
            AddAvatarItem(AvatarList.Avatars[i]);
        }
    }

    /// <summary>
    /// Adds a new avatar item to the display.
    /// </summary>
    /// <param name="avatar">Avatar.</param>
    private void AddAvatarItem(PlayerAvatarVO avatar)
    {
        GameObject go                           = Instantiate(AvatarSelectItebPrefab);
        AvatarSelectItemController controller   = go.GetComponent<AvatarSelectItemController>();
        controller.LoadAvatar(avatar);
        
        // worldPositionStays false keeps the prefab's local layout under the scroll content.
        controller.transform.SetParent(ScrollContent, false);
    }


    /// <summary>
    /// Raises the click back event.
    /// </summary>
    public void OnBackClick()
    {
        AudioManager.Instance.PlayOneShot(AudioManager.Instance.ButtonClick);
        var loadSceneCommand = new LoadSceneCommand("Splash");
        loadSceneCommand.Execute();
    }

    public void OnDestroy()
    {
        // The dispatcher lives on a DontDestroyOnLoad object, so the listener must be removed, or
        // it would outlive this scene.
        CoreController.Instance.EventManager.RemoveListener<AvatarPurchasedEvent>(OnAvatarPurchased);
    }
}
