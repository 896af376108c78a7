/*
 * Drives a jumping enemy. Once activated, it calls Jump on a randomized repeating timer. Jump
 * raycasts below the enemy for ground and, if it finds some, launches the rigidbody either in a
 * small random sideways hop or in a stronger jump along the linked enemy script's direction
 * vector. Update returns the animation to idle once a jump has slowed down outside water.
 * Activate, Deactivate and Killed each cancel pending coroutines and invokes, so calling Activate
 * again restarts the timer instead of stacking a second one.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class JumperNew : MonoBehaviour {

 
	public bool evilVersion;
	public bool jumping;
	
	//Values
	public float idleVel;
	public float blendAnim;
	public float jumpForce;
	
	public float jumpTime;
	public float jumpStart;
	//Layer
	public LayerMask layerToTest;
	
	//Particles
	
	public ParticleSystem hitParticle;
	public ParticleSystem jumpParticle;
	
	//Sounds
	public AudioSource jumpLowSound;
	public AudioSource jumpHighSound;
	
	//Other Stuff
	public Transform effectColliderSmall;
	public ParticleSystem particleIdle;
	public Transform jumperMesh;
	public Animation jumperAnim;
	
	//Get Enemy script
	public EnemyScript linktoEnemyScript;
	public RaycastHit2D hit;

	public void Awake (){
		// In the evil variant, every animation state plays at three times normal speed.
		if(evilVersion){
		foreach(AnimationState state in jumperAnim){
				state.speed = 3;
			}
		}
	}
	public void Activate (){
		jumperAnim.Play("idle");
		particleIdle.Play();
		StopAllCoroutines();
		CancelInvoke();
		// First jump after a random delay between 0 and jumpStart, then repeating at an interval
		// between jumpStart and jumpTime, picked once per activation; e.g. jumpStart 1 and
		// jumpTime 3 might give a first jump at 0.4 s, then one every 2.2 s.
		InvokeRepeating("Jump", Random.Range(0f, jumpStart), Random.Range(jumpStart, jumpTime));
		 
	}
	
	public void Deactivate (){
		particleIdle.Stop();
		particleIdle.Clear();
		StopAllCoroutines();
		CancelInvoke();
	}
	
	public void Killed (){
				StopAllCoroutines();
		CancelInvoke();
	}
	
	public void Jump () {
	
		// Casts 1.5 units straight down from one unit below the enemy's position; only colliders
		// on layerToTest count as ground.
		hit = Physics2D.Raycast(new Vector2(linktoEnemyScript.thisTransform.position.x, linktoEnemyScript.thisTransform.position.y-1), -Vector3.up, 1.5f,  layerToTest);
				
		if (hit){
			jumperAnim.Play("jump");
			jumping = true;
			
			// A low random hop is chosen when the player is more than 20 units away by
			// CheckDistance or not above the enemy.
			if (linktoEnemyScript.CheckDistance() > 20 || linktoEnemyScript.playerTrans.position.y <= linktoEnemyScript.thisTransform.position.y){
							jumpLowSound.pitch = Random.Range(1,1.2f);
							jumpLowSound.Play();
							jumpParticleEffect();
							// The integer overload excludes the upper bound, so this gives 0 or 1
							// with equal chance.
							int rndLeRig = Random.Range(0,2);
							if (rndLeRig == 0){
							linktoEnemyScript.thisRigidbody.velocity = new Vector3(-5,7,0); //left
						}
						if (rndLeRig == 1){
							linktoEnemyScript.thisRigidbody.velocity = new Vector3(5,7,0); // right
						}
			}
			else {
						jumpHighSound.Play();
							jumpParticleEffect();
							Vector3 velocityPush = linktoEnemyScript.CheckDirection();
							velocityPush = velocityPush.normalized; 
						// Horizontal speed is half the vertical; e.g. direction (0.6, 0.8) with
						// jumpForce 10 gives velocity (3, 8).
						linktoEnemyScript.thisRigidbody.velocity = new Vector3(velocityPush.x*jumpForce/2, velocityPush.y*jumpForce, 0);
			}
			
		}
	
		else{
			if(linktoEnemyScript.isUnderWater == true){
				linktoEnemyScript.thisRigidbody.AddForce(new Vector2(0,0.1f));
				PoolManager.Pools["EssentialParticlePool"].Spawn(effectColliderSmall, linktoEnemyScript.thisTransform.position, Quaternion.identity);
			}
		}
	}
			
		
	
	public void Update () {
	
	
	if (linktoEnemyScript.isactive){
		// The jumping flag limits this to once per jump, and it is skipped underwater.
		if (linktoEnemyScript.thisRigidbody.velocity.magnitude < idleVel && jumping == true && linktoEnemyScript.isUnderWater == false){
			jumperAnim.CrossFade("idle", blendAnim);
			jumping = false;
		}
	}
	

	
	}
	
	
	public IEnumerator Idle () {
		yield break;
	}
	
	public void PlayerHit () {

		jumperAnim.Play("playerhit");
		PoolManager.Pools["Jumper"].Spawn(hitParticle,  linktoEnemyScript.thisTransform.position, Quaternion.identity);
	
	}
	
	public void jumpParticleEffect () {
		if(linktoEnemyScript.isUnderWater == false){
			PoolManager.Pools["Jumper"].Spawn(jumpParticle, linktoEnemyScript.thisTransform.TransformPoint(0, -0.88f, -0.1f), Quaternion.identity);
		}
	}
	
	public IEnumerator Rotate (float startRot, float endRot, float time) {
		float i = 0;
		float rate = 1/time;
		while (i < 1.0f) {
			        i += Time.deltaTime * rate;
			        // i climbs from 0 to 1 over time seconds; the yield is skipped on the last
			        // step so the coroutine ends in the frame it reaches 1.
			        linktoEnemyScript.thisTransform.eulerAngles = new Vector3(0, Mathfx.Berp(startRot, endRot, i),0);
			        if (i < 1.0f){
			        	yield return null;
			        }
		}
	}
	
	public void OnWaterEnter () {

	}
	
	public void OnWaterExit () {
		jumperAnim.CrossFade("idle", blendAnim);
	}
	
	
	public void Hit () {
			jumperAnim.Play("hit");
	}
	
	public IEnumerator RotateHit ( float startRot, float time) {
		float i = 0; 
		float rate = 1/time;
		while (i < 1.0f) {
			        i += Time.deltaTime * rate;
			        
			        if (i < 1.0f){
			        	yield return null;
			        }
		}	
	}
}
