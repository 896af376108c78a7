/*
 * Wakes the linked boss when a collider enters, then destroys this trigger so it cannot fire
 * again.
 */
using UnityEngine;

[System.Serializable]
public class BossTriggerScript : MonoBehaviour
{
	public BossScript linkToBossScript;

	public void  OnTriggerEnter2D (){
		linkToBossScript.Sveglia();
		Destroy(gameObject);
	}
}
