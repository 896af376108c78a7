/*
 * A pooled homing projectile on 2D physics. Awake resolves the tagged target, its PlayerController
 * and the default pool names, and computes the squared speed cap. OnSpawned launches the missile
 * and starts the Killme coroutine by name. Each physics step pushes it along its facing and turns
 * it toward the target; after each frame LateUpdate caps its speed. Collisions damage the player
 * or enemies as in the non-homing missile, then despawn it. FlingMissile stops and restarts Killme
 * by name so the reversed flight gets a full killTime.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EnemyMissileBehaviourHome : MonoBehaviour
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
	public Vector2 relativeForce;
	public ParticleSystem explosion;
	public Transform soundStart;
	public bool audioPlay;
	public Transform soundKill;
	public Transform thisTransform;
	public Rigidbody2D missilerigid;
	public float playerDamage;
	public bool playerStun;
	public float playerStunTime;
	public bool playerFling;
	public float playerFlingForce;
	public bool damageEnemy;
	public int damageType;
	public bool reversable;
	public bool reverted;
	public float pauseOnRevert;
	public float rotSpeed;
	public Quaternion targetRot;

	public void Awake ()
	{
		GameObject target = GameObject.FindWithTag(targetTag);
		if (target)
			targetTrans = target.transform;
		if (explosionPool == String.Empty)
			explosionPool = "EssentialParticlePool";
		if (soundPool == String.Empty)
			soundPool = "EnemySound";
		// The controller comes from the tagged object, and every later player hit is applied to
		// it.
		if (targetTrans)
			linktoPlayerController =(targetTrans. GetComponent("PlayerController")as PlayerController);
		sqrMaxVelocity = maxVelocity*maxVelocity;
	}



	public void OnSpawned ()
	{
		if (randomVel)
			vel = UnityEngine.Random.Range(randomVelMin, randomVelMax);
		if (audioPlay)
			(GetComponent(typeof(AudioSource))as AudioSource).Play();
		gameObject.layer = 11;
		reverted = false;
		missilerigid.velocity = (Vector2)thisTransform.TransformDirection(Vector3.forward*vel);
		// The coroutine is started by name because FlingMissile stops it with
		// StopCoroutine("Killme"), and that call only finds coroutines that were started with a
		// string.
		StartCoroutine("Killme");
		thisTransform.eulerAngles = new Vector3(0, 0, 0);
	}



	public void FixedUpdate ()
	{
		// This is the facing in world space; the cast drops z, leaving the x and y direction of
		// the push.
		relativeForce = (Vector2)thisTransform.TransformDirection(Vector3.forward);
		// A force of 10 along the facing is added every step, so speed grows until LateUpdate caps
		// it.
		missilerigid.AddForce(new Vector2(relativeForce.x*10, relativeForce.y*10));
		if (targetTrans)
		{
			// The aim point takes the target's x and y with z fixed at -3, so the target's own z
			// does not change the heading.
			targetRot = Quaternion.LookRotation(new Vector3(targetTrans.position.x, targetTrans.position.y,(-3))-thisTransform.position);
			// Slerp turns part way each step; for example, rotSpeed 4 with a step of 0.02 covers
			// 8% of the remaining angle.
			thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation, targetRot, Time.deltaTime*rotSpeed);
		}
	}



	public void LateUpdate ()
	{
		Vector2 currentVelocity = missilerigid.velocity;
		if (currentVelocity.sqrMagnitude > sqrMaxVelocity)
		{
			// For example, a velocity of (6,8) has length 10; with maxVelocity 5 it becomes (3,4).
			missilerigid.velocity = currentVelocity.normalized*maxVelocity;
		}
	}



	public void OnCollisionEnter2D ( Collision2D collision )
	{
		// The two checks are not exclusive, so an object tagged Player that also has an
		// EnemyScript goes through both.
		if (collision.gameObject.tag == "Player")
			linktoPlayerController.DoDamage(playerDamage, thisTransform.position, playerStun, playerStunTime, playerFling, playerFlingForce);
		if ((collision.gameObject. GetComponent(typeof(EnemyScript))as EnemyScript))
			if (reverted == true || ((collision.gameObject. GetComponent(typeof(EnemyScript))as EnemyScript))&& damageEnemy == true)
			{
				(collision.collider. GetComponent(typeof(EnemyScript))as EnemyScript).DoDamage(playerDamage, thisTransform.position, playerStun, playerStunTime, playerFling, playerFlingForce, damageType);
			}
		// Every collision despawns the missile, whether or not damage was dealt.
		StartCoroutine(DeSpawn());
	}



	public IEnumerator FlingMissile ()
	{
		if (reversable == true && reverted == false)
		{
			// Stopping by name matches the string-started coroutine from OnSpawned.
			StopCoroutine("Killme");
			reverted = true;
			gameObject.layer = 23;
			// The Vector2 velocity widens with z = 0, and the negation then sends it straight
			// back.
			Vector3 tempVelocity = missilerigid.velocity;
			missilerigid.velocity = new Vector3(0, 0, 0);
			yield return new WaitForSeconds(pauseOnRevert);
			yield return null;
			// Killme restarts only after the pause, so the full killTime counts from when the
			// missile moves again.
			StartCoroutine("Killme");
			missilerigid.velocity = -tempVelocity;
			thisTransform.eulerAngles = new Vector3(0, 0, 0);
		}
	}



	public IEnumerator Killme ()
	{
		yield return new WaitForSeconds(killTime);
		StartCoroutine(DeSpawn());
	}



	public IEnumerator ActivateTrail ()
	{
		yield return new WaitForSeconds(0.3f);
	}



	public IEnumerator DeSpawn ()
	{
		yield return new WaitForSeconds(waitToDesapwn);
		if (explosion)
			PoolManager.Pools[explosionPool].Spawn(explosion, thisTransform.position, thisTransform.rotation);
		if (soundKill)
			PoolManager.Pools[soundPool].Spawn(soundKill, thisTransform.position, thisTransform.rotation);
		if (audioPlay)
			(GetComponent(typeof(AudioSource))as AudioSource).Stop();
		(GetComponent(typeof(ParticleSystem))as ParticleSystem).Clear();
		// The pool name has no default in Awake, so it must be set in the inspector.
		PoolManager.Pools[pool].Despawn(transform);
	}



	public void SmoothRotation ( Vector3 targetPos, float rotSpeed )
	{
		targetRot.y = targetPos.y;
		targetRot.x = targetPos.x;
		// FixedUpdate does its own inline version of this turn rather than calling this method.
		targetRot = Quaternion.LookRotation(targetPos-thisTransform.position);
		thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation, targetRot, Time.deltaTime*rotSpeed);
	}



	public void Main ()
	{
	}
}
