/**
 * Attach to anything and if overlapping the player then deliver damage (Lava, Water);
 * */

using System.Collections ;
using System.Collections.Generic ;
using UnityEngine ;

public class DOTScript : MonoBehaviour {
	public float playerDamage;
	public bool playerStun;
	public float playerStunTime;
	public bool playerFling;
	public float playerFlingForce;
	public Transform targetTrans;
	private Transform thisTransform;
	public PlayerController linktoPlayerController;
	public float dotTiming;
	public bool canDot;
	//Init
	public virtual void Start () {
		thisTransform = (Transform)GetComponent(typeof(Transform));
		GameObject g = GameObject.Find("Player");
		if(g) targetTrans = g.transform;
		// Expects a scene object named "Player" that carries a PlayerController.
		linktoPlayerController = (PlayerController)targetTrans.GetComponent("PlayerController");
	}

	/**
	 * Trigger Stay -> so play entered is moving around this object
	 * */
	public virtual void OnTriggerStay2D ( Collider2D hit ){
		if (hit.CompareTag("Player") && canDot) {
			// Cleared before damage because OnTriggerStay2D fires every physics step; canDot must
			// start true or no damage is ever dealt.
			canDot=false;
			// Started by name, so StopCoroutine("dotTime") can stop it.
			StartCoroutine("dotTime",dotTiming);

			linktoPlayerController.DoDamage(playerDamage,thisTransform.position,playerStun,playerStunTime,playerFling,playerFlingForce);

		}


	}

	/**
	 * Placed dotTiming seconds to DOT the player and not keep hitting player (since the player is tiny inside this collider
	 * */
	public virtual IEnumerator dotTime (float time){
		yield return new WaitForSeconds(time);
		canDot=true;
	}
}
