/*
 * Tells EndGameController when the line is created and reports the player passing it once. After
 * that it adds its GameObject to the terrain finish-line pool when the ball is more than 200 units
 * beyond it.
 */
using UnityEngine;

public class FinishLine : MonoBehaviour {
    private const float DESTROY_DISTANCE = 200f;

    public static Vector3 FINISH_LINE_POSITION_OFFSET = new Vector3(0f, 69.85f, 25.2f);

    private Transform finishLineTransform;
    private bool isPassedByPlayer;

	public FinishLine()
	{
    }

	void Start () {
        EndGameController.Instance.OnFinishLineCreated();
        finishLineTransform = transform;
    }

    void Update () {
    	if(!isPassedByPlayer) {
    		// For a line at z 1000, the pass fires once the ball's z exceeds 974.8, and pooling
    		// happens once it exceeds 1200.
    		if(PlayerController.Instance.PlayerBallTransform.position.z > finishLineTransform.position.z - FINISH_LINE_POSITION_OFFSET.z) {
    			isPassedByPlayer = true;
                EndGameController.Instance.OnFinishLinePassed();
                return;
    		}
    	}
    	if(isPassedByPlayer) {
    		if (PlayerController.Instance.PlayerBallTransform.position.z - finishLineTransform.position.z > DESTROY_DISTANCE) {
    			Destroy ();
    		}
    	}
    }

    /// <summary>
    /// Clears the flag and pools the GameObject; it does not destroy the object.
    /// </summary>
    private void Destroy () {
        isPassedByPlayer = false;
        TerrainManager.Instance.FinishLinePool.Add (this.gameObject);
    }
}
