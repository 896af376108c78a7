/*
 * Pushes rigidbodies inside the trigger along its up axis with force 10, then destroys itself
 * after one second or when anything leaves.
 */
using UnityEngine;
using System.Collections;

public class EnterArea : MonoBehaviour {

public float force;

public IEnumerator Start () {
	force = 10;
	yield return new WaitForSeconds(1);
	Destroy(gameObject);
}

public void OnTriggerStay2D (Collider2D other) {
	if(other.attachedRigidbody) {
	other.attachedRigidbody.AddForce((Vector2)(transform.up * force));
	}
}

public void OnTriggerExit2D () {
	Destroy(gameObject);
}
}
