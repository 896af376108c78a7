// Stand-in for PathologicalGames PoolManager (asset store): PoolManager.Pools, SpawnPool.Spawn/Despawn, prefabs.
// The game calls PoolManager and SpawnPool without a using directive: they live in the global namespace;
// the dictionaries live in PathologicalGames, so that `using PathologicalGames;` resolves too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PathologicalGames;

public static class PoolManager
{
	public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
}

// A pool of instances: registers under poolName (the GameObject's name if empty) when it wakes; the scene fills prefabsList.
public class SpawnPool : MonoBehaviour
{
	public string poolName = "";
	public List<Transform> prefabsList = new List<Transform>();
	[NonSerialized] public PrefabsDict prefabs = new PrefabsDict();
	[NonSerialized] List<PrefabPool> prefabPools = new List<PrefabPool>();

	class PrefabPool
	{
		public Transform prefab;
		public List<Transform> spawned = new List<Transform>(), despawned = new List<Transform>();
	}

	internal override void EngineAwake()
	{
		if (poolName == "") poolName = gameObject.name.Replace("(Clone)", "");
		foreach (Transform p in prefabsList) if (p) GetPrefabPool(p);
		PoolManager.Pools.Add(this);
	}

	internal override void EngineDestroy()
	{
		PoolManager.Pools.Remove(this);
		foreach (PrefabPool pp in prefabPools)
			foreach (Transform t in pp.spawned.Concat(pp.despawned)) if (t) Destroy(t.gameObject);
	}

	PrefabPool GetPrefabPool(Transform prefab)
	{
		PrefabPool pp = prefabPools.FirstOrDefault(p => p.prefab == prefab);
		if (pp != null) return pp;
		pp = new PrefabPool { prefab = prefab };
		prefabPools.Add(pp);
		prefabs.Add(prefab.name, prefab);
		return pp;
	}

	public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
	{
		PrefabPool pp = GetPrefabPool(prefab);
		pp.despawned.RemoveAll(t => !t);
		Transform inst;
		if (pp.despawned.Count > 0)
		{
			inst = pp.despawned[0];
			pp.despawned.RemoveAt(0);
			inst.position = pos;
			inst.rotation = rot;
		}
		else
		{
			inst = (Transform)Instantiate(prefab, pos, rot);
			inst.name = prefab.name + (pp.spawned.Count + 1).ToString("#000");
		}
		pp.spawned.Add(inst);
		if (inst.parent != transform) inst.parent = transform;
		inst.gameObject.SetActive(true);
		inst.gameObject.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
		return inst;
	}

	// A particle prefab: spawned like a Transform and despawned by the pool once its particles are gone.
	public ParticleSystem Spawn(ParticleSystem prefab, Vector3 pos, Quaternion rot)
	{
		Transform inst = Spawn(prefab.transform, pos, rot);
		ParticleSystem emitter = (ParticleSystem)inst.GetComponent(typeof(ParticleSystem));
		StartCoroutine(ListenForEmitDespawn(emitter));
		return emitter;
	}

	IEnumerator ListenForEmitDespawn(ParticleSystem emitter)
	{
		yield return new WaitForSeconds(0.25f);
		GameObject go = emitter.gameObject;
		while (emitter.IsAlive() && go.activeInHierarchy) yield return null;
		if (go.activeInHierarchy)
		{
			Despawn(emitter.transform);
			emitter.Clear(true);
		}
	}

	public void Despawn(Transform instance)
	{
		PrefabPool pp = prefabPools.FirstOrDefault(p => p.spawned.Contains(instance));
		if (pp == null)
		{
			Debug.LogError("SpawnPool " + poolName + ": " + instance.name + " not found in SpawnPool");
			return;
		}
		pp.spawned.Remove(instance);
		pp.despawned.Add(instance);
		instance.gameObject.BroadcastMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
		instance.gameObject.SetActive(false);
	}
}

namespace PathologicalGames
{
	// PoolManager.Pools: the live pools by name.
	public class SpawnPoolsDict
	{
		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		public SpawnPool this[string key]
		{
			get
			{
				if (pools.TryGetValue(key, out SpawnPool p) && Live(p)) return p;
				throw new KeyNotFoundException("A Pool with the name '" + key + "' not found. Pools=" + string.Join(", ", pools.Keys));
			}
		}

		// Engine.Reset drops objects without destroying them: a pool no longer in the world counts as gone.
		static bool Live(SpawnPool p) { return p && Engine.objects.Contains(p.gameObject); }

		internal void Add(SpawnPool pool)
		{
			if (pools.TryGetValue(pool.poolName, out SpawnPool old) && old != pool && Live(old))
			{
				Debug.LogError("A pool with the name '" + pool.poolName + "' already exists.");
				return;
			}
			pools[pool.poolName] = pool;
		}

		internal void Remove(SpawnPool pool)
		{
			if (pools.TryGetValue(pool.poolName, out SpawnPool p) && ReferenceEquals(p, pool)) pools.Remove(pool.poolName);
		}
	}

	// SpawnPool.prefabs: the pool's prefabs by name.
	public class PrefabsDict
	{
		readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();

		public Transform this[string key]
		{
			get
			{
				if (prefabs.TryGetValue(key, out Transform p)) return p;
				throw new KeyNotFoundException("A Prefab with the name '" + key + "' not found.");
			}
		}

		internal void Add(string name, Transform prefab) { prefabs[name] = prefab; }
	}
}
