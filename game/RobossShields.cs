/*
 * Spawns follow-up explosions on the player while something stays inside its trigger.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RobossShields: MonoBehaviour
{
	public GameObject shockObj;
	
	public ParticleSystem shockParticle;
	public AudioSource shotAudio;
	public float distance;
	
	public float attackDistance;
	
	public PlayerController linktoPlayerController;
	public Transform thisTransform;
	
	public float playerDamage;
	public bool playerStun;
	public float playerStunTime;
	public bool playerFling;
	public float playerFlingForce;
	
	
	public bool canAttack;
	public float attackInterval;
	
	public float canFollowAttackInterval;

	public Transform mechUridiumTarget;
	
	public bool continueAttack;
	public float startTime;
	
	public virtual void  Start (){
		startTime = 0;
		continueAttack = false;
		canAttack = true;
		linktoPlayerController = (PlayerController)GameObject.Find("Player").GetComponent("PlayerController");
	}

	public virtual void  Update (){
		startTime += Time.deltaTime;
		
		if (continueAttack){
			// Each volley lasts six intervals, so this restarts one as the previous ends. An
			// interval of 0.5 gives a new volley every 3 s.
			if (startTime > canFollowAttackInterval * 6){
				StartCoroutine(FollowExplosions());
				startTime = 0;
			}
		}
	}

	
	public virtual void  OnTriggerEnter2D (){
		continueAttack = true;
		// Entering starts a volley at once. Resetting startTime stops Update from launching an
		// overlapping one straight away.
		StartCoroutine(FollowExplosions());
		startTime = 0;
	}
	
	public virtual void  OnTriggerExit2D (){
		// Exiting stops new volleys, but a volley already running finishes all six spawns.
		continueAttack = false;
	}
		
	public virtual IEnumerator  FollowExplosions (){
		for (int i = 0; i < 6; i++){
			// Each spawn lands where the player is at that moment, not where they entered.
			PoolManager.Pools["MechUridiumPool"].Spawn(mechUridiumTarget, linktoPlayerController.thisTransform.position, Quaternion.identity);
			
			yield return new WaitForSeconds (canFollowAttackInterval);
		}
	}

	public virtual void  Main (){
	}
}
