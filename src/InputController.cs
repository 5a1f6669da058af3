using UnityEngine;

public class InputController : MonoBehaviour {

	
	private int ControlScheme = 1;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	
	}
}
