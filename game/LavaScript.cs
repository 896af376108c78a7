/*
 * Makes a 3D trigger volume act as lava. Start records the trigger's top edge so splash effects
 * appear at the surface. Objects entering or leaving get a splash, mass and drag changes and a
 * water message. Anything tagged Player, or carrying an EnemyScript, is damaged on every physics
 * step it stays inside.
 */
using UnityEngine;
using System;

[System.Serializable]
public class LavaScript : MonoBehaviour
{
		public float playerDamage;
		public bool playerStun;
		public float playerStunTime;
		public bool playerFling;
		public float playerFlingForce;
		public ParticleSystem lavaParticle;
		public Transform targetTrans;
		private Transform thisTransform;
		private Collider thisTrigger;
		private Vector3 max;
		public PlayerController linktoPlayerController;

		public virtual void  Start()
		{
				// Overwrites any inspector value, so damage per physics step is always 0.04.
				playerDamage = 0.04f;
				thisTransform = (Transform)GetComponent(typeof(Transform));
				thisTrigger = (Collider)GetComponent(typeof(Collider));
				// Bounds are read once, so `max.y` stays the surface height even if the volume
				// moves later.
				max = thisTrigger.bounds.max;
				GameObject plyr = GameObject.Find("Player");
				if (plyr)
						targetTrans = plyr.transform;
				linktoPlayerController = (PlayerController)targetTrans.GetComponent("PlayerController");
		}

		public virtual void  OnTriggerEnter(Collider other)
		{
				// Splashes are placed at the entrant's x, the surface height and depth -21;
				// objects tagged PlayerTrigger make no splash.
				if (other.gameObject.tag != "PlayerTrigger")
						PoolManager.Pools["EssentialParticlePool"].Spawn(lavaParticle, new Vector3(other.transform.position.x, max.y, -21), Quaternion.identity);
				if (other.attachedRigidbody) {
						other.attachedRigidbody.mass = 1;
						// High drag while inside slows bodies sinking through the lava; exit
						// restores drag to 0.1.
						other.attachedRigidbody.drag = 2;
						((Collider)other.GetComponent(typeof(Collider))).gameObject.SendMessage("OnWaterEnter", SendMessageOptions.DontRequireReceiver);
				}
		}

		public virtual void  OnTriggerExit(Collider other)
		{
				if (other.gameObject.tag != "PlayerTrigger")
						PoolManager.Pools["LavaPool"].Spawn(lavaParticle, new Vector3(other.transform.position.x, max.y, -21), Quaternion.identity);

				if (other.attachedRigidbody) {
						other.attachedRigidbody.mass = 1;
						other.attachedRigidbody.drag = 0.1f;
						((Collider)other.GetComponent(typeof(Collider))).gameObject.SendMessage("OnWaterExit", SendMessageOptions.DontRequireReceiver);
				}
		}

		public virtual void  OnTriggerStay(Collider hit)
		{
				// Runs every physics step the collider stays inside, so damage adds up with time
				// spent in the lava.
				if (hit.gameObject.tag == "Player")
						linktoPlayerController.DoDamage(playerDamage, thisTransform.position, playerStun, playerStunTime, playerFling, playerFlingForce);
				if (((EnemyScript)((Collider)hit.GetComponent(typeof(Collider))).GetComponent(typeof(EnemyScript)))) {
						EnemyScript enemy1 = (EnemyScript)((Collider)hit.GetComponent(typeof(Collider))).GetComponent(typeof(EnemyScript));
						enemy1.DoDamage(playerDamage, thisTransform.position, playerStun, playerStunTime, playerFling, playerFlingForce, 5);
				}
		}

		public virtual void  Main()
		{
		}
}
