/*
 * Runs the arm bot sequence once when damaged, or never if the linked state saver already records
 * state 1.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ArmBotTrigger : UnityEngine.MonoBehaviour
{
	public UnityEngine.Animation armAnim = null;
	public UnityEngine.Animation buttonAnim = null;
	public bool changed = false;
	public UnityEngine.AudioSource armBotSound = null;
	public ArmBot armBotScript = null;
	public StateSaver linkToStateSaver = null;
	public ArmBotTrigger() {}
	public virtual void Start()
	{
		if (linkToStateSaver.state == 1)
		{
			changed = true;
		}
	}
	
	public virtual System.Collections.IEnumerator DoDamage(int damage)
	{
		if (!(changed))
		{
			// Set before the 0.2 second wait so that hits during the wait do not replay the
			// sequence.
			changed = true;
			buttonAnim.Play();
			yield return new UnityEngine.WaitForSeconds(0.2f);
			armBotSound.Play();
			armAnim.Play();
			// Both coroutines start together, so the 470/60 delay of LayDown counts from now, not
			// from the end of PickUp.
			StartCoroutine_Auto(armBotScript.PickUp(214f));
			StartCoroutine_Auto(armBotScript.LayDown(470f));
		}
	}
}
