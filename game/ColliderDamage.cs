/*
 * Applies the configured damage, stun and fling to the player, and optionally to enemies, when a
 * 2D collision starts. It also spawns a pooled particle effect at every contact point. Start
 * caches the transform and the player controller and hides any linked lightning. SetLightning can
 * show that lightning for 0.75 seconds.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class ColliderDamage : MonoBehaviour
{
	public float playerDamage;

	public bool playerStun;

	public float playerStunTime;

	public bool playerFling;

	public float playerFlingForce;

	public bool damageEnemy;

	public bool superExplosion;

	public float screenShakeIntensity;

	public float screenShakeAttenuation;

	public string effectsPool;

	public ParticleSystem collisionParticle;

	private Transform thisTransform;

	public PlayerController linktoPlayerController;

	public Lightning linktoLightning;

	public virtual void Start()
	{
		this.thisTransform = this.transform;
		this.linktoPlayerController = (PlayerController)UnityEngine.GameObject.Find("Player").GetComponent("PlayerController");
		if (this.linktoLightning)
		{
			this.linktoLightning.SetActive(false);
			this.linktoLightning.enabled = false;
		}
	}

	public virtual void OnCollisionEnter2D(Collision2D collision)
	{
		if (collision.collider.CompareTag("Player"))
		{
			this.linktoPlayerController.DoDamage(this.playerDamage, this.thisTransform.position, this.playerStun, this.playerStunTime, this.playerFling, this.playerFlingForce);
			// Screen shake runs only for a positive intensity; zero or a negative value skips it.
			if (!(this.screenShakeIntensity <= 0f))
			{
				this.linktoPlayerController.CameraShake(this.screenShakeIntensity, this.screenShakeAttenuation, true);
			}
		}
		if (this.damageEnemy)
		{
			// Enemies receive a damage type of 5 along with the same values the player gets.
			if ((EnemyScript)collision.collider.GetComponent(typeof(EnemyScript)))
			{
				((EnemyScript)collision.collider.GetComponent(typeof(EnemyScript))).DoDamage(this.playerDamage, this.thisTransform.position, this.playerStun, this.playerStunTime, this.playerFling, this.playerFlingForce, 5);
			}
		}
		// Particles are spawned at the contacts whether or not anything was damaged.
		ContactPoint2D[] contacts = collision.contacts;
		int i = 0;
		while (i < contacts.Length)
		{
			ContactPoint2D contactPoint = contacts[i];
			this.SpawnParticle(contactPoint.point);
			i++;
		}
	}

	public virtual void SpawnParticle(Vector2 pos)
	{
		if (this.collisionParticle)
		{
			// Particles go into the pool named by effectsPool, at a z of -1 with no rotation.
			PoolManager.Pools[this.effectsPool].Spawn(this.collisionParticle, new Vector3(pos.x, pos.y, -1f), Quaternion.identity);
		}
	}

	public virtual IEnumerator SetLightning()
	{
		this.linktoLightning.SetActive(true);
		this.linktoLightning.enabled = true;
		yield return new UnityEngine.WaitForSeconds(0.75f);
		this.linktoLightning.SetActive(false);
		this.linktoLightning.enabled = false;
	}

	public virtual void Main()
	{
	}
}
