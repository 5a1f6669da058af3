/*
 * Pooled chasing character. OnEnable resets it and starts a once-a-second distance check,
 * SetDirection aims it near the ball's predicted position, and Update runs it across the terrain.
 * A collision either hits the player or knocks the referee over. A knocked-over referee scores and
 * is later recycled to CharacterSpawnController, as is one left far behind the ball.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;




public class RefereeController2 : MonoBehaviour, ISpawnableCharacter
{
    /// <summary>
    /// Update moves the referee only in AGGRO, which is also the starting state; NORMAL leaves it
    /// standing.
    /// </summary>
    private enum RefereeState
    {
        NORMAL,
        AGGRO
    }


    private const float SPEED_RUN = 200;
    private const float SPEED_WALK = 20;
    private const float PLAYER_PROXIMITY = 100;
    private const float DESTROY_DISTANCE = 200;

	public Rigidbody rigidBody;
	public BoxCollider boxCollider;
	public Animator refereeAnimator;
    public TrailRenderer Trail;

    private RefereeState refereeState = RefereeState.AGGRO;
	private Vector3 movementVector;
	public bool isHit;
	private bool isEnabled = true;
    public MeshRenderer TorsoRenderer;

    private Transform pedestrianTransform;
    /// <summary>
    /// Kept so Destroy can stop this exact coroutine instance.
    /// </summary>
    private IEnumerator checkEnabledRoutine;




	public int CharacterID
	{
		get{ return (int)EnemyCharacter.PED; }
	}




	// Use this for initialization
	void OnEnable () 
	{
        if (gameObject.activeSelf)
        {
            isHit = false;
            pedestrianTransform = transform;

            // Frozen so physics does not move it while Update positions it directly; Hit releases
            // the constraints.
            rigidBody.constraints = RigidbodyConstraints.FreezeAll;
            boxCollider.enabled = true;
            Trail.enabled = true;
            // Restores the trail length that Destroy set to 0 on the previous use.
            Trail.time = 2;

            checkEnabledRoutine = CheckEnabledRoutine();
            StartCoroutine(checkEnabledRoutine);
            refereeAnimator.SetTrigger(CharacterAnimations.WALK.ToString());
        }
	}




	/// <summary>
	/// Relies on pedestrianTransform set in OnEnable, so call it only after the object is enabled.
	/// </summary>
	public void SetDirection (int yRotation)
	{
        // Aims at where the ball will be in about two seconds, jittered by up to 50 units on x and
        // z.
        Vector3 aggroPosition = (PlayerController.Instance.PlayerBallRigidBody.position + 
                                (PlayerController.Instance.PlayerBallRigidBody.velocity * 2 )) + 
                                new Vector3(UnityEngine.Random.Range(-50.0f, 50.0f), 
                                            0.0f, 
                                            UnityEngine.Random.Range(-50.0f, 50.0f));
		movementVector = aggroPosition - pedestrianTransform.position;
		pedestrianTransform.LookAt (aggroPosition);
	}




	// Update is called once per frame
	void Update () 
	{
        if(!isHit && isEnabled)
        {
            switch(refereeState)
            {
                case RefereeState.AGGRO:
                    // Blends toward the ball's position plus half its velocity with weight 0.0001
                    // × deltaTime, about 0.0000017 at 60 fps, so the heading stays almost exactly
                    // as SetDirection set it.
                    movementVector = Vector3.Lerp(movementVector, PlayerController.Instance.PlayerBallTransform.position + (PlayerController.Instance.PlayerBallRigidBody.velocity / 2) - transform.position, (0.0001f * Time.deltaTime));
            		movementVector.Normalize();
            		// After normalizing, moves at SPEED_RUN, 200 units per second, about 3.3 units
            		// per frame at 60 fps.
            		pedestrianTransform.position = pedestrianTransform.position + (movementVector * SPEED_RUN) * Time.deltaTime;
                    SetPosition();
                    break;
            }
        }
	}




    private IEnumerator CheckEnabledRoutine()
    {
        while (true)
        {
            yield return new WaitForSeconds (1.0f);
            CheckEnabled ();
        }
    }


    private void CheckEnabled()
    {
        // A referee more than 200 units behind the ball on z is recycled; Destroy stops this check,
        // so only one recycle starts.
        if (transform.position.z < PlayerController.Instance.PlayerBallTransform.position.z - DESTROY_DISTANCE)
        {
            StartCoroutine(Destroy(2.0f));
        }
    }




	private void SetPosition()
	{
		RaycastHit hit;
        // Casts down from 10 units above, only as far as PLAYER_PROXIMITY (100), so terrain more
        // than 90 below the referee is missed and the position stays unchanged.
        Ray ray = new Ray(pedestrianTransform.position + Vector3.up * 10, Vector3.down);
		Collider collider = TerrainManager.Instance.GetTerrainColliderForPoint (pedestrianTransform.position);
		if (collider == null) 
		{
			return;
		}
		if (collider.Raycast (ray, out hit, PLAYER_PROXIMITY))
		{
			pedestrianTransform.position = hit.point;
            Quaternion tempRotation = Quaternion.LookRotation(movementVector);
            // Leans the facing rotation by the surface normal, then eases toward it at 5 ×
            // deltaTime per frame.
            tempRotation.z = hit.normal.x * -0.5f;
            tempRotation.x = hit.normal.z * 0.5f;

            pedestrianTransform.rotation = Quaternion.Slerp(pedestrianTransform.rotation, tempRotation, 5.0f * Time.deltaTime);
        }
    }




	public void OnCollisionEnter (Collision collision)
	{
		if (isHit)
		{
			return;
		}
		// The player is hit only if not already hit, and the referee returns without being knocked
		// over.
		if (collision.gameObject.tag == "Player" && PlayerController.Instance.isHit == false)
		{
			PlayerController.Instance.Hit (collision.relativeVelocity);
			return;
		}

        if (collision.gameObject.tag == "Pedestrian")
        {
            return;
        }

        if (collision.gameObject.tag == "RefereeLine")
        {
            Hit (collision.relativeVelocity * 5, 0);
        }

		if (collision.gameObject.tag == "SoccerBall" && collision.gameObject.GetComponent<SoccerBallController>().isHit)
		{
			// SPEED_WALK (20) acts here as a force multiplier, plus 400 upward; a knocked-over
			// referee is worth 100 points, a line hit 0.
			Hit (collision.relativeVelocity * SPEED_WALK + new Vector3(0,400,0), 100);
		}
	}




    public void Hit(Vector3 force, int countAddition)
    {
        rigidBody.isKinematic = false;
        rigidBody.constraints = RigidbodyConstraints.None;
        isHit = true;
        // The force is applied 4 units below the centre, so the referee tips as well as flies.
        rigidBody.AddForceAtPosition(force, pedestrianTransform.position + new Vector3(0, -4, 0));
        CountController.Instance.AddToCount(countAddition);
        // Timeline after a hit: the collider goes off at 2 s, then the referee is recycled 5 s
        // later, about 7 s in all.
        Invoke("RemoveKinematic", 2.0f);
    }




	void RemoveKinematic()
	{
		rigidBody.isKinematic = false;
		boxCollider.enabled = false;

        StartCoroutine(Destroy(2.0f));
	}




    private IEnumerator Destroy(float delay = 0.0f)
    {
        Trail.time = 0;
        Trail.enabled = false;
        StopCoroutine(checkEnabledRoutine);
        yield return new WaitForSeconds (5.0f);

        CharacterSpawnController.Instance.RecycleCharacter(this, gameObject);
    }
}
