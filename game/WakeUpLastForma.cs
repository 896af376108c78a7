/*
 * Sends "WakeUp" to lastForma the first time a collider tagged "Player" enters this 2D trigger.
 * done blocks repeats, and Unity logs an error if no receiver exists.
 */
using UnityEngine;

[System.Serializable]
public class WakeUpLastForma : MonoBehaviour {
	
	public GameObject lastForma;
	
	public bool done;
	
	// Use this for initialization
	public void Start () {
	
	}
	
	public void OnTriggerEnter2D(Collider2D trigger)
	{
		if(trigger.CompareTag("Player") && !done)
		{
			lastForma.SendMessage("WakeUp");
			done=true;
		}
	}
}
