/*
 * A breakable rock that stays broken. Destroy spawns optional particle and audio effects from
 * CrumbleRockPool, saves a flag and removes the object. Awake removes the rock on later loads once
 * that flag exists. Update pulses its material color.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CrumbleRock : MonoBehaviour
{
	public Transform transformCenter;

	public Color colorStart;

	public Color colorEnd;

	public float duration;

	public Renderer rend;

	public float lerp;

	public Transform destroyParticle;

	public Transform destroyAudio;

	public string levelName;

	public CrumbleRock()
	{
		this.colorStart = Color.red;
		this.colorEnd = Color.green;
		this.duration = 1f;
	}

	public virtual void Awake()
	{
		// Removing "night" from the scene name lets scenes that differ only by that text share one
		// saved state.
		this.levelName = UnityEngine.Application.loadedLevelName.Replace("night", string.Empty);
		if (SaveClass.Check(this.levelName + this.gameObject.transform.name))
		{
			UnityEngine.Object.Destroy(this.gameObject);
		}
	}

	public virtual void Destroy()
	{
		if (this.destroyParticle)
		{
			PoolManager.Pools["CrumbleRockPool"].Spawn(this.destroyParticle, this.transformCenter.position, this.transformCenter.rotation);
		}
		if (this.destroyAudio)
		{
			PoolManager.Pools["CrumbleRockPool"].Spawn(this.destroyAudio, this.transformCenter.position, this.transformCenter.rotation);
		}
		// The key is the scene name plus the object name, so rocks with the same name in one level
		// share a flag.
		SaveClass.SetInt(this.levelName + this.gameObject.transform.name, 1);
		UnityEngine.Object.Destroy(this.gameObject);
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
