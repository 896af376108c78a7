/*
 * Pooled ice projectile that grows its trigger and returns itself to IcePool. Awake caches
 * components and the Player's controller. Each OnSpawned restarts the particles, resets the radius
 * to 0.5, starts Enlarge and a three-second Explode timer, and launches the object upward. A
 * Player touching the trigger gets Block(4).
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class SnowFlake : MonoBehaviour
{
	public SphereCollider col;
	public float scale;
	public float endScale;
	public float time;
	public ParticleSystem partSystem;
	
	private Transform thisTransform;
	private Rigidbody thisRigidbody;
	
	public PlayerController linkToPlayerController;
	
	
	public virtual void Awake()
	{
		linkToPlayerController = (GameObject.Find("Player").GetComponent("PlayerController") as PlayerController);
		partSystem = GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		col = GetComponent(typeof(SphereCollider)) as SphereCollider;
		thisTransform = transform;
		thisRigidbody = GetComponent(typeof(Rigidbody)) as Rigidbody;
		//assign the small size
		col.radius = 0.5f;
	}
	
	public virtual void OnSpawned()
	{
		(GetComponent(typeof(ParticleSystem)) as ParticleSystem).Play();
		col.radius = 0.5f;
		StartCoroutine(Enlarge(endScale, time));
		
		// Velocity uses the rotation the object spawned with, since the rotation is reset only
		// afterwards; the speed is 20 units per second along local up.
		thisRigidbody.velocity = thisTransform.TransformDirection(Vector3.up*20f);
		
		StartCoroutine(Explode());
		
		thisTransform.eulerAngles = new Vector3(0, 0, 0);
	}
	
	public virtual IEnumerator Enlarge(float endSize, float time)
	{
		float i = 0;
		float rate = 1f/time;
		while (i < 1)
		{
			i += Time.deltaTime * rate;
			//Game scale
			col.radius = Mathf.Lerp(col.radius, endSize, i);
			yield return null;
		}
	}
	
	public virtual void OnTriggerEnter(Collider trigger)
	{
		if (trigger.gameObject.tag == "Player")
		{
			linkToPlayerController.Block(4);
		}
	}
	
	public virtual IEnumerator Explode()
	{
		yield return new WaitForSeconds(3f);
		(GetComponent(typeof(ParticleSystem)) as ParticleSystem).Stop();
		(GetComponent(typeof(ParticleSystem)) as ParticleSystem).Clear(); 
		//the Pool positions the object out of the game area
		PoolManager.Pools["IcePool"].Despawn(transform);
	}
}
