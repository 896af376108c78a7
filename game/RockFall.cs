/*
 * Gives a spawned rock a random whole-degree rotation and spin, then keeps it from colliding with
 * the given collider for one second.
 */
using System.Collections;
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using DarkTonic.MasterAudio;
using LanleLia.Utility;

[System.Serializable]
public class RockFall : MonoBehaviour
{
	public Collider2D thisCollider;
	public Rigidbody2D thisRigidbody;
 
 	// Use this for initialization
	public virtual IEnumerator  Setup ( Collider2D coll  ){
		 thisRigidbody.rotation = Random.Range (0, 360);
		 thisRigidbody.angularVelocity = Random.Range (-100, 100);
		 Physics2D.IgnoreCollision(coll, thisCollider, true);
		 thisCollider.enabled = true;
		 // After one second, collisions with the passed collider resume so the rock can land on
		 // it.
		 yield return new WaitForSeconds(1);
		 Physics2D.IgnoreCollision(coll, thisCollider, false);
	 }
}
