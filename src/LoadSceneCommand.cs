/*
 * Switches scenes behind a full-screen fade, with each stage chained through RoutineRunner
 * coroutines. The fade fades in over the screen. The current SceneParent is destroyed and the
 * Loading scene is loaded additively. An ad plays first if the destination is Play2 and the game
 * is not purchased. Then the destination is loaded additively, the Loading scene's root object is
 * removed and the fade clears. The fade object is created once, hidden during loading, reused for
 * the fade-in and destroyed at the end.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LoadSceneCommand {

    private const float FADE_TIME = 0.2f;
    private const int FADE_INTERVALS = 20;
    private const string LOADING_PARENT_NAME = "LoadingParent";
    
    private string destinationScene;

    private GameObject levelFadeObject;
    
    public LoadSceneCommand (string destinationScene) {
        this.destinationScene =  destinationScene;
    }

    public void Execute () {
    	AudioManager.Instance.StopWind();

    	if(destinationScene == "Play2") {
    		AudioManager.Instance.StopMusic();
    	}

        // This class is not a MonoBehaviour, so coroutines run on RoutineRunner;
        // RoutineRunner.Instance must already exist.
        RoutineRunner.Instance.StartRoutine (FadeOut ());
    }

    private IEnumerator FadeOut () {
        // Instantiated at scene root, not under SceneParent, so it survives the scene removal
        // below.
        levelFadeObject  = Object.Instantiate(Resources.Load("UI/LoadingFade")) as GameObject;
        
        // With 20 intervals, alpha rises by 0.05 per step. Each step waits at least 0.01 s, so
        // about 20 steps take at least 0.2 s.
        float fadeDelta = 1f / FADE_INTERVALS;
        float currentAlpha = 0;
        
        Image fadeImage = levelFadeObject.GetComponentInChildren<Image>();
        Color fadeColor = fadeImage.color;
        fadeColor.a = currentAlpha;
        fadeImage.color = fadeColor;
        
        bool isFadingComplete = false;
        
        while (!isFadingComplete) {
            currentAlpha += fadeDelta;
                
            fadeColor.a = currentAlpha;
            fadeImage.color = fadeColor;
            
            if (currentAlpha >= 1) {
                isFadingComplete = true;
            }
            
            yield return new WaitForSeconds(0.01f);
        }
        
        // Runs only after the screen is fully covered, so the old scene vanishes unseen.
        RemoveCurrentScene();
    }

    private void RemoveCurrentScene () {
        GameObject scene = 
            GameObject.Find ("SceneParent");

        if(scene != null)  {    
            Object.Destroy (scene);
        }
        
        RoutineRunner.Instance.StartRoutine(LoadLoadingScene());
    }
    
    private IEnumerator LoadLoadingScene () {  
        AsyncOperation levelLoad = 
            Application.LoadLevelAdditiveAsync("Loading");     

        while(!levelLoad.isDone) {
            yield return null;
        }

        // Hidden rather than destroyed, because FadeIn reactivates the same object.
        levelFadeObject.SetActive(false);

        // Only load ads if we are going to the game and the player didn't buy the game
        if(destinationScene == "Play2" && ! CoreController.Instance.UserDataManager.IsPurchased)
        {
        	// Listen before showing the video so that the completion event is not missed.
        	CoreController.Instance.EventManager.AddListener <AdCompleteEvent> (OnAdComplete, EventDispatcher.Priority.DEFAULT);
            AdController.Instance.ShowVideo();
        }
        else {
            RoutineRunner.Instance.StartRoutine(LoadNextScene ());
        }
        
    }

    private bool OnAdComplete (AdCompleteEvent evt)
    {
        // Removing the listener makes this handler run once per load.
        CoreController.Instance.EventManager.RemoveListener<AdCompleteEvent> (OnAdComplete);

        RoutineRunner.Instance.StartRoutine(LoadNextScene());

        return false;
    }
    
    private IEnumerator LoadNextScene () {                
        AsyncOperation levelLoad = Application.LoadLevelAdditiveAsync(destinationScene);     
                
        while(!levelLoad.isDone) {
            yield return null;
        }
        
        // Removes the Loading scene's root object after the destination has finished loading.
        Object.Destroy (GameObject.Find (LOADING_PARENT_NAME));
        
        RoutineRunner.Instance.StartRoutine(FadeIn ());
    }
    
    private IEnumerator FadeIn () {
        levelFadeObject.SetActive(true);
        
        float fadeDelta = 1f / FADE_INTERVALS;
        float currentAlpha = 1;
        
        Image fadeImage = levelFadeObject.GetComponentInChildren<Image>();
        Color fadeColor = fadeImage.color;
        fadeColor.a = currentAlpha;
        fadeImage.color = fadeColor;
        
        bool isFadingComplete = false;
        
        while (!isFadingComplete) {
            // Alpha falls by 0.05 per step from 1 until it reaches 0 or below.
            currentAlpha -= fadeDelta;


                
            fadeColor.a = currentAlpha;
            fadeImage.color = fadeColor;

            if (currentAlpha <= 0) {
                isFadingComplete = true;
            }

            yield return new WaitForSeconds(0.01f);
        }
        
        // Clean up temporary cross scene fade object
        Object.Destroy(levelFadeObject);
    }
}
