/*
 * Sends ChangeDirection to any 2D collider entering this trigger; objects without that method are
 * skipped without error.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ChangeDirection : MonoBehaviour
{
	public virtual void OnTriggerEnter2D(Collider2D collision)
	{
		collision.gameObject.SendMessage("ChangeDirection", SendMessageOptions.DontRequireReceiver);
	}

	public virtual void Main()
	{
	}
}
