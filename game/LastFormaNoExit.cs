/*
 * Sends NoNo to lastForma whenever a collider tagged LastForma enters this trigger.
 */
using UnityEngine;
using System;

[Serializable]
public class LastFormaNoExit : MonoBehaviour {
	public GameObject	lastForma;
	
	public virtual void OnTriggerEnter2D (Collider2D _collider2D) {
		if (_collider2D.CompareTag("LastForma")) this.lastForma.SendMessage("NoNo");
	}
}
