/*
 * An energy pickup that lasts at most 10 seconds after it spawns from its pool. Touching the
 * player spawns a burst and restores life by energyPickUpBaseValue times energyTotal. Any trigger
 * contact, player or not, clears the particles and returns the pickup to the pool.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FlowerPickUp : MonoBehaviour
{
	public ParticleSystem flowerExplosion;
	public PlayerController linkToPlayerController;
	
	private Transform thisTransform;
	
	public virtual void Awake() 
	{
		linkToPlayerController = (PlayerController)GameObject.Find("Player").GetComponent("PlayerController");
		thisTransform = (Transform)GetComponent(typeof(Transform));
	}

	public virtual void OnSpawned()
	{
		// The timer starts here so the 10-second limit applies to every reuse from the pool.
		StartCoroutine(DespawnParticle());
	}

	public virtual void OnTriggerEnter2D(Collider2D other) 
	{
		if(other.CompareTag("Player"))
		{
			PoolManager.Pools["EssentialParticlePool"].Spawn(flowerExplosion, 
			                                                 new Vector3(thisTransform.position.x,
			            thisTransform.position.y,-9f), thisTransform.rotation);
			linkToPlayerController.LifeUpdateFlower(GameClass.energyPickUpBaseValue*GameClass.energyTotal);
		}
		((ParticleSystem)GetComponent(typeof(ParticleSystem))).Clear(true);
		((ParticleSystem)GetComponent(typeof(ParticleSystem))).Stop(true);
		// Despawn sits outside the tag check, so contact with any trigger collider removes the
		// pickup.
		PoolManager.Pools["EssentialParticlePool"].Despawn(this.transform);
	}

	public virtual IEnumerator DespawnParticle() 
	{
		yield return new WaitForSeconds(10);
		((ParticleSystem)GetComponent(typeof(ParticleSystem))).Clear(true);
		((ParticleSystem)GetComponent(typeof(ParticleSystem))).Stop(true);
		PoolManager.Pools["EssentialParticlePool"].Despawn(this.transform);
	}

	public virtual void Main() {}
}
