/*
 * Each frame, moves the player's trail time by 0.01 toward a target that grows with the player's
 * boost count.
 */
using UnityEngine;
using System.Collections;

public class TrailController : MonoBehaviour {

    public TrailRenderer PlayerTrailRenderer;
    
	public TrailController()
	{
	}

	void Start () {
        StartCoroutine(AdjustPlayerTrailRoutine());
	}

    private IEnumerator AdjustPlayerTrailRoutine() {
        while(true) {
        	if(PlayerController.Instance != null) {
		        // No boost gives a target of 0; two boosts give 0.4, which a trail at 0.1 reaches
		        // after about 30 frames.
		        float newTrailTime = PlayerController.Instance.boostCount > 0 ? 0.2f + 0.1f * PlayerController.Instance.boostCount : 0f;
		        Mathf.Clamp(newTrailTime, 0.01f, 2f);

		        float trailDelta = 0.01f;
		        if(newTrailTime < PlayerTrailRenderer.time) {
		            trailDelta *= -1;
		        }

		        PlayerTrailRenderer.time = PlayerTrailRenderer.time + trailDelta;
		    }
            yield return null;
        }
    }
}
