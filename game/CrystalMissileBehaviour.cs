/*
 * Drives a pooled missile. Awake caches the rigidbody, the target's PlayerController and optional
 * audio and particles. OnSpawned launches the missile and schedules KillMe after killTime. A
 * collision or the timer leads to DeSpawn, which spawns effects and returns the object to the
 * named pool. FlingMissile can reverse a reversable missile once, and reverted then lets it damage
 * enemies.
 */
using System.Collections ;
using System.Collections.Generic ;
using UnityEngine ;

public class CrystalMissileBehaviour : MonoBehaviour {
	public string pool ;
	private float zLimit ;
	public float vel ;
	private float rot ;
	private int live ;

	public float waitToDesapwn ;
	public float killTime ;
	public bool randomVel ;
	public float randomVelMin ;
	public float randomVelMax ;

	public string targetTag ;
	public Transform targetTrans ;
	public PlayerController linktoPlayerController ;
	public float maxVelocity ;
	private float sqrMaxVelocity ;
	public ParticleSystem explosion ;
	public Transform soundStart ;
	public bool audioPlay ;
	public AudioSource audioS ;
	public Transform soundKill ;
	public ParticleSystem thisParticle ;
	private Transform thisTransform ;
	private Transform trailtransform ;
	private Rigidbody2D missilerigid ;
	public float playerDamage ;
	public bool playerStun ;
	public float playerStunTime ;
	public bool playerFling ;
	public float playerFlingForce ;
	public bool damageEnemy ;
	public int damageType ;
	public int playerBlock ;
	public bool reversable;
	public bool  reverted;
	public float pauseOnRevert ;


	public  virtual void  Awake (){

		GameObject g = GameObject.FindWithTag(targetTag);
		if(g)targetTrans = g.transform;
		missilerigid = (Rigidbody2D)GetComponent(typeof(Rigidbody2D));
		thisTransform = transform;
		if(targetTrans)linktoPlayerController = (PlayerController)targetTrans.GetComponent("PlayerController");

		if(audioPlay)audioS = (AudioSource)GetComponent(typeof(AudioSource));
		if(GetComponent(typeof(ParticleSystem)))thisParticle = (ParticleSystem)GetComponent(typeof(ParticleSystem)); 
	}

	public virtual void  OnSpawned (){
		if(randomVel) vel = Random.Range(randomVelMin,randomVelMax);

		if(audioS)audioS.Play();
		gameObject.layer=11;
		reverted=false;
		// The launch direction is the transform's local forward axis scaled by vel, so the spawn
		// rotation sets the heading.
		missilerigid.velocity=thisTransform.TransformDirection(Vector3.forward*vel);
		// The lifetime timer, which DeSpawn and FlingMissile clear with CancelInvoke.
		Invoke("KillMe",killTime);
	}

	public virtual void  OnCollisionEnter2D ( Collision2D collision ){
		if (collision.collider.CompareTag("Player")) {
			linktoPlayerController.DoDamage(playerDamage,thisTransform.position,playerStun,playerStunTime,playerFling,playerFlingForce);
			if(playerBlock!=0)linktoPlayerController.Block(playerBlock);

		} else {
			// Enemies take damage only when the missile has been reverted or damageEnemy is set;
			// either way the missile still despawns below.
			if(collision.gameObject.GetComponent(typeof(EnemyScript)) && reverted ||  collision.gameObject.GetComponent(typeof(EnemyScript)) && damageEnemy)((EnemyScript)collision.collider.GetComponent(typeof(EnemyScript))).DoDamage(playerDamage,thisTransform.position,playerStun,playerStunTime,playerFling,playerFlingForce,damageType);
		}
		StartCoroutine(DeSpawn());
	}

	public virtual IEnumerator FlingMissile (){
		if(reversable && !reverted){
			// Stops the pending KillMe so the pause cannot end the missile early; a fresh timer
			// starts after the pause.
			CancelInvoke();
			reverted=true;
			gameObject.layer=23;
			Vector2 tempVelocity=missilerigid.velocity;
			missilerigid.velocity=new Vector3(0,0);

			yield return new WaitForSeconds(pauseOnRevert);
			yield return null;
			Invoke("KillMe",killTime);
			// Relaunches with the stored velocity negated, so the missile flies back along its
			// path at the same speed.
			missilerigid.velocity=-tempVelocity;
			thisTransform.eulerAngles=new Vector3(0,0,0);
		}

	}



	public virtual void  KillMe (){
		StartCoroutine(DeSpawn());
	}
	public virtual IEnumerator DeSpawn(){
		CancelInvoke();
		// The delay waitToDesapwn comes before the effects and the return to the pool.
		yield return new WaitForSeconds(waitToDesapwn);
		if(explosion)PoolManager.Pools[pool].Spawn(explosion,thisTransform.position,thisTransform.rotation);
		if(soundKill)PoolManager.Pools[pool].Spawn(soundKill,thisTransform.position,thisTransform.rotation);
		if(audioS)audioS.Stop();
		if(thisParticle)thisParticle.Clear(false);
		// Resets rotation before the instance goes back to the pool.
		thisTransform.eulerAngles=new Vector3(0,0,0);
		PoolManager.Pools[pool].Despawn(transform);
	}


}//End Class
