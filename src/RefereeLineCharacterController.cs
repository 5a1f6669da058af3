/*
 * Member of a referee line: restarts its walk animation each time it is enabled and hits the
 * player on any contact, with no check of PlayerController.isHit.
 */
using UnityEngine;




public class RefereeLineCharacterController : MonoBehaviour
{
    public Animator RefereeAnimator;




    // Use this for initialization
    public void OnEnable () 
    {
        RefereeAnimator.SetTrigger(CharacterAnimations.WALK.ToString());
	}




    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {            
            PlayerController.Instance.Hit(collision.relativeVelocity);
        }
    }
}
