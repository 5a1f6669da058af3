/*
 * Runs the same ball-driven player through a scripted tutorial that halts the ball in fixed z
 * bands until the player performs the prompted action. The tutorial completes once the ball passes
 * z 700. CheckTutorial runs from this class's own CheckInput on every physics step. While it
 * returns false, the ball stays kinematic with a stored velocity and no input forces apply. Start
 * sets only this class's Instance and the footstep loop, and does not subscribe to terrain
 * collision events.
 */
using UnityEngine;

public class PlayerController_Tutorial : PlayerController {

    #region sType:Private Constants

    private const float POSITION_Z_FLY_1 = 150;
    private const float POSITION_Z_WALK_2 = 350;
    private const float POSITION_Z_FLY_2 = 500;
    private const float POSITION_Z_WALK_3 = 650;
    private const float POSITION_Z_END = 700;
    /// <summary>
    /// These constants hide the base ones inside this class, so FixedUpdate here divides wind
    /// volume by 200 while base CheckInput still scales by 150.
    /// </summary>
    private const float MIN_Z_VELOCITY = 50;
    private const float MAX_VELOCITY_MAGNITUDE = 200;
    private const float MAX_VELOCTY_INCREASE = 10;
    #endregion sType:Private Constants

    #region sType:Public Values/Controls
    public static PlayerController_Tutorial Instance;

    public GameObject Tutorial_Fly_1;
    public GameObject Tutorial_Walk_1;
    public GameObject Tutorial_Walk_2;

    #endregion sType:Public Values/Controls

    #region sType:Private/Protected Values/Controls
    Vector3 pausedVelocity;
    /// <summary>
    /// Guards PausePlayer and UnpausePlayer, so the velocity captured at the first pause is not
    /// overwritten by the calls repeated on every physics step.
    /// </summary>
    bool isPlayerPaused;
    #endregion sType:Private/Protected Values/Controls

    #region Public / Class Event Handlers
    public void Start()
    {
        Instance = this;

        footStepRoutine = PlayFootStepAudio();
        StartCoroutine(footStepRoutine);
    }

    new public void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Repeats the base physics step so that CheckInput resolves to this class's hiding method; the
    /// base FixedUpdate would call the base CheckInput instead.
    /// </summary>
    new public void FixedUpdate()
    {
        if (!isHit)
        {
            PlayerTransform.position = PlayerBallTransform.position + PlayerBallPositionOffset;

            Quaternion lookRotation;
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
            // The ray reach reuses POSITION_Z_FLY_2, which is 500, the same reach as in the base
            // class.
            if (terrainCollider.Raycast(ray, out hit, POSITION_Z_FLY_2))
            {
                terrainNormal = hit.normal;
            }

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


            Vector3 rotatedTerrain =
                Quaternion.Euler(-20, lookRotation.eulerAngles.y * -1, 0) *
                terrainNormal;

            lookRotation.z = rotatedTerrain.x * -0.5f;
            lookRotation.x = rotatedTerrain.z * 0.5f;


            PlayerTransform.rotation = Quaternion.Slerp(PlayerTransform.rotation, lookRotation,
                5 * Time.deltaTime);

            CheckInput(rotatedTerrain, hit.distance);

            if (PlayerBallRigidBody.velocity.magnitude > MaxVelocity)
            {
                PlayerBallRigidBody.velocity = PlayerBallRigidBody.velocity.normalized * MaxVelocity;
            }
            else if (PlayerBallRigidBody.velocity.z < MIN_Z_VELOCITY)
            {
                // Here the speed floor starts past z 150, the end of the first tutorial band.
                if (PlayerBallTransform.position.z > POSITION_Z_FLY_1)
                {
                    Vector3 vel = PlayerBallRigidBody.velocity;
                    vel.z = MIN_Z_VELOCITY;
                    PlayerBallRigidBody.velocity = vel;
                }

            }
            AudioManager.Instance.SetWindVolume((PlayerBallRigidBody.velocity.magnitude - MIN_Z_VELOCITY) / MAX_VELOCITY_MAGNITUDE * (hit.distance / 30));
            PlayerAnimator.speed = Mathf.Min(PlayerBallRigidBody.velocity.magnitude / 25, 3);
        }
    }

    #endregion Public / Class Event Handlers

    #region Local Functions

