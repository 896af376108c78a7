/*
 * Tells the boss object to close its doors on entry, tolerating a missing receiver, then destroys
 * the trigger.
 */
using UnityEngine;

[System.Serializable]
public class BossTriggerScriptAll : MonoBehaviour
{
	public GameObject boss;
	
	public void  OnTriggerEnter2D (){
	    boss.SendMessage("CloseDoors", SendMessageOptions.DontRequireReceiver);
		Destroy(gameObject);
	}
}
