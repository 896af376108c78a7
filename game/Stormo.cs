/*
 * Plays the fly animation the first time anything enters its 2D trigger, then ignores later
 * entries.
 */
using System;

[Serializable]
public class Stormo : UnityEngine.MonoBehaviour
{
	public bool played = false;
	public UnityEngine.Animation anim = null;
	public virtual void Start() => anim = (UnityEngine.Animation)this.GetComponent(typeof(UnityEngine.Animation));
	public virtual void OnTriggerEnter2D()
	{
		if (!(played))
		{
			anim.Play("fly");
			played = true;
		}
	}
}
