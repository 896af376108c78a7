/*
 * Lets the boss lock onto a bat while its head is eating. A Bat-tagged collider that enters, or
 * that stays while no bat is targeted, is retargeted to this transform if it has an EnemyScript.
 * It is then stored as the boss's batTarget, and continueEating is called.
 */
using UnityEngine;

[System.Serializable]
public class BossCheck : MonoBehaviour {

	public BossScript linkToBossScript;
	public BossHead linkToBossHead;

	public void OnTriggerEnter2D (Collider2D other){
		// Enter acts even when a bat is already targeted and replaces it; Stay only acts when no
		// bat is targeted.
		if(other.tag == "Bat" && linkToBossHead.eating){
			if((other.GetComponent(typeof(Collider2D)) as Collider2D).GetComponent(typeof(EnemyScript)) as EnemyScript){
				EnemyScript tempenemy = (other.GetComponent(typeof(Collider2D)) as Collider2D).GetComponent(typeof(EnemyScript)) as EnemyScript;
				tempenemy.ChangeTarget(transform);
			}

			linkToBossScript.batTarget = other.transform;
			linkToBossScript.targetBat = true;
			linkToBossHead.continueEating();
		}
	}
	
	public void OnTriggerStay2D (Collider2D other){
		if(other.tag == "Bat" && linkToBossHead.eating && !linkToBossScript.targetBat){
			if((other.GetComponent(typeof(Collider2D)) as Collider2D).GetComponent(typeof(EnemyScript)) as EnemyScript){
				EnemyScript tempenemy = (other.GetComponent(typeof(Collider2D)) as Collider2D).GetComponent(typeof(EnemyScript)) as EnemyScript;
				tempenemy.ChangeTarget(transform);
			}
			
			linkToBossScript.batTarget = other.transform;
			linkToBossScript.targetBat = true;
			linkToBossHead.continueEating();
		}
	}
}
