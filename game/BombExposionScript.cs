/*
 * When spawned from a pool, it plays the particle system and its children, then despawns itself
 * from the "PoolManager" pool after 0.6 seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BombExposionScript : MonoBehaviour {
	
	public ParticleSystem thisParticle;

	public void OnSpawned () {
		
		thisParticle.Play(true);
		StartCoroutine(DeSpawn());
	}
	
	public IEnumerator DeSpawn () {
		yield return new WaitForSeconds(0.6f);
		PoolManager.Pools["PoolManager"].Despawn(transform);
	}
}
