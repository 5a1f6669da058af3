using UnityEngine;

/// <summary>
/// A MonoBehaviour, not a TintSchemeVO; Start and Update do nothing.
/// </summary>
public class TintScheme_5 : MonoBehaviour {

	public TintScheme_5()
	{
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
