using UnityEngine;

/// <summary>
/// A MonoBehaviour, not a TintSchemeVO; Start and Update do nothing.
/// </summary>
public class TintScheme_3 : MonoBehaviour {

	public TintScheme_3()
	{
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
