/*
 * Each frame the camera slides toward a fixed offset above and behind Target along a spherical
 * path, then turns gradually to face it. Both speeds are scaled by frame time.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

	public Transform Target;
	private Vector3 TargetPositionOffset = new Vector3(0,80,-60);

	public float POSITION_SPEED = 1;
	public float ROTATION_SPEED = 1;
	
	void Start () {
		
	}
	
	
	void Update () {
		//Camera
		Vector3 pos = Vector3.Slerp(transform.position, Target.position + TargetPositionOffset, POSITION_SPEED* Time.deltaTime);
		transform.position = pos;
		
		Quaternion rot = Quaternion.LookRotation(Target.position - transform.position);
		transform.rotation = Quaternion.Slerp(transform.rotation, rot, ROTATION_SPEED * Time.deltaTime);
	}
}
