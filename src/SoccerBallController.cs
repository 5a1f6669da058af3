/*
 * A pooled soccer ball that is pushed away when a player not already hit touches it. Once a second
 * it turns its physics off while unseen and back on when seen, and it hands itself back to the
 * spawn pool once it is 200 units behind the player's ball along z.
 */
using UnityEngine;
using System.Collections;

public class SoccerBallController : MonoBehaviour, ISpawnableCharacter {
	private const float DESTROY_DISTANCE = 200;

	public Rigidbody rigidBody;
	public SphereCollider ballCollider;
	public MeshRenderer BallRenderer;
	public bool isHit;

	private bool isEnabled = true;

	public int CharacterID {
		get {
			return (int)CharacterTypes.SOCCER;
		}
	}

	private void OnEnable() {
		if (gameObject.activeSelf) {
			StartCoroutine(CheckEnabledRoutine());
		}
	}

	public void SetDirection(int yRotation)
	{
	}

	public void OnCollisionEnter(Collision collision) {
		if(collision.gameObject.tag == "Player" && !PlayerController.Instance.isHit)
		{
			isHit = true;
			// Relative velocity is scaled by 20, so a relative speed of 2 gives a force of 40
			// along that direction.
			rigidBody.AddForce(collision.relativeVelocity *20f);
			AudioManager.Instance.PlayCollision();
			// SetHitFalse is named by string, so renaming that method silently breaks this reset.
			Invoke("SetHitFalse", 5f);
		}
    }

	private void SetHitFalse()
	{
		isHit = false;
	}

    //help sync renderer properties to disable rigidbody to save cpu
    private IEnumerator CheckEnabledRoutine() {
		while (true) {
			yield return new WaitForSeconds (1);
			CheckEnabled ();
		}
    }

	private void CheckEnabled() {
		if (BallRenderer.isVisible) {
			// isEnabled makes each switch happen only on a visibility change, not on every
			// one-second tick.
			if (!isEnabled) {
				isEnabled = true;
				rigidBody.isKinematic = false;
				ballCollider.enabled = true;
			}
		} else {
			if (isEnabled) {
				isEnabled = false;
				rigidBody.isKinematic = true;
				ballCollider.enabled = false;
			}
		}

		if (transform.position.z < PlayerController.Instance.PlayerBallTransform.position.z - DESTROY_DISTANCE) {
			Destroy ();
		}
	}

	private void Destroy() {
		// Ends the check loop before the object goes back to the pool; OnEnable starts a new one
		// if the object is enabled again.
		StopAllCoroutines ();
		CharacterSpawnController.Instance.RecycleCharacter (this, gameObject);
	}
}
