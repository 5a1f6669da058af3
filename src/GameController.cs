/*
 * Sets up the play scene. Awake loads the chosen avatar model and hands its animator to both the
 * normal and the tutorial player controllers. It enables one of them according to the stored
 * tutorial views and starts the wind sound. The avatar's trail colour is applied one second later.
 * The class also shows the end panel and restarts by reloading Play2.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
	public PlayerController PlayerControllerNormal;
	public PlayerController_Tutorial PlayerControllerTutorial;
	public EndGameController EndGameControllerInstance;
	public EndGamePanel EndGamePanelInstance;
	
	public Material PlayerTrailMaterial;
	
	public static GameController Instance;


	public void Awake()
	{
		Instance = this;
		
		LoadAvatar();
		
		// Below three recorded views the tutorial controller runs; CompeleteTutorial switches to
		// the normal one and adds a view.
		if (CoreController.Instance.UserDataManager.NumTutorialViews >= 3)
		{
			PlayerControllerNormal.enabled = true;
			PlayerControllerTutorial.enabled = false;
		}
		else
		{
			PlayerControllerNormal.enabled = false;
			PlayerControllerTutorial.enabled = true;
		}
		
		Invoke("SetTrailColor", 1.0f);
		AudioManager.Instance.PlayWind();
	}
	
	
	public void CompeleteTutorial()
	{
		PlayerControllerNormal.enabled = true;
		PlayerControllerTutorial.enabled = false;
		CoreController.Instance.UserDataManager.NumTutorialViews ++;
	}
	
	
	public void OnGameComplete()
	{
		EndGamePanelInstance.Show();
	}
	
	
	public void Restart()
	{
		LoadSceneCommand lsc = new LoadSceneCommand(SceneNames.Play2.ToString());
		lsc.Execute();
	}
	
	void TestMaterial()
	{
		PlayerTrailMaterial.color = Color.red;
	}


	void LoadAvatar()
	{
		GameObject playerObject = Instantiate(Resources.Load(CoreController.Instance.UserDataManager.CurrentAvatar.ResourcePath)) as GameObject;
		// The model is parented under the normal controller's AvatarParent only; the tutorial
		// controller reaches it through the shared animator.
		playerObject.transform.SetParent(PlayerControllerNormal.AvatarParent, true);
		playerObject.transform.localPosition = Vector3.zero;
		
		var model = playerObject.GetComponent<PlayerModelController>();
		
		PlayerControllerNormal.PlayerAnimator = model.PlayerModelAnimator;
		PlayerControllerTutorial.PlayerAnimator = model.PlayerModelAnimator;

		model.PlayerModelAnimator.SetTrigger(CharacterAnimations.WALK.ToString());
	}
	
	void SetTrailColor()
	{
		PlayerTrailMaterial.SetColor("_TintColor", CoreController.Instance.UserDataManager.CurrentAvatar.trailColor);
	}
}
