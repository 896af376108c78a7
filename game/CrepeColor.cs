/*
 * Every frame, swings a renderer's material color between colorStart and colorEnd using PingPong
 * over duration seconds. The defaults are red, green and one second.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CrepeColor : MonoBehaviour
{
	public Color colorStart;

	public Color colorEnd;

	public float duration;

	public Renderer rend;

	public float lerp;

	public CrepeColor()
	{
		this.colorStart = Color.red;
		this.colorEnd = Color.green;
		this.duration = 1f;
	}

	public virtual void Update()
	{
		this.lerp = Mathf.PingPong(Time.time, this.duration) / this.duration;
		this.rend.material.color = Color.Lerp(this.colorStart, this.colorEnd, this.lerp);
	}

	public virtual void Main()
	{
	}
}
