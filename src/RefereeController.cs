/*
 * Drives a pooled referee that stands still until the player walks within 100 units of it, then
 * blows a whistle and runs toward where the player ball is heading. Contact with the player knocks
 * the player down through PlayerController.Hit. A referee line or a kicked soccer ball knocks the
 * referee over instead. As with pedestrians, a once-per-second check toggles physics by torso
 * visibility and recycles the referee once it is 200 units behind the ball on z.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;


public class RefereeController : MonoBehaviour, ISpawnableCharacter{
	
	/// <summary>
	/// Run speed for the chase in Update; SPEED_WALK serves only as the knock-back multiplier for a
	/// soccer ball hit.
	/// </summary>
	private const float SPEED_RUN = 15f;
	private const float SPEED_WALK = 20f;
    private const float PLAYER_PROXIMITY = 100f;
	private const float DESTROY_DISTANCE = 200f;

	private enum RefereeState
	{
		NORMAL = 0,
		AGGRO = 1,
	}

	private RefereeState refereeState;
	
	#region Fields
	public Rigidbody rigidBody;
	public BoxCollider boxCollider;

	public Animator refereeAnimator;
	
	private Vector3 movementVector;
	public bool isHit = false;
	
	public MeshRenderer TorsoRenderer;
	
	/// <summary>
	/// OnEnable does not set this, so a new referee stays still until the first visibility check,
	/// one second after enabling, finds it on screen.
	/// </summary>
	private bool isEnabled = false;
	private Transform pedestrianTransform;

	#endregion Fields
	
	#region Accessors
	public int CharacterID
	{
		get { return Pedestrian_Referee.ID; }
	}
	#endregion Accessors

	#region Default
	
	void OnEnable()
	{
		if (gameObject.activeSelf)
		{
			isHit = false;
			refereeState = RefereeState.NORMAL;
			
			pedestrianTransform = transform;

			rigidBody.constraints = RigidbodyConstraints.FreezeAll;
			boxCollider.enabled = true;
			
			movementVector = new Vector3(transform.forward.x, 0, transform.forward.z);
			
			StartCoroutine(CheckAggroRoutine());
			StartCoroutine(CheckEnabledRoutine());
			
			refereeAnimator.SetTrigger(CharacterAnimations.WALK.ToString());
		}
	}

	public void SetDirection(int yRotation)
	{
		pedestrianTransform.rotation = Quaternion.Euler(0, yRotation, 0);
		movementVector = new Vector3(pedestrianTransform.forward.x, 0, pedestrianTransform.forward.z);
		
	}

	private void Update()
	{
		// Only a chasing referee moves; in the NORMAL state it stays in place.
		if (!isHit && isEnabled && refereeState == RefereeState.AGGRO)
		{
			// Aims at the ball's position half a second ahead at its current velocity. The Lerp
			// factor of 0.1 * deltaTime is about 0.0017 at 60 frames per second, so the heading
			// turns gradually.
			movementVector = Vector3.Lerp(movementVector,
				(PlayerController.Instance.PlayerBallTransform.position + PlayerController.Instance.PlayerBallRigidBody.velocity / 2) -
				transform.position, .1f * Time.deltaTime);

			movementVector.Normalize();
			pedestrianTransform.position += movementVector * SPEED_RUN * Time.deltaTime;

			SetPosition();
		}
	}
	
	private IEnumerator CheckAggroRoutine()
	{
		// Polls ten times a second, and the loop ends once the state becomes AGGRO; OnEnable
		// starts a new loop when the referee is reused.
		while (refereeState == RefereeState.NORMAL)
		{
			// Only a walking player, not a flying one, starts the chase.
			if (PlayerController.Instance.currentAnimation == PlayerController.ANIMATION_WALK)
			{
				if ((PlayerController.Instance.PlayerBallTransform.position - pedestrianTransform.position).magnitude < PLAYER_PROXIMITY)
				{
					refereeState = RefereeState.AGGRO;
					AudioManager.Instance.PlayWhistle();
				}
			}

			yield return new WaitForSeconds(0.1f);
		}
	}
	
	private IEnumerator CheckEnabledRoutine()
	{
		while (true)
		{
			yield return new WaitForSeconds(1);
			
			CheckEnabled();
		}
	}
	private void CheckEnabled()
	{
		if (TorsoRenderer.isVisible && !isEnabled)
		{
			isEnabled = true;
			rigidBody.isKinematic = false;
			boxCollider.enabled = true;
		}
		else if (!TorsoRenderer.isVisible && isEnabled)
		{
			isEnabled = false;
			rigidBody.isKinematic = true;
			boxCollider.enabled = false;
		}

		if (transform.position.z < PlayerController.Instance.PlayerBallTransform.position.z - DESTROY_DISTANCE)
		{
			Destroy();
		}
	}
	
	private void SetPosition()
	{
		var ray = new Ray(pedestrianTransform.position + Vector3.up * 2, Vector3.down);

		RaycastHit hit;
		// Unlike the pedestrian ray, this one is cast against every collider, starting 2 units up
		// and reaching 100 units.
		if (Physics.Raycast(ray, out hit, PLAYER_PROXIMITY))
		{
			pedestrianTransform.position = hit.point;

			Quaternion lookRotation =
				Quaternion.LookRotation(movementVector);

			lookRotation.z = hit.normal.x * -0.5f;
			lookRotation.x = hit.normal.z * 0.5f;

			pedestrianTransform.rotation = Quaternion.Slerp(pedestrianTransform.rotation, lookRotation,
				5 * Time.deltaTime);
		}
	}
	
	public void OnCollisionEnter(Collision collision)
	{
		if(isHit)
			return;
		
		// The player is knocked down here, while the referee stays standing.
		if (collision.gameObject.tag == "Player")
		{
			PlayerController.Instance.Hit(collision.relativeVelocity);
		}
		
		else if (collision.gameObject.tag == "Pedestrian")
		{
			return;
		}

		else if(collision.gameObject.tag == "RefereeLine")
		{
			Hit(collision.relativeVelocity * 5, 0);
		}
		
		else if(collision.gameObject.tag == "SoccerBall" && collision.gameObject.GetComponent<SoccerBallController>().isHit)
		{
			// A kicked ball always adds a fixed 100 to the count.
			Hit(collision.relativeVelocity * SPEED_WALK + new Vector3(0, 400, 0), 100);
		}
	}

	public void Hit(Vector3 force, int countAddition)
	{
		rigidBody.isKinematic = false;
		rigidBody.constraints = RigidbodyConstraints.None;
		isHit = true;

		// The force is applied 4 units below the pivot, lower than the 2 used for pedestrians; no
		// scream or death animation is played.
		rigidBody.AddForceAtPosition(force, pedestrianTransform.position + new Vector3(0, -4, 0));
		
		CountController.Instance.AddToCount(countAddition);

		// The same 2 plus 2 second teardown as for pedestrians ends in Destroy and recycling.
		Invoke("RemoveKinematic", 2);
	}

	private void RemoveKinematic()
	{
		rigidBody.isKinematic = false;
		boxCollider.enabled = false;
		Invoke("Destroy", 2);
	}

    #endregion Default

    #region Extended Updated
	/// <summary>
	/// Leaves isEnabled unchanged on recycle; OnEnable resets refereeState when the referee is reused.
	/// </summary>
	private void Destroy()
	{
		StopAllCoroutines();
		CancelInvoke();

		CharacterSpawnController.Instance.RecycleCharacter(this, gameObject);
	}
	#endregion Extended Updated
}
