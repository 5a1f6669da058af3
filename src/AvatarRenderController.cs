using UnityEngine;

/// <summary>
/// <c>AvatarRenderController</c> for the AvatarScene. Renders a static mesh of the character, room for optimization.
/// </summary>
public class AvatarRenderController : MonoBehaviour 
{
	/// <summary>
	/// Empty GameObject to parent character render.
	/// </summary>
	public Transform AvatarParent;
	/// <summary>
	/// Camera rendering current character.
	/// </summary>
	public Camera RenderCamera;
	/// <summary>
	/// The <c>ThisTransform</c> render transform.
	/// </summary>
	public Transform ThisTransform;

	/// <summary>
	/// Render count is used to properly set x, y position of render camera, so multiple characters are rendered in different parts of the scene. Is static such that it is shared amongst all instances of AvatarRenderController.cs.
	/// </summary>
	private static int RenderCount = 0;

	/// <summary>
	/// Set and position the avatar render based on render count.
	/// </summary>
	public void Start()
	{
		// Incremented before use, so the first render sits at x 1000, the second at 2000, keeping
		// each camera's view apart.
		RenderCount++;
		ThisTransform.position = new Vector3(1000 * RenderCount, 1000, 0);
	}

	/// <summary>
	/// Render the player's characeter modelled from <c>PlayerAvatarVO</c>.
	/// </summary>
	/// <param name="avatar">Avatar.</param>
	public void RenderAvatar(PlayerAvatarVO avatar)
	{
		// ResourcePath must name a prefab under a Resources folder.
		var avatarGameObject = Instantiate(Resources.Load(avatar.ResourcePath)) as GameObject;
        var controller = avatarGameObject.GetComponent<PlayerModelController>();
        controller.PlayerModelAnimator.SetTrigger(CharacterAnimations.WALK.ToString());
		// Zero local position and rotation put the model exactly at AvatarParent's origin.
		controller.transform.SetParent(AvatarParent);
		controller.transform.localPosition = Vector3.zero;
		controller.transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Decrement <c>RenderCount</c> to account for destroy avatar.
	/// </summary>
	public void OnDestroy()
	{
		// Keeps the count equal to the number of live renders.
		RenderCount--;
	}
}
