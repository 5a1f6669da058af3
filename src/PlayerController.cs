/*
 * Drives the player as a physics ball with a visual body that follows it, turning single-finger
 * touch into downforce, slope pushes and steering, with top speed set by a boost level. Start
 * publishes the static Instance used by pedestrians and referees, subscribes to terrain collision
 * events and starts the footstep loop. Each fixed step snaps the body to the ball, tilts it to the
 * terrain, picks the walk or fly animation by ground distance and runs CheckInput. A landing on
 * suitable ground records a time, and Update turns that into a Boost if the touch is released more
 * than half a second later. Hit switches to a tumbling body and ends the game after 2 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerController : MonoBehaviour {

    #region sType:Private Constants

    public const string ANIMATION_WALK = "WALK";
    public const string ANIMATION_FLY = "FLY";

    /// <summary>
    /// Forward speed floor enforced in FixedUpdate, and the forward speed above which slope braking
    /// and landing resets apply.
    /// </summary>
    protected const float MIN_Z_VELOCITY = 50;
    /// <summary>
    /// Used as the divisor for force and wind scaling, and in FixedUpdate also as the z position
    /// past which the speed floor applies.
    /// </summary>
    public const float MAX_VELOCITY_MAGNITUDE = 150;
    protected const float MAX_VELOCTY_INCREASE = 10;
    protected const float MAX_BOOST = 10;

    protected const float MIN_LANDING_TIME_DIFFERENCE = 0.5f;
    #endregion sType:Private Constants

    #region sType:Public Values/Controls

    public Transform PlayerBallTransform;
    public Rigidbody PlayerBallRigidBody;
    public Transform AvatarParent;
    public Transform PlayerTransform;
    public Animator PlayerAnimator;
    public Rigidbody PlayerRigidBody;
    public BoxCollider PlayerCollider;

    public static PlayerController Instance;
    public bool isHit = false;
    /// <summary>
    /// Each unit raises MaxVelocity by 10, up to MAX_BOOST. Braking in CheckInput wears it down by
    /// 0.1 per step, and a steep fast landing resets it to 0.
    /// </summary>
    public float boostCount = 0;
    #endregion sType:Public Values/Controls

    #region sType:Private/Protected Values/Controls

    protected Vector3 PlayerBallPositionOffset = new Vector3(0, -7, 0);
    /// <summary>
    /// Screen x where the current touch began; it is null while no touch is held, which CheckInput
    /// reads as no input.
    /// </summary>
    protected float? initialTouchPosition;
    protected float? currentTouchPercent;
    public string currentAnimation = ANIMATION_WALK;
    #endregion sType:Private/Protected Values/Controls
    #region sType:Cached References

    protected Vector3 PLAYER_COLLIDER_POSITION_HIT = new Vector3(0, 5, 0);
    protected Vector3 PLAYER_COLLIDER_POSITION = new Vector3(0, 0, 0);
    /// <summary>
    /// Time of the last landing that qualified for a release boost, or -1 when none is pending.
    /// </summary>
    protected float lastGoodLandingTime = -1;
    protected IEnumerator footStepRoutine;
    #endregion sType:Cached References

    #region Public / Class Event Functions
    
    private void Start()
    {
        Instance = this;

        CoreController.Instance.EventManager.AddListener<PlayerBallTerrainCollisionEvent>(OnPlayerBallTerrainCollision,
            EventDispatcher.Priority.DEFAULT);

        footStepRoutine = PlayFootStepAudio();
        StartCoroutine(footStepRoutine);
    }
    public void Boost()
    {
        // Example: velocity z 100 and y -10 becomes z 120 and y -22, because y is adjusted from
        // the already raised z.
        boostCount = Mathf.Min(MAX_BOOST, boostCount + 1);
        
        Vector3 vel = PlayerBallRigidBody.velocity;
        vel.z *= 1.2f;
        vel.y += vel.z * -0.1f;

        PlayerBallRigidBody.velocity = vel;

        CancelInvoke("StopBoost");
    }

    public void StopBoost()
    {
        boostCount -= 1;

        if (boostCount > 0)
        {
            CancelInvoke("StopBoost");
        }
    }

    public void Update()
    {
        if (IsTouchStarted())
        {
            initialTouchPosition = GetTouchPosition();
        }

        if (IsTouchReleased())
        {
            // The boost check runs at most once per qualifying landing, since the time is cleared
            // to -1 below whether or not a boost fires.
            if (lastGoodLandingTime != -1)
            {
                if (Time.time - lastGoodLandingTime > MIN_LANDING_TIME_DIFFERENCE)
                {
                    RaycastHit hit;
                    var ray = new Ray(PlayerBallTransform.position, Vector3.down);
                    Vector3 terrainNormal = Vector3.zero;

                    Collider terrainCollider =
                        TerrainManager.Instance.GetTerrainColliderForPoint(PlayerBallTransform.position);
                    if (terrainCollider.Raycast(ray, out hit, 100))
                    {
                        terrainNormal = hit.normal;

                        Vector3 rotatedTerrain =
                            Quaternion.Euler(0, PlayerTransform.rotation.eulerAngles.y  * -1, 0) *
                            terrainNormal;
                        // Passes only when the rotated normal z lies between 0 and 0.6; unlike
                        // FixedUpdate, this rotation has no -20 degree pitch.
                        if (Mathf.Abs((rotatedTerrain.z - 0.3f)) < 0.3f)
                        {
                            Boost();
                        }
                    }
                }
                lastGoodLandingTime = -1;
            }
        }

        // The touch percent is recomputed every frame while the touch is held, and CheckInput
        // reads it on the next physics step.
        if (initialTouchPosition != null)
        {
            currentTouchPercent = GetTouchPercent();
        }
    }

    public void FixedUpdate()
    {
        if (!isHit)
        {
            // The body is placed 7 units below the ball centre on every physics step while not
            // hit.
            PlayerTransform.position = PlayerBallTransform.position + PlayerBallPositionOffset;

            Quaternion lookRotation;
            // LookRotation cannot take a zero vector, so a resting ball keeps its current facing.
            if (PlayerBallRigidBody.velocity != Vector3.zero)
            {
                lookRotation = Quaternion.LookRotation(PlayerBallRigidBody.velocity);
            }
            else
            {
                lookRotation = PlayerTransform.rotation;
            }

            RaycastHit hit;
            var ray = new Ray(PlayerBallTransform.position, Vector3.down);
            Vector3 terrainNormal = Vector3.zero;
            
            Collider terrainCollider = 
                TerrainManager.Instance.GetTerrainColliderForPoint(PlayerBallTransform.position);
            if (terrainCollider.Raycast(ray, out hit, 500))
            {
                terrainNormal = hit.normal;
            }

            // More than 8.5 units above the ground counts as flying. If the ray misses, hit stays
            // at its default with distance 0 and the player is treated as walking.
            if (hit.distance > 8.5f && currentAnimation != ANIMATION_FLY)
            {
                PlayerAnimator.SetTrigger(ANIMATION_FLY);
                currentAnimation = ANIMATION_FLY;
            }

            else if (hit.distance <= 8.5f && currentAnimation != ANIMATION_WALK)
            {
                PlayerAnimator.SetTrigger(ANIMATION_WALK);
                currentAnimation = ANIMATION_WALK;
            }

            // Rotates the normal into the player's heading frame, tipped by -20 degrees, so z
            // measures the slope along the direction of travel.
            Vector3 rotatedTerrain =
                Quaternion.Euler(-20, lookRotation.eulerAngles.y * -1, 0) *
                terrainNormal;

            lookRotation.z = rotatedTerrain.x * -0.5f;
            lookRotation.x = rotatedTerrain.z * 0.5f;


            PlayerTransform.rotation = Quaternion.Slerp(PlayerTransform.rotation, lookRotation,
                5 * Time.deltaTime);

            CheckInput(rotatedTerrain, hit.distance);

            // Example: with boostCount 3, MaxVelocity is 130, so a ball moving at 140 is scaled to
            // 130 while keeping its direction.
            if (PlayerBallRigidBody.velocity.magnitude > MaxVelocity)
            {
                PlayerBallRigidBody.velocity = PlayerBallRigidBody.velocity.normalized * MaxVelocity;
            }
            else if (PlayerBallRigidBody.velocity.z < MIN_Z_VELOCITY)
            {
                // The floor only applies after the ball passes z 150, which leaves the start of
                // the run free.
                if (PlayerBallTransform.position.z > MAX_VELOCITY_MAGNITUDE)
                {
                    Vector3 vel = PlayerBallRigidBody.velocity;
                    vel.z = MIN_Z_VELOCITY;
                    PlayerBallRigidBody.velocity = vel;
                }

            }
            // Example: speed 100 at 30 units above the ground gives (100 - 50) / 150 * 1, about
            // 0.33; any speed below 50 gives a negative value.
            AudioManager.Instance.SetWindVolume((PlayerBallRigidBody.velocity.magnitude - MIN_Z_VELOCITY) / MAX_VELOCITY_MAGNITUDE * (hit.distance / 30));
            // The animation plays at speed / 25, for example 2 at speed 50, capped at 3 from speed
            // 75 upward.
            PlayerAnimator.speed = Mathf.Min(PlayerBallRigidBody.velocity.magnitude / 25, 3);
        }
    }

    #endregion Public / Class Event Handlers

    #region Evt To Agent Event Handlers

    public bool OnPlayerBallTerrainCollision(PlayerBallTerrainCollisionEvent evt)
    {
        // Only landings from the fly state on objects tagged Terrain are scored.
        if (evt.terrainCollision.gameObject.tag == "Terrain" && currentAnimation == ANIMATION_FLY)
        {
            RaycastHit hit;
            var ray = new Ray(PlayerBallTransform.position, Vector3.down);
            Vector3 terrainNormal = Vector3.zero;

            if (evt.terrainCollision.collider.Raycast(ray, out hit, 100))
            {
                terrainNormal = hit.normal;
            }

            Vector3 rotatedTerrain =
                Quaternion.Euler(-20,  PlayerTransform.rotation.eulerAngles.y * -1, 0) *
                terrainNormal;

            // A landing with rotated normal z below -0.2, a falling normalized y below -0.2 and
            // forward speed above 50 clears both the pending boost and the boost count.
            if (rotatedTerrain.z < -0.2f)
            {
                if (PlayerBallRigidBody.velocity.normalized.y < -0.2f)
                {
                    if (PlayerBallRigidBody.velocity.z > MIN_Z_VELOCITY)
                    {
                        lastGoodLandingTime = -1;
                        boostCount = 0;
                        return true;
                    }
                }
            }

            // Any other landing arms a boost for the next touch release when the rotated normal z
            // is above 0.1, and disarms it otherwise.
            if (rotatedTerrain.z > 0.1f)
            {
                lastGoodLandingTime = Time.time;
            }
            else
            {
                lastGoodLandingTime = -1;
            }
        }

        return true;
    }

	public void Hit(Vector3 force)
	{
		if (isHit)
			return;

		// The ball stops simulating and its sphere collider is disabled, so the now unconstrained
		// body and its box collider carry the physics.
		PlayerBallRigidBody.isKinematic = true;
		PlayerBallRigidBody.GetComponent<SphereCollider>().enabled = false;

		PlayerRigidBody.constraints = RigidbodyConstraints.None;
		PlayerCollider.enabled = true;
		PlayerCollider.center = PLAYER_COLLIDER_POSITION_HIT;

		isHit = true;

		// The collision's relative velocity is reversed and scaled by 5, plus 400 upward, and
		// applied 2 units below the body so it flips.
		PlayerRigidBody.AddForceAtPosition(force * -5 + new Vector3(0, 400, 0), PlayerTransform.position + new Vector3(0,-2,0));

		AudioManager.Instance.PlayCollision();

		// Uses the stored enumerator because StopCoroutine needs the same instance that was passed
		// to StartCoroutine.
		StopCoroutine(footStepRoutine);

	    EndGameController.Instance.StopCountDown();
	    
		PlayerAnimator.SetTrigger(CharacterAnimations.DEAD.ToString());
		Invoke("Restartlevel", 2);
	}

    public void Restartlevel()
    {
        GameController.Instance.OnGameComplete();
    }

    public void CheckInput(Vector3 terrainNormal, float terrainDistance)
    {
        // Biases the slope so that ground at rotated z 0.05 already reads as 0.11, above the 0.1
        // forward-push threshold.
        terrainNormal.z += 0.06f;

        if (initialTouchPosition != null)
        {
            float dotProduct = 1 * (terrainNormal.z * 200);

            Vector3 forward = new Vector3(0, 0, dotProduct);

            // Holding presses the ball down in proportion to speed. At 15 units or more above the
            // ground, speed 75 gives -500 and anything from 105 up is capped at -700; nearer the
            // ground, speed 150 gives -300.
            if (terrainDistance >= 15)
            {
                PlayerBallRigidBody.AddForce(0, Mathf.Max(-1000 * (PlayerBallRigidBody.velocity.magnitude / MAX_VELOCITY_MAGNITUDE),-700), 0);
            }
            else
            {
                PlayerBallRigidBody.AddForce(0, -300 * (PlayerBallRigidBody.velocity.magnitude / MAX_VELOCITY_MAGNITUDE), 0);
            }

            // Example: an adjusted slope z of 0.2 gives forward 40, so the push is 40 * 5 + 20 =
            // 220 along z.
            if (terrainNormal.z > 0.1f && terrainDistance < 8.5f)
            {
                PlayerBallRigidBody.AddForce(forward * 5 + new Vector3(0, 0, 20));
            }
            else if(terrainNormal.z <= -0.1f && terrainDistance < 8.5f)
            {
                // The braking push only applies above the forward speed floor of 50.
                if (PlayerBallRigidBody.velocity.z > MIN_Z_VELOCITY)
                {
                    PlayerBallRigidBody.AddForce(forward * 5 + new Vector3(0, 0, -100));
                    boostCount = Mathf.Max(0, boostCount - .1f);
                }
            }

            // Drops the sideways component, keeps the speed and yaws by up to 90 degrees either
            // way. Slerp with 0.04 moves 4 percent toward this target each physics step.
            Vector3 targetVelocity = 
				Quaternion.Euler(0, currentTouchPercent.Value * 90, 0) * 
				new Vector3(0, PlayerBallRigidBody.velocity.normalized.y,
                    PlayerBallRigidBody.velocity.normalized.z) * PlayerBallRigidBody.velocity.magnitude;


            PlayerBallRigidBody.velocity = Vector3.Slerp(PlayerBallRigidBody.velocity, targetVelocity, .04f);
        }
        else
        {
            // Without a touch the target is the same velocity with x removed, so sideways drift
            // shrinks at the same 4 percent per step.
            Vector3 targetVelocity =
                Quaternion.Euler(0, 0, 0) *
                new Vector3(0, PlayerBallRigidBody.velocity.normalized.y,
                    PlayerBallRigidBody.velocity.normalized.z) * PlayerBallRigidBody.velocity.magnitude;


            PlayerBallRigidBody.velocity = Vector3.Slerp(PlayerBallRigidBody.velocity, targetVelocity, .04f);
        }
    }

    #endregion Evt To Agent Event Handlers
    #region Local Functions

    public float MaxVelocity
    {
        get
        {
            // 100 plus 10 per boost: boostCount 0 gives 100, 5 gives 150, and MAX_BOOST 10 reaches
            // the cap of 200.
            return Mathf.Min(100 + (MAX_VELOCTY_INCREASE * boostCount), 200);
        }
    }

	public float? GetTouchPosition()
	{
		float? mousePosition = null;
	    // Only the first touch counts, and only its horizontal position.
	    if (Input.touches.Length > 0)
	    {
            mousePosition = Input.touches[0].position.x;
	    }

		return mousePosition;
	}

	public float? GetTouchPercent()
	{
		float? touchPercent = null;

		// A drag of a third of the screen's dots per inch gives full turn: at 300 dpi, 50 pixels
		// right gives 0.5, which CheckInput turns into a 45 degree yaw.
		float dpi = Screen.dpi / 3;

		touchPercent = Mathf.Clamp(((GetTouchPosition() - initialTouchPosition) / dpi).Value, -1, 1);
		return touchPercent;
	}

	public bool IsTouchStarted()
	{
		bool didTouchBegin = false;

		if (Input.touches.Length > 0)
		{
            if (Input.touches[0].phase == TouchPhase.Began)
		    {
                didTouchBegin = true;
		    }
		}

		return didTouchBegin;
	}

	public bool IsTouchReleased()
	{
		bool didTouchEnd = false;
	    if (Input.touches.Length > 0)
	    {
            if (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled)
            {
                didTouchEnd = true;
            }
	    }

		// Clearing the values here ends the hold, so CheckInput takes its no-touch branch from the
		// next step on.
		if (didTouchEnd)
		{
		    initialTouchPosition = null;
		    currentTouchPercent = null;
		}

		return didTouchEnd;
	}

	public IEnumerator PlayFootStepAudio()
	{
		while(true)
		{
			float velocityMagnitude = PlayerBallRigidBody.velocity.magnitude;
			if (currentAnimation == ANIMATION_WALK && velocityMagnitude > 5)
			{
				AudioManager.Instance.PlayFootStep();
			}

			// The interval is 15 / speed seconds, clamped between 1/7 and 1 second; for example,
			// speed 45 gives a step every third of a second.
			yield return new WaitForSeconds(1 / (Mathf.Clamp((velocityMagnitude / 15), 1, 7)));
		}
	}
	#endregion Local Functions
}
