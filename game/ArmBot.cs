/*
 * Two timed coroutines swap which box object is active: first the wall box for the carried box,
 * then the carried box for the interactive one.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ArmBot : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject boxWall = null;
	public UnityEngine.GameObject boxAttached = null;
	public UnityEngine.GameObject boxInteractive = null;
	public ArmBot() {}
	public virtual System.Collections.IEnumerator PickUp(float val)
	{
		// val is divided by 60, so 214 waits about 3.57 seconds.
		yield return new UnityEngine.WaitForSeconds(val / 60f);
		boxWall.SetActive(false);
		boxAttached.SetActive(true);
	}
	
	public virtual System.Collections.IEnumerator LayDown(float val)
	{
		yield return new UnityEngine.WaitForSeconds(val / 60f);
		boxAttached.SetActive(false);
		boxInteractive.SetActive(true);
	}
}
