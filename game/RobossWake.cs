/*
 * Wakes the linked Roboss on trigger entry, then destroys itself so this happens once.
 */
using UnityEngine;

[System.Serializable]
public class RobossWake: MonoBehaviour
{
	public Roboss linkToRobossScript;
	
	public virtual void  OnTriggerEnter2D (){
		linkToRobossScript.WakeUp();
		Destroy(gameObject);
	}

	public virtual void  Main (){
	}
}
