using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of reusable game objects. Pooled objects are kept inactive.
/// </summary>
public class GameObjectPool : MonoBehaviour
{
	private List<GameObject> pooledObjects = new List<GameObject>();

	/// <summary>
	/// Deactivates the object and keeps it for reuse.
	/// </summary>
	public void Add(GameObject pooledObject)
	{
		pooledObject.SetActive(false);
		pooledObjects.Add(pooledObject);
	}

	/// <summary>
	/// Takes an object out of the pool and activates it.
	/// </summary>
	/// <returns>The object, or null when the pool is empty.</returns>
	public GameObject Remove()
	{
		if (pooledObjects.Count == 0)
		{
			return null;
		}

		GameObject pooledObject = pooledObjects[pooledObjects.Count - 1];
		pooledObjects.RemoveAt(pooledObjects.Count - 1);
		pooledObject.SetActive(true);
		return pooledObject;
	}
}
