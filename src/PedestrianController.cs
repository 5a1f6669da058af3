/*
 * Moves a pooled pedestrian along a fixed heading over the terrain and knocks it over with physics
 * when the player, a referee or a kicked soccer ball runs into it. It then hands the pedestrian
 * back to CharacterSpawnController for reuse. OnEnable resets state and starts a once-per-second
 * check that turns physics off while the torso is off screen. The same check recycles the
 * pedestrian once it falls 200 units behind the player ball on z. A hit scores through
 * CountController, drops the collider after 2 seconds and recycles the object 2 seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;


public class PedestrianController : MonoBehaviour, ISpawnableCharacter
{
	private const float DESTROY_DISTANCE = 200f;
	
	#region Fields
	public Rigidbody rigidBody;
	public BoxCollider boxCollider;

	public Animator pedestrianAnimator;
	public int HitPoints;
	/// <summary>
	/// Units per second along movementVector; at 60 frames per second that is about 0.67 units per
	/// frame.
	/// </summary>
	private float Speed = 40f;
	private Transform pedestrianTransform;
	private Vector3 movementVector;
	public bool isHit = false;

	public MeshRenderer TorsoRenderer;

	/// <summary>
	/// Gates movement in Update and records whether the visibility check has physics switched on.
	/// </summary>
	private bool isEnabled = false;
	#endregion Fields

    #region Accessors
    public int PedestrianID = 0;

    public int CharacterID
    {
        get { return PedestrianID; }
    }
    #endregion Accessors

    #region Default

    void OnEnable()
    {
		if (gameObject.activeSelf)
		{
			StartCoroutine(CheckEnabledRoutine());

			// pedestrianTransform is first assigned here, so SetDirection must only be called
			// after the object has been enabled.
			pedestrianTransform = transform;

			isHit = false;
			
			rigidBody.isKinematic = false;
			// All axes stay frozen until Hit clears the constraints, so walking moves only the
			// transform.
			rigidBody.constraints = RigidbodyConstraints.FreezeAll;
			boxCollider.enabled = true;

			isEnabled = true;
			 
			pedestrianAnimator.SetTrigger(CharacterAnimations.WALK.ToString());
		}
	}
	
	public void SetDirection(int yRotation)
	{
		pedestrianTransform.rotation = Quaternion.Euler(0, yRotation, 0);

		// The forward vector is flattened to the ground plane so Update moves the pedestrian
		// horizontally; SetPosition then supplies the height.
		movementVector = new Vector3(pedestrianTransform.forward.x, 0, pedestrianTransform.forward.z);
	}
	
	void Update()
	{
		if (!isHit && isEnabled)
		{
			pedestrianTransform.position += movementVector * Speed * Time.deltaTime;
			
			SetPosition();
		}
	}

	private IEnumerator CheckEnabledRoutine()
	{
		while(true)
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
		
		// Only z is compared, so a pedestrian off to the side is still recycled once it is more
		// than 200 units behind the ball, for example at z 50 when the ball reaches z 251.
		if (pedestrianTransform.position.z <  PlayerController.Instance.PlayerBallTransform.position.z - DESTROY_DISTANCE)
		{
			Destroy();
		}
	}

	private void SetPosition()
	{
		// The ray starts 5 units above the pivot so it still meets the ground when the pedestrian
		// has moved slightly below the surface.
		var ray = new Ray(pedestrianTransform.position + Vector3.up * 5, Vector3.down);

		Collider terrainCollider = TerrainManager.Instance.GetTerrainColliderForPoint(pedestrianTransform.position);

		if (terrainCollider == null)
		{
			return;
		}

		RaycastHit hit;
		if (terrainCollider.Raycast(ray, out hit, 100))
		{
			pedestrianTransform.position = hit.point;

			Quaternion lookRotation =
				Quaternion.LookRotation(movementVector);

			// Writes the raw quaternion components to lean with the slope: a ground normal with x
			// 0.4 gives z -0.2.
			lookRotation.z = hit.normal.x * -0.5f;
			lookRotation.x = hit.normal.z * 0.5f;

			pedestrianTransform.rotation = Quaternion.Slerp(pedestrianTransform.rotation, lookRotation,
				5 * Time.deltaTime);
		}
	}
	
	public void OnCollisionEnter(Collision collision)
	{
		// Each branch needs the pedestrian not yet hit and the player not down. A player hit adds
		// HitPoints and boosts the player, a referee knock adds nothing, and a kicked ball adds
		// ten times HitPoints.
		if (collision.gameObject.tag == "Player" && !isHit && !PlayerController.Instance.isHit)
		{
			Hit(collision.relativeVelocity * 20 + new Vector3(0, 400, 0), HitPoints);
			
			PlayerController.Instance.Boost();
		}

		else if(collision.gameObject.tag == "Referee" && !isHit && !PlayerController.Instance.isHit)
		{
			Hit(collision.relativeVelocity * 5, 0);
		}
		
		else if(collision.gameObject.tag == "SoccerBall" && collision.gameObject.GetComponent<SoccerBallController>().isHit && !PlayerController.Instance.isHit)
		{
			Hit(collision.relativeVelocity * 20 + new Vector3(0, 400, 0), HitPoints * 10);
		}
	}
	
	public void Hit(Vector3 force, int countAddition)
	{
		rigidBody.isKinematic = false;
		rigidBody.constraints = RigidbodyConstraints.None;
		isHit = true;

		// Pushing 2 units below the pivot adds spin as well as lift, so the body tumbles.
		rigidBody.AddForceAtPosition(force, pedestrianTransform.position + new Vector3(0, -2, 0));
		
		CountController.Instance.AddToCount(countAddition);

		AudioManager.Instance.PlayScream();
		AudioManager.Instance.PlayCollision();

		pedestrianAnimator.SetTrigger(CharacterAnimations.DEAD.ToString());
		
		// Starts the teardown chain: RemoveKinematic after 2 seconds, then Destroy 2 seconds after
		// that.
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
	private void Destroy()
	{
		// Stops the enable check so a pooled object does not keep polling while inactive, and the
		// delayed calls of a hit so they cannot recycle it again.
		StopAllCoroutines();
		CancelInvoke();

		isEnabled = false;
        CharacterSpawnController.Instance.RecycleCharacter(this, gameObject);
    }
	#endregion Extended Updated
}
