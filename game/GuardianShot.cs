/*
 * Runs a pooled shot. On each spawn it replays its sound, resets color and animation, sets its
 * velocity along its local up times vel, and schedules KillMe after killTime. While alive it
 * widens along x every physics step and damages the player on contact. KillMe plays the end
 * animation. DeSpawnShot waits, spawns the explosion and sound, restores rotation and scale, then
 * returns the shot to its pool.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GuardianShot : MonoBehaviour {

public  string  pool  ;						//Pool que se usa para el reciclaje
public  string  explosionPool  ;
public  string  soundPool  ;						//Pool que se usa para el reciclaje

private  float  zLimit  ;
public  float  vel  ;
private  float  rot  ;
private  int  live  ;

public  float  waitToDesapwn  ;
public  float  killTime  ;

public PlayerController  linktoPlayerController  ;

public  ParticleSystem  explosion  ;			//Despawn particle
public  Transform  soundStart  ;	
public  bool  audioPlay  ;
public  AudioSource audioS;	
public  Transform  soundKill  ;	
public ParticleSystem thisParticle;

private  Transform  thisTransform  ;
private  Transform  trailtransform  ;
private  Rigidbody2D  missilerigid  ;


public  float  playerDamage  ;			
public  bool  playerStun  ;			
public  float  playerStunTime  ;			
public  bool  playerFling  ;			
public  float  playerFlingForce  ;			

public  bool  damageEnemy  ;			
public  int  damageType  ;			
public  int  playerBlock  ;			

public  Vector3  originalSize  ;			
public  float  resizeRate  ;			
public  Color  startColor  ;			
public  Renderer  rend  ;					
public  Animation  anim  ;		

void  Awake  (){			
		missilerigid = GetComponent(typeof(Rigidbody2D)) as Rigidbody2D;
		thisTransform = transform;
		linktoPlayerController = (PlayerController) GameObject.Find("Player").GetComponent("PlayerController");

		// Pool names left blank fall back to these defaults.
		if (explosionPool == "") {
			explosionPool = "EssentialParticlePool";
		}
		
		if (soundPool == "") {
			soundPool = "EnemySound";
		}
		
		if (audioPlay) {
			audioS = GetComponent(typeof(AudioSource)) as AudioSource;	
		}
				
		if (GetComponent(typeof(ParticleSystem)) as ParticleSystem) {
			thisParticle = GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		}

		// Captured once, so DeSpawnShot can undo the widening from FixedUpdate before reuse.
		originalSize = thisTransform.localScale;
	}
	
	void  OnSpawned  (){			
		if (audioS) {
			audioS.Play();
		}

		rend.material.color = startColor;
		anim.Play("GuardianShotStop");
		// Local up scaled by vel, turned into world space.
		missilerigid.velocity = thisTransform.TransformDirection(Vector3.up * vel);     //nos movemos a la velocidad promocionada
		Invoke("KillMe", killTime);
	}
	
	void OnTriggerEnter2D  (  Collider2D collision  )
	{
		if (collision.tag == "Player"){
			linktoPlayerController.DoDamage (playerDamage, thisTransform.position, playerStun, playerStunTime, playerFling, playerFlingForce );
		}
	}
	
	//FixedUpdate runs at the same speed as the physics system so this is ideal for speed related code.
	void  FixedUpdate  () {
	    // Grows by resizeRate per physics step: 0.01 at 50 steps per second widens it by 0.5 per
	    // second.
	    thisTransform.localScale = thisTransform.localScale + new Vector3(resizeRate,0,0);
	    }
	    
	void KillMe(){
		anim.Play("GuardianShot");
	}
	
	public IEnumerator  DeSpawnShot  () {
		// Cancels the pending KillMe, so a shot despawned early does not replay its end animation.
		CancelInvoke();
	    yield return new WaitForSeconds(waitToDesapwn);
		if (explosion) {
			PoolManager.Pools[explosionPool].Spawn (explosion, thisTransform.position, thisTransform.rotation);
		}
		
		if (soundKill){
			PoolManager.Pools[soundPool].Spawn (soundKill, thisTransform.position, thisTransform.rotation);
		}
		
		if (audioS) {
			audioS.Stop();
		}
		
		if (thisParticle) {
			thisParticle.Clear(false);
		}
		
		// Rotation and scale are reset before despawn, so the next spawn starts from the prefab's
		// state.
		thisTransform.eulerAngles = new Vector3(0,0,0);
		thisTransform.localScale = originalSize; 
		PoolManager.Pools[pool].Despawn (this.transform);
	}

}
