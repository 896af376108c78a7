/*
 * Runs a 3D physics enemy that hops toward a target while it is on screen and dies after losing
 * its 2 life points. Awake finds the target by object name, using the targetTag string, and takes
 * its PlayerController. Touching the player deals configured damage, and a missile hit removes 2
 * life. DoDamage flashes the renderer red and, when life runs out, spawns pooled blood before
 * destroying the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Jumper : MonoBehaviour{
	
	
	
	public float jumpForce;
	public float jumpTime;
	public float jumpStart;
	public GameObject boom;
	public int life;
	
	public float playerDamage;
	public bool playerStun;
	public float playerStunTime;
	public bool playerFling;
	public float playerFlingForce;
	
	public string targetTag;
	public Transform targetTrans;
	
	
	public PlayerController linktoPlayerController;
	
	public ParticleSystem bloodObject;
	private Transform   thisTransform;
	private Rigidbody   thisRigidbody;
    
    public void Awake () {
		thisTransform 	= ((Transform)GetComponent(typeof(Transform)));
		thisRigidbody 	= ((Rigidbody)GetComponent(typeof(Rigidbody)));
		
		boom = GameObject.Find("Explosion");
		
		life = 2;		
		var targetTransObj = GameObject.Find(targetTag);
		
		if (targetTransObj)
		    targetTrans = targetTransObj.transform;
		    	
		linktoPlayerController = ((PlayerController)targetTrans.GetComponent("PlayerController"));
    }
	
	
	public void Jump () {
 		
 		// Horizontal speed is half of jumpForce toward the target. If both x positions are equal,
 		// neither branch runs and the velocity is left unchanged.
 		if(targetTrans.position.x < thisTransform.position.x){
			thisRigidbody.velocity = new Vector3(-jumpForce/2,jumpForce, 0);
		}
		else if(targetTrans.position.x > thisTransform.position.x){
			thisRigidbody.velocity = new Vector3(jumpForce/2,jumpForce, 0);
		}
	}
	
public void OnCollisionEnter(Collision collision) {
	if(collision.gameObject.tag == "Missile"){
		// Life starts at 2, so a single missile hit is enough to despawn.
		life -= 2;
	}
	if(collision.gameObject.tag == "Player"){
		linktoPlayerController.DoDamage(playerDamage,thisTransform.position,playerStun,playerStunTime,playerFling,playerFlingForce);
	}
	if(life <=0){
		DeSpawn ();
	}
}		
	
	
	public void DoDamage (float damage) {
		
		// Truncates toward zero. With life 2 and damage 1.5, the result is (int)0.5 = 0, which
		// kills.
		life = (int)(life - damage);
		StartCoroutine(ChangeColor());
		
		if(life <=0){
			PoolManager.Pools["PoolManager"].Spawn(
			bloodObject,
			new Vector3(thisTransform.position.x, thisTransform.position.y, -9),
			thisTransform.rotation
				);
			Destroy(gameObject);
		}
	}
	
	public IEnumerator ChangeColor(){
		 GetComponent<Renderer>().material.color = Color.red;
		yield return new WaitForSeconds(0.1f);
		 GetComponent<Renderer>().material.color = Color.white;
	}
	
	public void OnBecameVisible () {
	
		// Hopping runs only while a camera sees the renderer; OnBecameInvisible cancels it.
		InvokeRepeating("Jump",jumpStart,jumpTime);
	}
	
	public void OnBecameInvisible () {
	
		CancelInvoke("Jump");
	}
	
	public void DeSpawn () {
		Destroy(gameObject);
	}
	
}
