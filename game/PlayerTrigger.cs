/*
 * Forwards the player's 2D trigger contacts to enemies: entering a zone tagged Enemy or Bat calls
 * Act on that collider's EnemyScript, and leaving it calls Deact.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerTrigger : MonoBehaviour
{
	// Called when the player has entered a trigger zone
	public virtual void OnTriggerEnter2D(Collider2D trigger){
		if(trigger.CompareTag("Enemy") || trigger.CompareTag("Bat"))
		{
			((EnemyScript)			trigger.GetComponent(typeof(EnemyScript))).Act();
		}
	}
	
	public virtual void OnTriggerExit2D(Collider2D trigger){
		if(trigger.CompareTag("Enemy") || trigger.CompareTag("Bat"))
		{
			((EnemyScript)			   trigger.GetComponent(typeof(EnemyScript))).Deact();
		}
	}
}
