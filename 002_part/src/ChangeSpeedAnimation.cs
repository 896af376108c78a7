using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class ChangeSpeedAnimation : MonoBehaviour
{
	public Animation anim;

	public float vel;

	public virtual void Start()
	{
		System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.anim);
		while (enumerator.MoveNext())
		{
			object item = enumerator.Current;
			if (!(item is AnimationState))
			{
				item = Boo.Lang.Runtime.RuntimeServices.Coerce(item, typeof(AnimationState));
			}
			AnimationState animationState = (AnimationState)item;
			animationState.speed = this.vel;
			UnityRuntimeServices.Update(enumerator, animationState);
		}
	}

	public virtual void Main()
	{
	}
}
