/*
 * Gives a pooled lava particle a fixed lifetime. When the pool spawns this instance, it schedules
 * DespawnThis after `timer` seconds. DespawnThis leaves an effect at the current spot and returns
 * the instance to the `poolName` pool.
 */
using UnityEngine;

[System.Serializable]
public class LavaParticleCollider : MonoBehaviour
{
		public float timer;
		public Transform spawnEffect;
		public string poolName;
		private Transform thisTransform;

		public virtual void  Start()
		{
				thisTransform = (Transform)GetComponent(typeof(Transform));
		}

		public virtual void  OnSpawned()
		{
				Invoke("DespawnThis", timer);
		}

		public virtual void  DespawnThis()
		{
				PoolManager.Pools["EssentialParticlePool"].Spawn(spawnEffect, thisTransform.position, Quaternion.identity);
				PoolManager.Pools[poolName].Despawn(thisTransform);
		}

		public virtual void  Main()
		{
		}
}
