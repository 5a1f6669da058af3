using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Shows the current user's avatar by passing it to AvatarRenderer when the scene starts.
/// </summary>
public class LoadingController : MonoBehaviour {

    public RawImage AvatarImage;
    public AvatarRenderController AvatarRenderer;

	public LoadingController()
	{
	}

	void Start () {
        // UserDataManager must already be initialised, because CurrentAvatar reads the loaded game
        // state.
        CreateAvatarRender (CoreController.Instance.UserDataManager.CurrentAvatar);
    }

    private void CreateAvatarRender (PlayerAvatarVO avatar) {
        AvatarRenderer.RenderAvatar(avatar);
    }

}
