/*
 * Streams terrain tiles around the player. Every 2 seconds ManageTerrain finds the tile under the
 * ball; only when that tile changed does it fill missing front, diagonal and side tiles from
 * Terrain_2_Pool and drop distant tiles. Every third tile created ahead also brings a finish line.
 * GetTerrainColliderForPoint lets other code raycast against whichever tile covers a point.
 * Instance is set in Start, so callers before that see null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;




/// <summary>
/// Keeps a three-by-two block of tiles around the player on a downhill grid. Each step forward
/// moves +z by TERRAIN_SIZE.z and y by TERRAIN_SIZE.y, which is negative: the hill drops.
/// </summary>
public class TerrainManager : MonoBehaviour 
{
	private const int TERRAINS_PER_FINISH_LINE = 3;

	public List<TerrainController> TerrainCollection;
	public GameObject[] TerrainPrefab;
	public GameObjectPool Terrain_2_Pool;
	public GameObjectPool FinishLinePool;
 	/// <summary>
 	/// Public, so the inspector value can replace this default; x is tile width, z depth, and y the
 	/// drop per forward step.
 	/// </summary>
 	public Vector3 TERRAIN_SIZE = new Vector3(960.0f, -328.3f, 902.0f);




	private TerrainController currentTerrain;
	private Bounds terrainBounds;

	public static TerrainManager Instance;
	/// <summary>
	/// Starts one short of 3, so the very first front tile also spawns a finish line: 2 becomes 3,
	/// a line spawns, and the count resets to 0.
	/// </summary>
	private int terrainsSinceLastFinishLine = TERRAINS_PER_FINISH_LINE - 1;




	void Start()
	{
		Instance = this;
        terrainBounds = new Bounds(Vector3.zero, TERRAIN_SIZE);
		StartCoroutine (ManageTerrain());
	}




	/// <summary>
	/// Returns the collider of the terrain that contains the given point, used by the referees.
	/// </summary>
	/// <returns>The terrain collider for point.</returns>
	/// <param name="point">Point.</param>
	public Collider GetTerrainColliderForPoint (Vector3 point)
	{
		for (int i = 0; i < TerrainCollection.Count; i++) 
		{
			// Edges count as inside on both neighbouring tiles, so a boundary point returns the
			// earlier tile in the list.
			if (IsPointWithinTerrain(point, TerrainCollection[i].TerrainTransform))
			{
				return TerrainCollection[i].TerrainCollider;
			}
		}
		return null;
	}




	private IEnumerator ManageTerrain()
	{
		while(true)
		{
			if(PlayerController.Instance != null)
            {
                Vector3 playerPosition = PlayerController.Instance.PlayerBallTransform.position;

                // Neighbours are filled only on a tile change; while the player stays on one tile,
                // passes skip this.
                if (! ManageCurrentTerrain (playerPosition) )
                {
                    ManageFrontTerrain (playerPosition);
                    ManageFrontLeftTerrain (playerPosition);
                    ManageFrontRightTerrain (playerPosition);
                    ManageLeftTerrain (playerPosition);
                    ManageRightTerrain (playerPosition);
                    ManageOldTerrain ();
                }
            }
			yield return new WaitForSeconds (2.0f);
		}
	}




	/// <summary>
	/// Updates the terrain the player is on.
	/// </summary>
	/// <returns>True if the current terrain has not changed.</returns>
	/// <param name="playerPosition">Player position.</param>
	private bool ManageCurrentTerrain (Vector3 playerPosition)
	{
		TerrainController newTerrain = null;
		foreach (TerrainController t in TerrainCollection)
		{
			// Unlike GetTerrainColliderForPoint, the last matching tile wins here, and the
			// controller's own transform is tested.
			if (IsPointWithinTerrain (playerPosition, t.transform))
			{
				newTerrain = t;
			}
		}
		// With no previous tile and the player off every tile, both are null and nothing happens.
		if (newTerrain != currentTerrain)
		{
			currentTerrain = newTerrain;
			return false;
		}
		return true;
	}




	/// <summary>
	/// Tests x and z only, ignoring height; with the default size a point within 480 on x and 451
	/// on z of the centre is inside, while an x offset of 481 is outside.
	/// </summary>
	private bool IsPointWithinTerrain (Vector3 point, Transform terrainTransform)
	{
		if (Mathf.Abs (terrainTransform.position.x - point.x) <= (TERRAIN_SIZE.x / 2.0f))
		{
			if (Mathf.Abs(terrainTransform.position.z - point.z) <= (TERRAIN_SIZE.z / 2.0f))
			{
				return true;
			}
		}
		return false;
	}




	private void ManageFrontTerrain (Vector3 playerPosition)
	{
		TerrainController terrainController = null;
		// The probe sits one tile ahead of the player, but the new tile is placed one tile ahead
		// of the current tile's centre, which keeps tiles on the grid; the y part does not affect
		// the test.
		playerPosition += new Vector3 (0.0f, TERRAIN_SIZE.y * -1.0f, TERRAIN_SIZE.z);
		foreach (TerrainController t in TerrainCollection)
		{
			if (IsPointWithinTerrain(playerPosition, t.TerrainTransform))
			{
				terrainController = t;
			}
		}
		if (terrainController == null)
		{
			terrainsSinceLastFinishLine++;
			if (terrainsSinceLastFinishLine >= TERRAINS_PER_FINISH_LINE)
			{
				// Sits 1.5 tiles from the current centre, the far edge of the new front tile: 1353
				// forward and 492.45 lower with default sizes.
				SpawnFinishLine (currentTerrain.TerrainTransform.position + new Vector3(0.0f, TERRAIN_SIZE.y * 1.5f, TERRAIN_SIZE.z * 1.5f));
				terrainsSinceLastFinishLine = 0;
			}
			CreateTerrain(currentTerrain.TerrainTransform.position + new Vector3(0.0f, TERRAIN_SIZE.y, TERRAIN_SIZE.z));
		}
	}




	private void SpawnFinishLine (Vector3 position)
	{
		GameObject finishLine = FinishLinePool.Remove();
		finishLine.transform.position = position + FinishLine.FINISH_LINE_POSITION_OFFSET;
	}




	private void ManageLeftTerrain (Vector3 playerPosition)
	{
		TerrainController terrainController = null;
		playerPosition += new Vector3 (TERRAIN_SIZE.x * -1.0f, 0.0f, 0);
		foreach (TerrainController t in TerrainCollection)
		{
			if (IsPointWithinTerrain(playerPosition, t.TerrainTransform))
			{
				terrainController = t;
			}
		}
		if (terrainController == null)
		{
			// Side tiles share the current tile's height; only forward steps drop.
			CreateTerrain(currentTerrain.TerrainTransform.position + new Vector3(TERRAIN_SIZE.x * -1.0f, 0.0f, 0));
		}
	}




	private void ManageRightTerrain (Vector3 playerPosition)
	{
		TerrainController terrainController = null;
		playerPosition += new Vector3 (TERRAIN_SIZE.x, 0.0f, 0);
		foreach (TerrainController t in TerrainCollection)
		{
			if (IsPointWithinTerrain(playerPosition, t.TerrainTransform))
			{
				terrainController = t;
			}
		}
		if (terrainController == null)
		{
			CreateTerrain(currentTerrain.TerrainTransform.position + new Vector3(TERRAIN_SIZE.x, 0.0f, 0));
		}
	}




	private void ManageFrontLeftTerrain (Vector3 playerPosition)
	{
		TerrainController terrainController = null;
		playerPosition += new Vector3 (TERRAIN_SIZE.x * -1.0f, TERRAIN_SIZE.y * -1.0f, TERRAIN_SIZE.z);
		foreach (TerrainController t in TerrainCollection)
		{
			if (IsPointWithinTerrain(playerPosition, t.TerrainTransform))
			{
				terrainController = t;
			}
		}
		if (terrainController == null)
		{
			CreateTerrain(currentTerrain.TerrainTransform.position + new Vector3(TERRAIN_SIZE.x * -1.0f, TERRAIN_SIZE.y, TERRAIN_SIZE.z));
		}
	}




	private void ManageFrontRightTerrain (Vector3 playerPosition)
	{
		TerrainController terrainController = null;
		playerPosition += new Vector3 (TERRAIN_SIZE.x, TERRAIN_SIZE.y * -1.0f, TERRAIN_SIZE.z);
		foreach (TerrainController t in TerrainCollection)
		{
			if (IsPointWithinTerrain(playerPosition, t.TerrainTransform))
			{
				terrainController = t;
			}
		}
		if (terrainController == null)
		{
			CreateTerrain(currentTerrain.TerrainTransform.position + new Vector3(TERRAIN_SIZE.x, TERRAIN_SIZE.y, TERRAIN_SIZE.z));
		}
	}




	private void ManageOldTerrain ()
	{
		TerrainController[] tempTerrains = new TerrainController[TerrainCollection.Count];
		// Iterates a copy because removing from the list inside its own foreach would throw.
		TerrainCollection.CopyTo (tempTerrains);
		foreach (TerrainController t in tempTerrains)
		{
			// Example with default sizes and current z 1804: tiles below z 802 go, so the one at
			// 902 stays; sideways, offsets above 1060 go, so ±960 stays and ±1920 goes.
			if (t.TerrainTransform.position.z < currentTerrain.TerrainTransform.position.z - TERRAIN_SIZE.z - 100.0f ||
			    Mathf.Abs (t.TerrainTransform.position.x - currentTerrain.TerrainTransform.position.x) > TERRAIN_SIZE.x + 100.0f)
			{
				TerrainCollection.Remove(t);
				// Start tiles leave the list but are not returned to the pool.
				if (!t.IsStartTerrain)
				{
					Terrain_2_Pool.Add(t.gameObject);
				}
			}
		}
	}




	private void CreateTerrain (Vector3 position)
	{
		// This local name hides the currentTerrain field, which stays unchanged.
		GameObject currentTerrain = Terrain_2_Pool.Remove();
		TerrainController currentTerrainController = currentTerrain.GetComponent<TerrainController>();
		currentTerrainController.TerrainTransform.SetParent(transform, false);
		currentTerrainController.TerrainTransform.position = position;
		// Added at once, so the diagonal and side probes later in the same pass see this tile.
		TerrainCollection.Add(currentTerrainController);
	}




	private void RemoveTerrains()
	{

	}
}
