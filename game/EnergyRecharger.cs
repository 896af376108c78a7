/*
 * While any collider is inside the trigger, starts the player's LifeUpdate(1) every half second;
 * the inside counter keeps overlapping colliders from restarting or cancelling the timer early.
 */
using UnityEngine;

public class EnergyRecharger : MonoBehaviour {

public PlayerController linkToPlayerScript;
private int inside;

public void Start () {
	linkToPlayerScript = (PlayerController)GameObject.Find("Player").GetComponent("PlayerController");
}

public void OnTriggerEnter2D () {
	if (inside++ == 0) InvokeRepeating("GiveEnergy",0, 0.5f);
}

public void OnTriggerExit2D () {
	if (--inside == 0) CancelInvoke();
}

public void GiveEnergy () {
	
		if(linkToPlayerScript && linkToPlayerScript != null) {
		
		StartCoroutine(linkToPlayerScript.LifeUpdate(1));
		
		}

	
}
}
