/*
 * Lets classes that are not MonoBehaviours run coroutines through one shared instance; Instance
 * stays null until Start runs.
 */
using UnityEngine;
using System.Collections;

public class RoutineRunner : MonoBehaviour {

    public static RoutineRunner Instance;

	public RoutineRunner()
	{
	}

    public void Start () {
        Instance = this;
    }

    public Coroutine StartRoutine (IEnumerator coroutine) {
    	return StartCoroutine(coroutine);
    }
}
