/*
 * Per-tile data that TerrainManager reads: collider, transform and whether it is a start tile.
 */
using UnityEngine;




public class TerrainController : MonoBehaviour 
{
	public MeshCollider TerrainCollider;
	public Transform TerrainTransform;
	public bool IsStartTerrain = false;
}
