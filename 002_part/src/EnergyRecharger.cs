using UnityEngine;

public class EnergyRecharger : MonoBehaviour {

public PlayerController linkToPlayerScript;

public void Start () {
	linkToPlayerScript = (PlayerController)GameObject.Find("Player").GetComponent("PlayerController");
}

public void OnTriggerEnter2D () {
	InvokeRepeating("GiveEnergy",0, 0.5f);
}

public void OnTriggerExit2D () {
	CancelInvoke();
}

public void GiveEnergy () {
	
		if(linkToPlayerScript && linkToPlayerScript != null) {
		
		StartCoroutine(linkToPlayerScript.LifeUpdate(1));
		
		}

	
}
}
