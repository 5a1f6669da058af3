/*
 * Event wrapping the Collision from the ball hitting terrain, raised by
 * PlayerBallCollisionHandler.
 */
using UnityEngine;




public class PlayerBallTerrainCollisionEvent : BaseEvent
{
    public Collision terrainCollision;




    public PlayerBallTerrainCollisionEvent(Collision terrainCollision)
    {
        this.terrainCollision = terrainCollision;
    }
}
