/*
 * A pooled enemy projectile on 2D physics that flies straight. Awake caches the tagged target's
 * PlayerController, the rigidbody, and the optional audio and particles, and fills empty pool
 * names with defaults. OnSpawned launches it along its forward axis and schedules KillMe after
 * killTime. A hit on the player damages it through the cached controller. A hit on an EnemyScript
 * deals damage only if the missile was reversed or damageEnemy is set, and every collision starts
 * DeSpawn. FlingMissile, when allowed, pauses the missile once and sends it back. DeSpawn spawns
 * the explosion and sound from their pools and returns the missile to its pool.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EnemyMissileBehaviour : MonoBehaviour
{
	public string pool;
	public string explosionPool;
	public string soundPool;
	private float zLimit;
	public float vel;
	private float rot;
	private int live;
	public float waitToDesapwn;
	public float killTime;
	public bool randomVel;
	public float randomVelMin;
	public float randomVelMax;
	public string targetTag;
	public Transform targetTrans;
	public PlayerController linktoPlayerController;
	public float maxVelocity;
	private float sqrMaxVelocity;
	public ParticleSystem explosion;
	public Transform soundStart;
	public bool audioPlay;
	public AudioSource audioS;
	public Transform soundKill;
	public ParticleSystem thisParticle;
	private Transform thisTransform;
	private Transform trailtransform;
	private Rigidbody2D missilerigid;
	public float playerDamage;
	public bool playerStun;
	public float playerStunTime;
	public bool playerFling;
	public float playerFlingForce;
	public bool damageEnemy;
	public int damageType;
	public int playerBlock;
	public bool reversable;
	public bool reverted;
	public float pauseOnRevert;

	public void Awake ()
	{
		GameObject target = GameObject.FindWithTag(targetTag);
		if (target)
			targetTrans = target.transform;
		missilerigid = GetComponent(typeof(Rigidbody2D))as Rigidbody2D;
		thisTransform = transform;
		if (targetTrans)
			linktoPlayerController =(targetTrans. GetComponent("PlayerController")as PlayerController);
		// Only an exactly empty string is replaced with the default; a null name is left as it is.
		if (explosionPool == String.Empty)
			explosionPool = "EssentialParticlePool";
		if (soundPool == String.Empty)
			soundPool = "EnemySound";
		if (audioPlay)
			audioS = GetComponent(typeof(AudioSource))as AudioSource;
		if (GetComponent(typeof(ParticleSystem)))
			thisParticle = GetComponent(typeof(ParticleSystem))as ParticleSystem;
	}



	public void OnSpawned ()
	{
		if (randomVel)
			vel = UnityEngine.Random.Range(randomVelMin, randomVelMax);
		if (audioS)
			audioS.Play();
		// Setting layer 11 on every spawn undoes the layer 23 that FlingMissile set during an
		// earlier use of this pooled object.
		gameObject.layer = 11;
		reverted = false;
		// The Vector2 cast drops z, so only the x and y parts of the rotated forward axis become
		// velocity.
		missilerigid.velocity = (Vector2)thisTransform.TransformDirection(Vector3.forward*vel);
		Invoke("KillMe", killTime);
		// Rotation is zeroed only after the velocity is set, so the launch direction comes from
		// the spawn rotation.
		thisTransform.eulerAngles = new Vector3(0, 0, 0);
	}



	public void OnCollisionEnter2D ( Collision2D collision )
	{
		// The damage goes to the controller cached in Awake from the tagged target, not to a
		// component read from the collider.
		if (collision.collider. CompareTag("Player"))
		{
			linktoPlayerController.DoDamage(playerDamage, thisTransform.position, playerStun, playerStunTime, playerFling, playerFlingForce);
			if (playerBlock != 0)
				linktoPlayerController.Block(playerBlock);
		}
		else 
			if ((collision.gameObject. GetComponent(typeof(EnemyScript))as EnemyScript))
				if (reverted == true || ((collision.gameObject. GetComponent(typeof(EnemyScript))as EnemyScript))&& damageEnemy == true)
					(collision.collider. GetComponent(typeof(EnemyScript))as EnemyScript).DoDamage(playerDamage, thisTransform.position, playerStun, playerStunTime, playerFling, playerFlingForce, damageType);
		// DeSpawn starts on every collision, whatever was hit and whether or not damage was dealt.
		StartCoroutine(DeSpawn());
	}



	public IEnumerator FlingMissile ()
	{
		if (reversable == true && reverted == false)
		{
			// CancelInvoke drops the pending KillMe, so the reversed flight gets a fresh killTime
			// from the moment it resumes.
			CancelInvoke();
			reverted = true;
			gameObject.layer = 23;
			Vector2 tempVelocity = missilerigid.velocity;
			missilerigid.velocity = new Vector3(0, 0);
			// The missile hangs still for pauseOnRevert seconds, plus one more frame from the next
			// yield, before it moves again.
			yield return new WaitForSeconds(pauseOnRevert);
			yield return null;
			Invoke("KillMe", killTime);
			// The stored velocity is mirrored; for example, (3,-4) becomes (-3,4).
			missilerigid.velocity = -tempVelocity;
			thisTransform.eulerAngles = new Vector3(0, 0, 0);
		}
	}



	public void KillMe ()
	{
		StartCoroutine(DeSpawn());
	}



	public IEnumerator DeSpawn ()
	{
		// Cancelling here stops a pending KillMe, so a DeSpawn started by a collision is not
		// followed by a second one.
		CancelInvoke();
		yield return new WaitForSeconds(waitToDesapwn);
		if (explosion)
			PoolManager.Pools[explosionPool].Spawn(explosion, thisTransform.position, thisTransform.rotation);
		if (soundKill)
			PoolManager.Pools[soundPool].Spawn(soundKill, thisTransform.position, thisTransform.rotation);
		if (audioS)
			audioS.Stop();
		if (thisParticle)
			thisParticle.Clear(false);
		thisTransform.eulerAngles = new Vector3(0, 0, 0);
		PoolManager.Pools[pool].Despawn(transform);
	}



	public void Main ()
	{
	}
}
