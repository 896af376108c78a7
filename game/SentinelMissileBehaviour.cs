/*
 * A pooled 2D missile that flies at a tagged target, damages what it hits and can be batted back
 * and forth. Awake finds the target, caches its PlayerController and fills in default pool names.
 * OnSpawned resets per-flight state, launches the missile and schedules KillMe after killTime.
 * FlingMissile sends it toward revertedTarget and FlingBackToPlayer returns it to the target. Each
 * of these flips reverted and the layer, pauses, then relaunches at revertVel[flingNumber].
 * DeSpawn spawns the effects and returns the missile to its pool.
 */
using System.Collections;
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using DarkTonic.MasterAudio;
using LanleLia.Utility;

[System.Serializable]
public class SentinelMissileBehaviour : MonoBehaviour
{

	public string pool;
	public string explosionPool;
	public string soundPool;
	public string revertPool;
	float zLimit = 0;
	public float vel;
	float rot;
	int live = 0;
	public float waitToDesapwn;
	public float killTime;
	public bool randomVel;
	public float randomVelMin;
	public float randomVelMax;

	public string targetTag;
	public Transform targetTrans;
	public PlayerController linktoPlayerController;

	public float maxVelocity;
	float sqrMaxVelocity;

	public ParticleSystem explosion;
	public ParticleSystem revertParticle;
	public Transform missileSound;
	public Transform soundStart;
	public bool audioPlay;
	public AudioSource audioS;
	public Transform soundKill;

	public ParticleSystem thisParticle;

	Transform thisTransform;
	Transform trailtransform;
	Rigidbody2D missilerigid;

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
	public int layerNormal;
	public int layerReverted;
	public int flingTotal;
	public int flingNumber;
	public float[] revertVel;
	
	public Transform revertedTarget;

	// Use this for initialization
	public virtual void  Awake (){
		GameObject searchTarget = GameObject.FindWithTag (targetTag);


		if(searchTarget)
			{
				targetTrans = searchTarget.transform;
			}

		missilerigid = (Rigidbody2D)GetComponent(typeof(Rigidbody2D));
		thisTransform = transform;
		// A target with targetTag must exist when Awake runs, because targetTrans is used here
		// without a check.
		linktoPlayerController = (PlayerController)targetTrans.GetComponent("PlayerController");


		// Empty pool names fall back to fixed defaults, so prefabs only need to set them to
		// override.
		if(explosionPool == "")
			{explosionPool = "EssentialParticlePool";}
		if(soundPool == "")
			{soundPool = "EnemySound";}
		if(audioPlay == true)
			{audioS = (AudioSource)GetComponent(typeof(AudioSource));}
		if((ParticleSystem)GetComponent(typeof(ParticleSystem)))
			{thisParticle = (ParticleSystem)GetComponent(typeof(ParticleSystem));}
	}

	public virtual void  OnSpawned (){
		if(randomVel == true)
			{
			vel = Random.Range (randomVelMin, randomVelMax);
			}


		if(audioS) {audioS.Play ();}; 
		// Pooled missiles are reused, so layer, fling count and reverted state are reset on every
		// spawn.
		gameObject.layer = layerNormal;
		flingNumber = 0;
		reverted = false;
		// Velocity comes from the spawn rotation's forward, and the Vector3-to-Vector2 conversion
		// keeps only its x and y. For that reason the euler reset below happens after this line.
		missilerigid.velocity = thisTransform.TransformDirection( Vector3.forward*vel);
		// Caps the flight time. Any fling cancels this and schedules it again.
		Invoke("KillMe", killTime);
		thisTransform.eulerAngles = new Vector3(0, 0, 0);
		}

	public virtual void  OnCollisionEnter2D ( Collision2D collision  ){


		if(collision.collider.CompareTag ("Player")){

				linktoPlayerController.DoDamage(playerDamage, thisTransform.position, playerStun, playerStunTime, playerFling, playerFlingForce);
				// A playerBlock of 0 means no block.
				if(playerBlock != 0)
					{linktoPlayerController.Block (playerBlock);}
				StartCoroutine(DeSpawn());
			}

		else if(((EnemyScript)collision.gameObject.GetComponent(typeof(EnemyScript))) &&reverted == true){
				// Enemies without RepelShot take damage. Ones with RepelShot bounce the missile
				// back until flingNumber reaches flingTotal. With flingTotal 2, the bounce after
				// the first fling (flingNumber 1) returns it, and at flingNumber 2 the enemy is
				// damaged.
				if(((RepelShot)collision.gameObject.GetComponent(typeof(RepelShot))) == null)
					{

								((EnemyScript)collision.collider.GetComponent(typeof(EnemyScript))).DoDamage(playerDamage, thisTransform.position, playerStun, playerStunTime, playerFling, playerFlingForce, damageType);
								StartCoroutine(DeSpawn());
					
					}
				else if(flingNumber >= flingTotal)
					{
								((EnemyScript)collision.collider.GetComponent(typeof(EnemyScript))).DoDamage(playerDamage, thisTransform.position, playerStun, playerStunTime, playerFling, playerFlingForce, damageType);
								StartCoroutine(DeSpawn());
					}
				else
					{
						StartCoroutine (FlingBackToPlayer());
					}

			}
		else
			{

			StartCoroutine(DeSpawn());
			}

	}

