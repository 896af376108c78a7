/*
 * On entering a trigger, sends Activate to the sentinel once, after which isActive blocks later
 * entries.
 */
using System;

[Serializable]
public class ActivateTrigger : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform sentinel = null;
	public bool alsoDeactivate = false;
	public float checkInterval = .0f;
	public bool checkVisibility = false;
	public bool isActive = false;
	public virtual void OnTriggerEnter()
	{
		if (sentinel && !(isActive))
		{
			isActive = true;
			// A sentinel with no Activate handler raises no error.
			sentinel.SendMessage("Activate",UnityEngine.SendMessageOptions.DontRequireReceiver);
		}
	}
}
