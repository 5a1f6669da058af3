/*
 * Switches scenes behind a full-screen fade through a chain of coroutines, each starting the next.
 * FadeOut raises the overlay alpha, RemoveCurrentScene destroys SceneParent, and LoadLoadingScene
 * adds the loading scene. LoadNextScene adds the destination and destroys LoadingParent, and
 * FadeIn lowers alpha and destroys the overlay. destinationScene and levelFadeObject carry state
 * between the steps.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
	// constants
    private const float FADE_TIME = 0.2f;
    private const int FADE_INTERVALS = 20;
    private const string LOADING_PARENT_NAME = "LoadingParent";
    
    // private
	private string destinationScene;
	private GameObject levelFadeObject;
	
	// references
    public static SceneLoader Instance;

    
    public void Start () {
        Instance = this;
    }
    
    
    public void LoadScene (string destinationScene)
    {
		this.destinationScene = destinationScene;
		AudioManager.Instance.StopWind();
		
		// Wind stops for every scene change, but music stops only when the destination is Play2.
		if (destinationScene == SceneNames.Play2.ToString()) {
			AudioManager.Instance.StopMusic();
		}
		
        StartCoroutine(FadeOut());
    }
    
    
	IEnumerator FadeOut()
	{
		// fade out
		levelFadeObject = Instantiate(Resources.Load("UI/LoadingFade")) as GameObject;
		
		float fadeDelta = 0.05f;
		float currentAlpha = 0.0f;
		
		Image fadeImage = levelFadeObject.GetComponentInChildren<Image>();
		Color fadeColor = fadeImage.color;
		
		fadeColor.a = currentAlpha;
		fadeImage.color = fadeColor;

		bool isFadingComplete = false;
		while (isFadingComplete == false)
		{
			// Alpha rises 0.05 per step with at least a 0.01-second wait each, so the fade takes
			// about 20 steps of one frame or more.
			currentAlpha += fadeDelta;
			fadeColor.a = currentAlpha;
			fadeImage.color = fadeColor;
			
			if (currentAlpha >= 1.0f) {
				isFadingComplete = true;
			}
			
			yield return new WaitForSeconds(0.01f);
		}
		
		RemoveCurrentScene();
	}
    
    
    void RemoveCurrentScene()
    {
		GameObject sceneParent = GameObject.Find("SceneParent");
		// Loads are additive, so outgoing content is removed only if it sits under the object
		// named SceneParent.
		if (sceneParent != null) {
			Destroy(sceneParent);
		}
		
        StartCoroutine(LoadLoadingScene());
    }
    
    
	IEnumerator LoadLoadingScene()
	{
        AsyncOperation levelLoad = Application.LoadLevelAdditiveAsync(SceneNames.Loading.ToString());
        while (!levelLoad.isDone)
        {
            yield return null;
        } 

		// The overlay is hidden rather than destroyed so FadeIn can reuse it over the new scene.
		levelFadeObject.SetActive(false);
		
        StartCoroutine(LoadNextScene());
	}
	
	
	IEnumerator LoadNextScene()
	{
        AsyncOperation levelLoad = Application.LoadLevelAdditiveAsync(destinationScene);
        yield return levelLoad;
		
		Destroy(GameObject.Find(LOADING_PARENT_NAME));
		
		StartCoroutine(FadeIn());
	}
	
	
	IEnumerator FadeIn()
	{
		levelFadeObject.SetActive(true);
		
		float fadeDelta = 0.05f;
		float currentAlpha = 1.0f;
		
		Image fadeImage = levelFadeObject.GetComponentInChildren<Image>();
		Color fadeColor = fadeImage.color;
		
		fadeColor.a = currentAlpha;
		fadeImage.color = fadeColor;

		bool isFadingComplete = false;
		while (isFadingComplete == false)
		{
			currentAlpha -= fadeDelta;
			fadeColor.a = currentAlpha;
			fadeImage.color = fadeColor;
			
			if (currentAlpha <= 0.0f) {
				isFadingComplete = true;
			}
			
			yield return new WaitForSeconds(0.01f);
		}
		
		Destroy(levelFadeObject);
	}
}
