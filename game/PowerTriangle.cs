/*
 * Collectible door key whose pickup is saved per level. Start removes "night" from the scene name,
 * so a scene and its "night" variant share one save key made of the level name plus the object
 * name. If that key is already set, Start destroys the object. A PlayerTrigger contact only plays
 * particles. Any other collider collects the key: it spawns pooled effects, increments and saves
 * GameClass.doorKeys, and marks this key as collected.
 */
using System;
using UnityEngine;

[Serializable]
public class PowerTriangle : MonoBehaviour
{
	public string levelName;
	
	public Transform clip;
	public Transform thisTransform;
	
	public ParticleSystem keyGetParticle;
	
	public PlayerController linkToPlayerController;
	public ParticleSystem particles;
	
	public virtual void Start()
	{
		// Example: a scene named "Forestnight" gives levelName "Forest".
		levelName = Application.loadedLevelName.Replace("night", string.Empty);
		
		if(SaveClass.Check(levelName + this.name))
		{
			Destroy(this.gameObject);
		}
		
		linkToPlayerController = (PlayerController) GameObject.Find ("Player").GetComponent ("PlayerController");
	}
	
	public virtual void OnTriggerEnter2D(Collider2D trigger)
	{
		if(trigger.CompareTag("PlayerTrigger"))
		{
			particles.Play();
		}
		else
		{
			PoolManager.Pools["EssentialParticlePool"].Spawn(keyGetParticle, new Vector3(thisTransform.position.x, thisTransform.position.y, 0), thisTransform.rotation);
			PoolManager.Pools["PlayerPool"].Spawn(clip, new Vector3(thisTransform.position.x, thisTransform.position.y, 0), Quaternion.identity);
			
			GameClass.doorKeys++;
			linkToPlayerController.ShowHUD(5f, 2);
			
			SaveClass.SetInt("DoorKeys", GameClass.doorKeys);
			SaveClass.SetInt(levelName + this.name, 1);
		
			Destroy(this.gameObject);
		}
	}
	
	public virtual void OnTriggerExit2D(Collider2D trigger)
	{
		if(trigger.CompareTag("PlayerTrigger"))
		{
			particles.Stop();
		}
	}
}
