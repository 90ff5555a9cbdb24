// Stand-in for the PathologicalGames spawn pool (PoolManager / SpawnPool): a small working
// replacement written from the scripts' calls. Spawn reuses a despawned instance of the prefab,
// else instantiates one; Despawn deactivates the instance for reuse.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
	}

	public class SpawnPool : MonoBehaviour
	{
		public string poolName = "Pool";

		readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
		readonly Dictionary<Transform, int> lives = new Dictionary<Transform, int>();

		void Awake()
		{
			PoolManager.Pools[poolName] = this;
		}

		void OnDestroy()
		{
			if (PoolManager.Pools.TryGetValue(poolName, out SpawnPool pool) && ReferenceEquals(pool, this))
			{
				PoolManager.Pools.Remove(poolName);
			}
		}

		public Transform Spawn(GameObject prefab)
		{
			return Spawn(prefab.transform);
		}

		public Transform Spawn(Transform prefab)
		{
			Transform instance = prefabOf.Keys.FirstOrDefault(t => t && ReferenceEquals(prefabOf[t], prefab) && !t.gameObject.activeSelf);
			if (instance == null)
			{
				instance = ((GameObject)Instantiate(prefab.gameObject, prefab.position, prefab.rotation)).transform;
				prefabOf[instance] = prefab;
			}
			lives[instance] = lives.TryGetValue(instance, out int n) ? n + 1 : 1;
			instance.gameObject.SetActive(true);
			return instance;
		}

		// Despawning an instance that is already despawned does nothing.
		public void Despawn(Transform instance)
		{
			instance.gameObject.SetActive(false);
		}

		// A delayed despawn is dropped if the instance was despawned (and perhaps reused) meanwhile.
		public void Despawn(Transform instance, float seconds)
		{
			StartCoroutine(DespawnLater(instance, lives.TryGetValue(instance, out int n) ? n : 0, seconds));
		}

		IEnumerator DespawnLater(Transform instance, int life, float seconds)
		{
			yield return new WaitForSeconds(seconds);
			if (instance.gameObject.activeSelf && (lives.TryGetValue(instance, out int n) ? n : 0) == life)
			{
				Despawn(instance);
			}
		}
	}
}
