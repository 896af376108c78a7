/*
 * Moves the object named "Watersplash" to a collider inside this trigger and emits particles from
 * it. OnTriggerStay does this for each collider on every physics step. collisionhappen is set to 1
 * here and never reset.
 */
using UnityEngine;

[System.Serializable]
public class Water : MonoBehaviour {
	public GameObject watersplash;
	public int collisionhappen;
	// Use this for initialization

	public void Awake () 
	{
		watersplash = GameObject.Find("Watersplash");
		collisionhappen = 0;
	}

	public void OnTriggerStay(Collider collision)
	{
		collisionhappen = 1;
			watersplash.transform.position = collision.transform.position;
			(watersplash.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter).Emit();
	}
}
