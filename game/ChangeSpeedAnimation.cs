/*
 * At Start, sets the playback speed of every clip state in the linked Animation to vel.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ChangeSpeedAnimation : MonoBehaviour
{
	public Animation anim;

	public float vel;

	public virtual void Start()
	{
		foreach (AnimationState animationState in this.anim)
		{
			animationState.speed = this.vel;
		}
	}

	public virtual void Main()
	{
	}
}
