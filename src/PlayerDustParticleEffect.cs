/*
 * Each frame, eases the player's dust lifetime toward a boost-based target, sets emission from
 * ball speed, and switches emission on while walking and off while flying.
 */
using UnityEngine;

public class PlayerDustParticleEffect : MonoBehaviour {

    public ParticleSystem DustParticles;

	public PlayerDustParticleEffect()
	{
	}

	void Update () {
        AdjustDustParticles();
    }

    private void AdjustDustParticles() {
    	if(PlayerController.Instance != null) {
	        // Zero boosts give 0, which the clamp raises to 0.2. Three boosts give 0.5, and twenty
	        // give 2.2, which is clamped to 2.
	        float value = PlayerController.Instance.boostCount > 0 ? 0.2f + 0.1f * PlayerController.Instance.boostCount : 0f;
	        value = Mathf.Clamp(value, 0.2f, 2f);

	        float deltaValue = 0.01f;
	        // Lifetime moves 0.01 per frame toward the target, so it ends up stepping back and
	        // forth around it.
	        if(value < DustParticles.startLifetime) {
	            deltaValue *= -1;
	        }

	        DustParticles.startLifetime = DustParticles.startLifetime + deltaValue;
	        // For example, a ball speed of 25 gives an emission rate of 5.
	        DustParticles.emissionRate = PlayerController.Instance.PlayerBallRigidBody.velocity.magnitude / 5;

	        if (PlayerController.Instance.currentAnimation == PlayerController.ANIMATION_WALK && !DustParticles.enableEmission) {
	            DustParticles.enableEmission = true;
	        } else if (PlayerController.Instance.currentAnimation == PlayerController.ANIMATION_FLY && DustParticles.enableEmission) {
	            DustParticles.enableEmission = false;
	        }
	    }
    }
}
