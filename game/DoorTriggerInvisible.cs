/*
 * Toggles every door in doorCollection with ChangeDirection when an object tagged Player enters
 * this 2D trigger. The trigger fires only once if changeOneTime is set.
 */
using UnityEngine;

[System.Serializable]
public class DoorTriggerInvisible : MonoBehaviour
{
	public Transform[] doorCollection;

	public bool changeOneTime;

	public bool changed;

	public StateSaver linkToStateSaver;

	public virtual void Start()
	{
		// A saved state of 1 disables the trigger from the start. linkToStateSaver is an inspector
		// reference, not looked up at runtime.
		if (linkToStateSaver && linkToStateSaver.state == 1)
		{
			changed = true;
		}
	}

	public virtual void OnTriggerEnter2D(Collider2D trigger)
	{
		if (!changed)
		{
			if (trigger.CompareTag("Player"))
			{
				DoorTriggerOpen();
				if (changeOneTime)
				{
					changed = true;
				}
			}
		}
	}

	public virtual void DoorTriggerOpen()
	{
		for (int i = 0; i < doorCollection.Length; i++)
		{
			if (doorCollection[i])
			{
				doorCollection[i].SendMessage("ChangeDirection");
			}
		}
	}

	public virtual void Main()
	{
	}
}
