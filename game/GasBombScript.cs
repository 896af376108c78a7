/*
 * Makes a gas bomb that drifts, flipping a constant force between up and down every 3 seconds.
 * When killed, it spawns a gas emitter from the enemy pool and sends KillFast with 0.4 to gas
 * bombs within radius 5, so blasts can chain.
 */
using UnityEngine;

[System.Serializable]
public class GasBombScript : MonoBehaviour {

	public EnemyScript linkToEnemyScript;  
	public ParticleSystem gasEmitter;  

	void Start  (){
		InvokeRepeating ("ChangeVelocity", 0, 3);	
		(GetComponent(typeof(Rigidbody)) as Rigidbody).detectCollisions = true;
	}
	
	void ChangeVelocity  (){			
		// The integer Range excludes its maximum, so n is 0 or 1.
		var n = Random.Range(0, 2);
		if (n == 0) {
			(GetComponent(typeof(ConstantForce)) as ConstantForce).force = Vector3.up * 2;
		}
		if (n == 1) {
			(GetComponent(typeof(ConstantForce)) as ConstantForce).force = -Vector3.up * 2;
		}	
	}

	void  Killed  ()  {
		PoolManager.Pools["EnemyPool"].Spawn(gasEmitter, linkToEnemyScript.thisTransform.position, linkToEnemyScript.thisTransform.rotation); 
		var gasBombPos = linkToEnemyScript.thisTransform.position;   
		// A 3D overlap, so only 3D colliders are found.
		var enemiesNear = Physics.OverlapSphere(gasBombPos, 5); 
		(GetComponent(typeof(Rigidbody)) as Rigidbody).detectCollisions = false;
		
	foreach (Collider hit in enemiesNear){  
	  if (hit)
		{
		if (hit)
			{
			// Matching both names catches scene bombs and pooled clones.
			if (( hit.GetComponent(typeof(Collider)) as Collider).name == "GasBomb" || ( hit.GetComponent(typeof(Collider)) as Collider).name == "GasBomb(Clone)") {
				( hit.GetComponent(typeof(Collider)) as Collider).SendMessage ("KillFast", 0.4f, SendMessageOptions.DontRequireReceiver);	
			}			
			}
		}
		}
		
	}
}