    /// <summary>
    /// isMouseDown is true while a touch is held. Up to z 150 and from 350 to 500 the ball waits
    /// for a touch, from 150 to 350 and from 500 to 650 it waits for a release, and from 650 to 700
    /// it waits for a touch again.
    /// </summary>
    bool CheckTutorial(bool isMouseDown)
    {
        if (PlayerBallTransform.position.z <= POSITION_Z_FLY_1
            && !isMouseDown)
        {
            PausePlayer();
            Tutorial_Walk_1.SetActive(true);
            Tutorial_Walk_2.SetActive(false);
            Tutorial_Fly_1.SetActive(false);
            return false;
        }
        if (PlayerBallTransform.position.z > POSITION_Z_FLY_1)
        {
            if (PlayerBallTransform.position.z <= POSITION_Z_WALK_2
            && isMouseDown)
            {
                // Speed is reset to 100 along the current heading before pausing, and the first
                // pause of a stop stores that velocity, so the ball resumes at 100.
                PlayerBallRigidBody.velocity = PlayerBallRigidBody.velocity.normalized * 100;
                PausePlayer();
                Tutorial_Walk_1.SetActive(false);
                Tutorial_Walk_2.SetActive(false);
                Tutorial_Fly_1.SetActive(true);
                return false;
            }
        }
        if (PlayerBallTransform.position.z > POSITION_Z_WALK_2)
        {
            if (PlayerBallTransform.position.z <= POSITION_Z_FLY_2
            && !isMouseDown)
            {
                PlayerBallRigidBody.velocity = PlayerBallRigidBody.velocity.normalized * 100;
                PausePlayer();
                Tutorial_Walk_1.SetActive(true);
                Tutorial_Walk_2.SetActive(false);
                Tutorial_Fly_1.SetActive(false);
                return false;
            }
        }
        if (PlayerBallTransform.position.z > POSITION_Z_FLY_2)
        {
            if (PlayerBallTransform.position.z <= POSITION_Z_WALK_3
            && isMouseDown)
            {
                // Later bands resume the ball at 125 and then at 150.
                PlayerBallRigidBody.velocity = PlayerBallRigidBody.velocity.normalized * 125;
                PausePlayer();
                Tutorial_Walk_1.SetActive(false);
                Tutorial_Walk_2.SetActive(false);
                Tutorial_Fly_1.SetActive(true);
                return false;
            }
        }
        if (PlayerBallTransform.position.z > POSITION_Z_WALK_3)
        {
            if (PlayerBallTransform.position.z <= POSITION_Z_END
            && !isMouseDown)
            {
                PlayerBallRigidBody.velocity = PlayerBallRigidBody.velocity.normalized * 150;
                PausePlayer();
                Tutorial_Walk_1.SetActive(false);
                Tutorial_Walk_2.SetActive(true);
                Tutorial_Fly_1.SetActive(false);
                return false;
            }
        }
        // Past z 700 the ball is released and the tutorial finishes; every other case hides the
        // prompts and lets input through.
        if (PlayerBallTransform.position.z >= POSITION_Z_END)
        {
            UnpausePlayer();
            Tutorial_Walk_1.SetActive(false);
            Tutorial_Walk_2.SetActive(false);
            Tutorial_Fly_1.SetActive(false);
            CompleteTutorial();
        }
        else
        {
            UnpausePlayer();
            Tutorial_Walk_1.SetActive(false);
            Tutorial_Walk_2.SetActive(false);
            Tutorial_Fly_1.SetActive(false);
        }
        return true;

    }

    void PausePlayer()
    {
        if (!isPlayerPaused)
        {
            // Making the ball kinematic holds it in place while the prompt is shown.
            pausedVelocity = PlayerBallRigidBody.velocity;
            PlayerBallRigidBody.isKinematic = true;
            isPlayerPaused = true;
        }
    }

    void UnpausePlayer()
    {
        if (isPlayerPaused)
        {
            PlayerBallRigidBody.isKinematic = false;
            PlayerBallRigidBody.velocity = pausedVelocity;
            isPlayerPaused = false;
            Debug.LogWarning("UnpausePlayer: " + pausedVelocity);
        }
    }

    void CompleteTutorial()
    {
        // Stops the footstep loop before handing over to GameController.
        StopAllCoroutines();
        GameController.Instance.CompeleteTutorial();
    }

    new void CheckInput(Vector3 terrainNormal, float terrainDistance)
    {
        if(!CheckTutorial(initialTouchPosition != null))
        {
            return;
        }

        if(initialTouchPosition != null)
        {
            // Before z 650 the touch origin follows the finger on every step, so GetTouchPercent
            // stays near 0 and there is almost no steering; after that, dragging steers as in the
            // base game.
            if(PlayerBallTransform.position.z < POSITION_Z_WALK_3)
            {
                initialTouchPosition = GetTouchPosition();
            }
        }
        base.CheckInput(terrainNormal, terrainDistance);
    }

    #endregion Local Functions
}
