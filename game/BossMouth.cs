/*
 * Handles what touches the boss mouth: the player is killed once, and a bat is destroyed while the
 * head is eating. Either case ends the boss's wait for food and plays the matching swallow on
 * BossHead.
 */
using UnityEngine;
using System;
using Rewired;
using UnityEngine.UI;
using LanleLia.Utility;

[Serializable]
public class BossMouth : MonoBehaviour {
	public BossHead linkToBossHead;
	public BossScript linkToBossScript;
	public PlayerController linktoPlayerController;
	public bool gnamPlayer = false;
	public void Start () {
		GameObject player = GameObject.Find ("Player");
		linktoPlayerController =  (PlayerController)player.GetComponent("PlayerController");
	}
	public void OnCollisionEnter2D (Collision2D collision) {
		// The gnamPlayer flag makes the lethal bite happen only once.
		if (collision.collider.tag == "Player" && !linkToBossScript.sleeping && !gnamPlayer) {
			gnamPlayer = true;
			linktoPlayerController.DoDamage(1000, transform.position, false, 0, true, 1000);
			linkToBossScript.StopWaitingForFood();
			linkToBossHead.gnamPlayer();
		}
		// A bat counts as food only while the head's eating flag is set; 10000 damage destroys it.
		if ((EnemyScript)collision.collider.GetComponent (typeof(EnemyScript)) && collision.gameObject.tag == "Bat" && linkToBossHead.eating) {
			EnemyScript TargetScript = ((EnemyScript)collision.collider.GetComponent(typeof(EnemyScript)));
			TargetScript.DoDamage(10000, transform.position, false, 0, false, 0.0f, 1);
			linkToBossScript.StopWaitingForFood();
			linkToBossHead.gnamBat();
		}
	}
	/// <summary>
	/// Any damage to the mouth makes the head flash and may wake the boss through ShotAngry.
	/// </summary>
	public void DoDamage () {
		OnScreenLog.Add ("DamageReceived");
		linkToBossHead.ShotAngry ();
	}
}
