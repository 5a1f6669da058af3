using UnityEngine;
using UnityEngine.UI;

public class CanvasBGController : MonoBehaviour
{
	// public
	public RectTransform bgImage;
	
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void FixedUpdate ()
	{
		Vector3 offset = Vector3.zero;
		// Shifts the background with the camera's quaternion components, not Euler angles, so the
		// shift only tracks the camera for small rotations.
		offset.x = Camera.main.transform.rotation.y * -1500.0f;
		offset.y = Camera.main.transform.rotation.x * 1000.0f;
		bgImage.localPosition = offset;
	}
}
