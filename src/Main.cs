/*
 * Starts the game by loading the Splash scene additively, waiting until that finishes, then
 * destroying an object found by the name SceneParent.
 */
using UnityEngine;
using System.Collections;

public class Main : MonoBehaviour {

    void Start () {
        StartCoroutine(LoadNextScene ());
    }

    private IEnumerator LoadNextScene () {
                
        AsyncOperation levelLoad = Application.LoadLevelAdditiveAsync("Splash");     
                
        while(!levelLoad.isDone) {
            yield return null;
        }
        
        Object.Destroy (GameObject.Find ("SceneParent"));
    }

}
