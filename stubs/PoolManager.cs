// Stand-in for PathologicalGames' PoolManager: a pool of any name spawns a new object named after
// the prefab it is asked for.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	public class SpawnPoolsDict
	{
		private Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		public SpawnPool this[string pName]
		{
			get
			{
				if (!pools.ContainsKey(pName)) pools[pName] = new SpawnPool();
				return pools[pName];
			}
		}
	}

	public class SpawnPool
	{
		public Transform Spawn(string pPrefab, Vector3 pPosition, Quaternion pRotation)
		{
			GameObject spawned = new GameObject(pPrefab);
			spawned.transform.position = pPosition;
			spawned.transform.rotation = pRotation;
			return spawned.transform;
		}
	}
}
