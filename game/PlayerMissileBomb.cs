/*
 * A pooled player bomb flies forward at a steady 20 units per second and explodes after bombTimer
 * seconds or on its first collision. Awake caches the rigidbody and transform, and finds the
 * PlayerController on the object named "Player". OnSpawned runs each time the pool hands out this
 * instance; it restarts the timer, the velocity and the particle trail. Explode spawns the effect,
 * damages every collider in range on layerBomb, and then calls DeSpawn, which lowers the player's
 * bombCount and returns the bomb to the pool.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerMissileBomb : MonoBehaviour {
	public float bombTimer; //Set in editor
	public float bombRange; //Set in editor
	public GameObject player;
	public PlayerController linktoPlayerController;
	
	public Transform playerBombExplosion;
	
	public Transform thisTransform;
	
	public Rigidbody missilerigid;
	
	public ParticleSystem bombParticle;
	
	public LayerMask layerBomb;
	
	
	// Use this for initialization
	public virtual void Awake () {
		missilerigid = (Rigidbody)GetComponent(typeof(Rigidbody));
		missilerigid.Sleep();
		thisTransform = transform;
		player = GameObject.Find("Player");
		// Awake needs an object named "Player" that has a PlayerController, or this line throws.
		linktoPlayerController = (PlayerController)player.GetComponent("PlayerController");
		
		bombParticle.Stop(true);
	}
	
	public virtual IEnumerator OnSpawned(){
		StartCoroutine(KillMe());
		
		missilerigid.velocity = new Vector3(0, 0, 0);
		missilerigid.velocity = transform.TransformDirection(Vector3.forward * 20);
		yield return new WaitForSeconds(0.01f);
		
		// Clear removes particles left over from this pooled instance's previous flight before the
		// trail plays again.
		bombParticle.Clear();
		bombParticle.Play(true);
	}
	
	public virtual void Update (){
		// Setting the velocity every frame overwrites any change from collisions or gravity, so
		// the bomb keeps a constant speed along its current facing.
		missilerigid.velocity = transform.TransformDirection(Vector3.forward * 20);
	}
	
	public virtual IEnumerator KillMe(){
		yield return new WaitForSeconds(bombTimer);
		Explode();
	}
	
	public virtual void OnCollisionEnter(){
		Explode();
	}
	
	public virtual void Explode (){
		Vector3 pos = thisTransform.position;
		// The effect keeps the bomb's x and y but is placed at z = -9; for example, a bomb at (3,
		// 2, 0) spawns its explosion at (3, 2, -9).
		pos = new Vector3(thisTransform.position.x,pos.y,-9);
		Quaternion rot = thisTransform.rotation;

		PoolManager.Pools["PlayerManager"].Spawn(playerBombExplosion,pos,rot);
		
		bombParticle.Stop(true);
		
		Vector3 center = thisTransform.position;
		// The damage sphere is centred on the bomb's real position, not the z = -9 effect
		// position.
		Collider[] hitColliders = Physics.OverlapSphere(center, bombRange, layerBomb);
		
		foreach (Collider h in hitColliders) {
			if(!h) {
				continue;
			}
			
			// Targets with an EnemyScript get the full DoDamage call; any other target is sent
			// DoDamage with 2, and the message is ignored if nothing receives it.
			if(h) if(((Collider)h.GetComponent(typeof(Collider))).GetComponent(typeof(EnemyScript))){
				EnemyScript eScript = (EnemyScript)((Collider)h.GetComponent(typeof(Collider))).GetComponent(typeof(EnemyScript));
				eScript.DoDamage(2,thisTransform.position,true,60,true,1000,2);
			} else {
				((Collider)h.GetComponent(typeof(Collider))).gameObject.SendMessage("DoDamage",2, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		DeSpawn();
		
	}
	
	public virtual void DeSpawn (){		
		// Each despawn lowers bombCount by exactly one.
		linktoPlayerController.bombCount = linktoPlayerController.bombCount -1;
		
		PoolManager.Pools["PoolManager"].Despawn(transform);
	}
}
