/*
 * Makes a 2D trigger apply damage over time instead of per-step hits. Activate and Deactivate
 * toggle `activated`, which only gates entry. On entry the player or an enemy gets StartDOT with
 * `timer`, and a bomb gets an ExplodeLava message. On exit the matching CancelDOT ends it.
 */
using UnityEngine;
using System;

[System.Serializable]
public class LavaScriptNew : MonoBehaviour
{
		public float playerDamage;
		public bool playerStun;
		public float playerStunTime;
		public bool playerFling;
		public float playerFlingForce;
		private Transform thisTransform;
		private Collider thisTrigger;
		private Vector3 max;
		public PlayerController linktoPlayerController;
		public bool activated;
		public float timer;

		public virtual void  Awake()
		{
				thisTransform = (Transform)GetComponent(typeof(Transform));
				thisTrigger = (Collider)GetComponent(typeof(Collider));
				linktoPlayerController = (PlayerController)GameObject.Find("Player").GetComponent("PlayerController");
		}

		public virtual void  Activate()
		{
				activated = true;
		}

		public virtual void  Deactivate()
		{
				activated = false;
		}

		public virtual void  OnTriggerEnter2D(Collider2D hit)
		{
				if (!activated)
						return;
				// Cases are exclusive and checked in order: player tag, then bomb tag, then an
				// EnemyScript.
				if (hit.CompareTag("Player"))
						linktoPlayerController.StartDOT(playerDamage, thisTransform.position, playerStun, playerStunTime, playerFling, playerFlingForce, timer);
				else  if (hit.CompareTag("PlayerBomb"))
						hit.GetComponent<Collider2D>().gameObject.SendMessage("ExplodeLava", SendMessageOptions.DontRequireReceiver);
				else if (((EnemyScript)hit.GetComponent<Collider2D>().GetComponent(typeof(EnemyScript)))) {
						EnemyScript enemy1 = (EnemyScript)hit.GetComponent<Collider2D>().GetComponent(typeof(EnemyScript));
						enemy1.StartDOT(playerDamage, thisTransform.position, playerStun, playerStunTime, playerFling, playerFlingForce, 5, timer);
				}
		}

		/// <summary>
		/// Not gated by `activated`, so a target leaving after Deactivate still has its damage over
		/// time cancelled.
		/// </summary>
		public virtual void  OnTriggerExit2D(Collider2D hit)
		{
				if (hit.CompareTag("Player"))
						linktoPlayerController.CancelDOT();
				else if (((EnemyScript)hit.GetComponent<Collider2D>().GetComponent(typeof(EnemyScript)))) {
						EnemyScript enemy1 = (EnemyScript)hit.GetComponent<Collider2D>().GetComponent(typeof(EnemyScript));
						enemy1.CancelDOT();
				}
		}

		public virtual void  Main()
		{
		}
}
