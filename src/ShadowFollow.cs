using UnityEngine;




/// <summary>
/// Keeps a shadow object 25 units above its target every frame.
/// </summary>
public class ShadowFollow : MonoBehaviour 
{
    public Transform destinationTransform;




    // Update is called once per frame
	void Update () 
	{
        transform.position = destinationTransform.position + new Vector3(0, 25, 0);
	}
}
