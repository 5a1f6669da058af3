/*
 * Holds one avatar's id, resource path, cost, name and trail color.
 */
using UnityEngine;

public class PlayerAvatarVO
{
    public int Id;
    public string ResourcePath;
    public int cost;
    public string name;
    public Color32 trailColor;

    public PlayerAvatarVO()
    {
    }
}
