/*
 * Handles a 3D rock. It caches its transform and rigidbody and sleeps the body on Awake. It swaps
 * mass and drag between surface and underwater values on water entry and exit. On hitting a
 * "Black" or "Rock" collider, it spawns an optional particle and sound from pools at the first
 * contact point.
 */
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using DarkTonic.MasterAudio;
using LanleLia.Utility;

[System.Serializable]
public class RockScript : MonoBehaviour
{

	public Transform thisTransform;
	public Rigidbody thisRigidbody;
	public ParticleSystem blackCollisionParticle;
	public Transform blackCollisionSound;
	public float startMass;
	public float startDrag;
	public float underWaterMass;
	public float underWaterDrag;

	// Use this for initialization
	public virtual void  Awake (){
		thisTransform = (Transform)GetComponent(typeof(Transform));
		thisRigidbody = (Rigidbody)GetComponent(typeof(Rigidbody));
		if(thisRigidbody)
			{
				thisRigidbody.Sleep ();
			}
	}
	
	public virtual void  OnWaterEnter (){
		thisRigidbody.mass = underWaterMass;
		thisRigidbody.drag = underWaterDrag;
	}
	
	public virtual void  OnWaterExit (){
		// Restores the inspector values, so startMass and startDrag must match the body's own
		// settings.
		thisRigidbody.mass = startMass;
		thisRigidbody.drag = startDrag;
	}

	public virtual void  OnCollisionEnter (Collision collision){
		if(collision.collider.CompareTag  ("Black") || collision.collider.CompareTag  ("Rock")){
				ContactPoint contact = collision.contacts[0];
				// Turns world up onto the contact normal so the effect lines up with the struck
				// surface.
				Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
				Vector3 pos = contact.point;
				Quaternion rot2 = rot;
				// Effects always go to z -9.5, whatever the depth of the contact.
				Vector3 pos2 = new Vector3(pos.x, pos.y, -9.5f);
				
				if(blackCollisionParticle)	{PoolManager.Pools["EssentialParticlePool"].Spawn (blackCollisionParticle, pos2, rot2);	}
				if(blackCollisionSound)		{PoolManager.Pools["PlayerPool"].Spawn (blackCollisionSound, pos2, rot2);					}
		}	
	}
}
