/*
 * Loads the tnx4play scene when a 3D collider tagged Player enters this trigger.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ChangeAreaToEnd : MonoBehaviour
{
	public virtual void OnTriggerEnter(Collider trigger)
	{
		if (trigger.gameObject.tag == "Player")
		{
			Application.LoadLevel("tnx4play");
		}
	}

	public virtual void Main()
	{
	}
}
