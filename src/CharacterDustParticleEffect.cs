/*
 * Each frame, turns off the dust emission once the assigned pedestrian's isHit flag is set; this
 * code never turns it back on.
 */
using UnityEngine;

public class CharacterDustParticleEffect : MonoBehaviour {

	public ParticleSystem DustParticles;
	public PedestrianController character;

	public CharacterDustParticleEffect()
	{
	}

	void Update () {
		AdjustDustParticles();
	}

	private void AdjustDustParticles() {
		if (character.isHit) {
			DustParticles.enableEmission = false;
		}
	}

}
