/*
 * Sets up and drives a screamer enemy. On Awake it casts a ray from rayOrigin along the enemy's up
 * direction, up to 100 units against layerToTest. It then stretches a box collider, collSize wide,
 * between the origin and the first hit. Launch plays audio, sets launched, and turns on the circle
 * collider after 0.2 seconds. From then on FixedUpdate pushes the body along its up direction
 * until it is killed.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using DarkTonic.MasterAudio;
using LanleLia.Utility;

[System.Serializable]
public class ScreamerEnemy : MonoBehaviour
{

	public ParticleSystem eyeParticle;
	public EnemyScript linktoEnemyScript;
	public RaycastHit hit;
	public LayerMask layerToTest;
	public bool launched;
	public Transform rayOrigin;
	public float collSize;
	public Transform colliderOne;
	public BoxCollider2D colliderOneColl;
	public float xDiffOne;
	public float yDiffOne;
	public CircleCollider2D coll;
	public RaycastHit2D[] hits;

	// Use this for initialization
	public virtual void Awake () {
		// Two reusable slots, so RaycastNonAlloc does not allocate and only the first hit is read.
		hits = new RaycastHit2D[2];
		CreateTrigger ();
	
	}

	public virtual void  Activate (){

		eyeParticle.Play ();
	}

	public virtual void  Deactivate (){
		eyeParticle.Stop ();
		eyeParticle.Clear ();
	}

	public virtual void  CreateTrigger (){
		Vector3 hitPointTempOne = new Vector3();




		int hitsCount = Physics2D.RaycastNonAlloc (rayOrigin.position, linktoEnemyScript.thisTransform.up, hits, 100 , layerToTest);
		if (hits != null) {
			hitPointTempOne = hits[0].point;
		}

		// Places the box at the midpoint between the origin and the hit.
		colliderOne.position = rayOrigin.position + 0.5f*(hitPointTempOne - rayOrigin.position);

		xDiffOne = rayOrigin.position.x - hitPointTempOne.x;
		yDiffOne = rayOrigin.position.y - hitPointTempOne.y;
		Quaternion rotation = colliderOne.rotation;
		// Turns the box's y axis onto the ray. For a hit straight above, xDiff is 0 and yDiff is
		// negative, so Atan2 gives 180 and z is -180, which is still vertical.
		rotation.eulerAngles = new Vector3 (0, 0, -Mathf.Atan2(xDiffOne,yDiffOne)*Mathf.Rad2Deg);
		colliderOne.rotation = rotation;
		// The box's height is the full ray length, so together with the midpoint it spans from
		// origin to hit.
		Vector2 size = new Vector2 (collSize, Vector3.Distance (rayOrigin.position, hitPointTempOne));
		colliderOneColl.size = size;}

	public virtual void  FixedUpdate (){

		if(linktoEnemyScript.isactive == true)
			{
				if(linktoEnemyScript.killed ==true)
					{
						// A killed enemy that is still active has its velocity zeroed on every
						// physics step.
						linktoEnemyScript.thisRigidbody.velocity = Vector2.zero;
					}
			}
		if(launched == true && linktoEnemyScript.killed == false)
			{
				linktoEnemyScript.thisRigidbody.AddForce (linktoEnemyScript.thisTransform.up * 80);
			}
	
	}

	public virtual IEnumerator Launch (){
		((AudioSource)GetComponent(typeof(AudioSource))).Play ();
		launched = true;
		yield return new WaitForSeconds(0.2f);
		coll.enabled = (true);

	}
}
