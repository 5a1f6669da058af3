/*
 * Gives a cloud a random position, size, tilt and speed each time it is enabled, then drifts it
 * along world +x every frame.
 */
using UnityEngine;

public class CloudController : MonoBehaviour {
    private float movementSpeed;
    private float cloudScale;
    private Transform cloudTransform;

	public CloudController()
	{
    }

	public void OnEnable () {
        cloudTransform = transform;

        cloudTransform.localPosition = new Vector3(
            Random.Range(
                -300f, 
                300f), 
            cloudTransform.localPosition.y, 
            cloudTransform.localPosition.z);

        cloudScale = 
            Random.Range(
                10f, 
                30f);

        movementSpeed = 
            Random.Range(
                25f, 
                50f);

        Quaternion rotation = new Quaternion();
        // The int overloads of Random.Range exclude the maximum, so the x tilt is -5 to 9 degrees
        // and the z tilt is -5 to 4.
        rotation.eulerAngles = 
            new Vector3(
                Random.Range(-5, 10),
                cloudTransform.rotation.eulerAngles.y,
                Random.Range(-5, 5));

        cloudTransform.rotation = rotation;

        cloudTransform.localScale = 
            new Vector3(cloudScale, cloudScale, cloudScale);
    }

	void Update () {
        // Subtracting a negated speed moves the cloud toward +x. For example, 40 units/s times a
        // 0.02 s frame moves it 0.8 units.
        cloudTransform.position -= new Vector3(movementSpeed * -1 * Time.deltaTime, 0f, 0f);
    }
}
