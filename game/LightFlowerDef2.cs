/*
 * A single-use energy flower: any 2D trigger contact spawns a burst at z -9, restores the player's
 * life by energyPickUpBaseValue times energyTotal, and destroys the flower.
 */
using UnityEngine;

[System.Serializable]

public class LightFlowerDef2 : MonoBehaviour {
	
	public ParticleSystem flowerExplosion;
	
	public PlayerController linkToPlayerController;
	public Transform thisTransform;
	
	public virtual void Start() 
	{
		thisTransform = (Transform)GetComponent(typeof(Transform));
	}

	public virtual void OnTriggerEnter2D() 
	{
		
		PoolManager.Pools["EssentialParticlePool"].Spawn(flowerExplosion, new Vector3(thisTransform.position.x, thisTransform.position.y, -9f), thisTransform.rotation);
		// The player is looked up at contact time; this runs once per flower because the object is
		// destroyed right after.
		linkToPlayerController = (PlayerController)GameObject.Find("Player").GetComponent("PlayerController");
		linkToPlayerController.LifeUpdateFlower(GameClass.energyPickUpBaseValue*GameClass.energyTotal);
		Destroy(this.gameObject);
		
	}

	public virtual void Main() {}
}