	public virtual IEnumerator  FlingMissile (){
		// Acts only on a missile that is not yet reverted, so repeated calls during the pause do
		// nothing.
		if(reverted == false)
			{

				PoolManager.Pools["PlayerPool"].Spawn (missileSound, thisTransform.position, Quaternion.identity);
				flingNumber += 1;

				// Cancels the pending KillMe so the missile cannot despawn during the pause. It is
				// scheduled again once the pause ends.
				CancelInvoke();
				reverted = (true);
				gameObject.layer = layerReverted;
				Vector2 tempVelocity = new Vector2();
				missilerigid.velocity = new Vector3 (0, 0);
				PoolManager.Pools[revertPool].Spawn (revertParticle, new Vector3 (thisTransform.position.x, thisTransform.position.y, -10), thisTransform.rotation);
				yield return new WaitForSeconds(pauseOnRevert);
				// Waits one extra frame after the pause before aiming.
				yield return null;
				Invoke("KillMe", killTime);
				tempVelocity = (Vector2)revertedTarget.position - (Vector2)thisTransform.position;
				// flingNumber was already incremented, so the first fling reads revertVel[1] and
				// element 0 is never used here. The array needs an entry for the highest fling
				// count reached.
				missilerigid.velocity = tempVelocity.normalized * revertVel[flingNumber];

				thisTransform.eulerAngles = new Vector3(0, 0, 0);
			}

	}

	public virtual IEnumerator  FlingBackToPlayer (){
		// Only a reverted missile can be sent back, and doing so clears reverted so it can hit the
		// player again.
		if(reverted == true)
			{
				PoolManager.Pools["PlayerPool"].Spawn (missileSound, thisTransform.position, Quaternion.identity);
				flingNumber += 1;
				
				CancelInvoke();
				reverted = (false);
				gameObject.layer = layerNormal;
				Vector2 tempVelocity = new Vector2();
				missilerigid.velocity = new Vector3 (0, 0);
				PoolManager.Pools[revertPool].Spawn (revertParticle, new Vector3 (thisTransform.position.x, thisTransform.position.y, -10), thisTransform.rotation);
				yield return new WaitForSeconds(pauseOnRevert);
				yield return null;
				Invoke("KillMe", killTime);
				// Aims at the target's current position, not at where the missile was fired from.
				tempVelocity = (Vector2)targetTrans.position - (Vector2)thisTransform.position;
				missilerigid.velocity = tempVelocity.normalized * revertVel[flingNumber];
				thisTransform.eulerAngles = new Vector3(0, 0, 0);
			}
	}

	public virtual  void  KillMe (){
			StartCoroutine(DeSpawn());
	}

	public virtual IEnumerator DeSpawn (){ 
		// Stops a pending KillMe so the lifetime timer does not start a second DeSpawn.
		CancelInvoke();
		yield return new WaitForSeconds(waitToDesapwn);

			if(explosion) {PoolManager.Pools[explosionPool].Spawn(explosion, thisTransform.position, thisTransform.rotation);}
			if(soundKill) {PoolManager.Pools[soundPool].Spawn(soundKill, thisTransform.position, thisTransform.rotation);}


	
			if(audioS) {audioS.Stop ();}; 
			// Clear(false) empties only this particle system, not its children, before the missile
			// goes back to the pool.
			if(thisParticle) {thisParticle.Clear(false);}; 
			thisTransform.eulerAngles = new Vector3(0, 0, 0);

			// Returns the missile to the pool named by pool, and OnSpawned resets it when it is
			// next taken out.
			PoolManager.Pools[pool].Despawn (transform);

	}

	/// <summary>
	/// FlingMissile aims at this transform, so it has to be assigned before a fling.
	/// </summary>
	public virtual  void  AssignOrigin ( Transform trn  ){
		revertedTarget = trn;
	}
}
