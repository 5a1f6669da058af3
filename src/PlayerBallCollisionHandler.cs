/*
 * Forwards the ball's collisions with objects tagged "Terrain" as PlayerBallTerrainCollisionEvent;
 * other collisions are ignored.
 */
using UnityEngine;




public class PlayerBallCollisionHandler : MonoBehaviour
{
    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Terrain")
        {
            CoreController.Instance.EventManager.DispatchEvent<PlayerBallTerrainCollisionEvent>(new PlayerBallTerrainCollisionEvent(collision));
        }
    }
}
