/*
 * Drives a pooled flying enemy. When spawned, it falls under gravity for half a second, then turns
 * its collider on and starts timed flight pulses. Each physics step pushes the shared EnemyScript
 * rigidbody along the bat's forward axis and turns the bat toward either the target transform or a
 * target point, chosen by targetSpawnPoint. Fly, on a repeating invoke, attacks or backs off
 * depending on distance. CheckIfNear polls every 3 seconds until the bat is within 15 units, then
 * clears targetSpawnPoint so the bat chases the target transform.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BatMove : MonoBehaviour {

	public bool evilVersion;
	private float zLimit;
	public float vel;
	private int live;
	private Quaternion targetRot;
	public float flyTime;
	public Vector3 forceDirection;
	public Vector3 forceDirectionNormalized;
	public float constantSpeed;
	public float varx;
	public float vary;
	public float sidestepDistance;
	public float rotSpeed;
	public Vector3 relativeForce;
	public Transform enemyEye;
	public EnemyScript linktoEnemyScript;
	public Animator animator;
	public CircleCollider2D col;
	public bool firstSpawn;
	public bool alreadyActive;
	public Transform batTransform;
	
	
	public void Start () {
		if(evilVersion)animator.speed = 3.0f;
	}
	
	public void OnSpawned () {
		StartCoroutine(Enter());
		
	}
	
	public void OnDespawned(){
		(col.GetComponent(typeof(Collider2D)) as Collider2D).enabled = false;
		// firstSpawn stays true until Enter finishes, so FixedUpdate only spins the bat and
		// Activate does nothing.
		firstSpawn = true;
	}
	
	public IEnumerator Enter () {
		(GetComponent(typeof(Rigidbody2D)) as Rigidbody2D).gravityScale = 7;
		// Gravity 7 for 0.5 s drops the bat; setting it back to 0 leaves only the added forces to
		// move it.
		yield return new WaitForSeconds(0.5f);
		(GetComponent(typeof(Rigidbody2D)) as Rigidbody2D).gravityScale = 0;
		firstSpawn = false;
		(col.GetComponent(typeof(Collider2D)) as Collider2D).enabled = true;
		Activate();
	}
	
	public void Activate(){
		if(!firstSpawn){
			// Clearing earlier Fly and CheckIfNear repeats keeps repeated activations from
			// stacking pulses.
			CancelInvoke();
			// The first pulse comes after a random 1 to 3 s, then one every flyTime seconds.
			InvokeRepeating("Fly",Random.Range(1.0f,3.0f),flyTime);
			if(linktoEnemyScript.targetSpawnPoint)InvokeRepeating("CheckIfNear",0,3);
		}
	}
	
	public void Deactivate(){
		linktoEnemyScript.targetSpawnPoint = true;
		CancelInvoke();
	}
	
	public void Stunned(){
		linktoEnemyScript.targetSpawnPoint = true;
		CancelInvoke();
	}
	
	public void DeStunned(){
		CancelInvoke();
		InvokeRepeating("Fly",Random.Range(1.0f,3.0f),flyTime);
		if(linktoEnemyScript.targetSpawnPoint)InvokeRepeating("CheckIfNear",0,3);
	}
	
	public void OnWaterEnter(){
			linktoEnemyScript.thisRigidbody.velocity = new Vector2(0,0);
			linktoEnemyScript.targetSpawnPoint = true;
			InvokeRepeating("CheckIfNear",3,3);
	}
	
	public void CheckIfNear(){
			// The target point is refreshed with varx and vary on every poll before the distance
			// is measured.
			linktoEnemyScript.ChangeTargetPoint(varx,vary,false);
			float dist = linktoEnemyScript.CheckDistance();
			if(dist < 15){
				linktoEnemyScript.targetSpawnPoint = false;
				CancelInvoke("CheckIfNear");
			}
	}
	
	public void FixedUpdate () {
		if(!firstSpawn){
			relativeForce = batTransform.TransformDirection(Vector3.forward);
			linktoEnemyScript.thisRigidbody.AddForce(new Vector2(relativeForce.x*10,relativeForce.y*10));
			if(!linktoEnemyScript.targetSpawnPoint){
				targetRot = Quaternion.LookRotation( new Vector3(linktoEnemyScript.targetTrans.position.x,linktoEnemyScript.targetTrans.position.y,-3.0f) - linktoEnemyScript.thisTransform.position);
				
				batTransform.rotation = Quaternion.Slerp (batTransform.rotation, targetRot, Time.deltaTime*rotSpeed);
			}else{
				targetRot = Quaternion.LookRotation( new Vector3(linktoEnemyScript.targetPoint.x,linktoEnemyScript.targetPoint.y,-3.0f) - linktoEnemyScript.thisTransform.position);
				
				batTransform.rotation = Quaternion.Slerp (batTransform.rotation, targetRot, Time.deltaTime*rotSpeed);
			}
			
		}
		else {
			// While spawning, the bat spins 15 degrees around its up axis each physics step.
			batTransform.Rotate(Vector3.up * 15);
		}
		
		// Resetting the eye each step keeps it from turning with the body.
		enemyEye.eulerAngles = new Vector3(0,0,0);
	}
	
	public void Fly(){	
		float dist = linktoEnemyScript.CheckDistance();
		// r is 0 to 4. Inside sidestepDistance, r of 3 or 4 (2 in 5) attacks, and 0 to 2 pushes
		// backward at 0.7×vel. At exactly sidestepDistance, nothing happens.
		int r = Random.Range(0,5);
		
		relativeForce = batTransform.TransformDirection(Vector3.forward);
		
		if(dist < sidestepDistance){
			if(r >= 3)Attack();
			if(r < 3)linktoEnemyScript.thisRigidbody.AddForce(new Vector2(relativeForce.x*vel*-0.7f,relativeForce.y*vel*-0.7f));
		}
		else if(dist > sidestepDistance)Attack();		
	}
	
	public void Attack(){
		// Attack reuses the relativeForce that Fly just computed and pushes at full vel.
		animator.CrossFade("Attack", 1, 0);
		
		linktoEnemyScript.thisRigidbody.AddForce(new Vector2(relativeForce.x*vel,relativeForce.y*vel));
		
		
	}

}
