/*
 * Holds the Idle animation frozen at normalized time frame, reapplied every frame.
 */
using System;

[Serializable]
public class PlantTest : UnityEngine.MonoBehaviour
{
	public UnityEngine.Animator anim = null;
	public float frame = .0f;
	public PlantTest() {}
	public virtual void Update()
	{
		anim.Play("Idle",-1,frame);
		anim.speed = 0f;
	}
}
