/*
 * A switch triggered by DoDamage, which ignores its damage value. It fades its renderers to
 * colorOn and sends ChangeDirection to each non-null door in doorCollection, so every door
 * toggles. A timed switch schedules Revert, which fades the colour back and toggles the doors
 * again. changeOneTime blocks further hits, and a StateSaver records state 1 so that Start can
 * restore the lit colour and the lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DoorSwitch : MonoBehaviour
{
	public Transform[] doorCollection;

	public bool changeOneTime;

	public bool changed;

	public bool playAudio;

	public ParticleSystem turnParticle;

	public bool timedSwitch;

	public float timer;

	public Renderer[] energyColor;

	public Color colorOn;

	public Color colorOff;

	public float colorTime;

	public bool glowing;

	public StateSaver linkToStateSaver;

	public virtual void Start()
	{
		ColorSet(colorOff);
		if (this.transform.GetComponent(typeof(StateSaver)))
		{
			linkToStateSaver = (StateSaver)this.transform.GetComponent(typeof(StateSaver));
			if (linkToStateSaver.state == 1)
			{
				ColorSet(colorOn);
				if (changeOneTime)
				{
					changed = true;
				}
			}
		}
	}

	/// <summary>
	/// Performs the same restore as the state-1 branch of Start, for callers other than Start.
	/// </summary>
	public virtual void AlreadyChanged()
	{
		ColorSet(colorOn);
		if (changeOneTime)
		{
			changed = true;
		}
	}

	public virtual void DoDamage(int damage)
	{
		if (!changed)
		{
			if (timedSwitch)
			{
				// Invoke finds Revert by name and runs it timer seconds later, so renaming Revert
				// breaks the timed switch.
				Invoke("Revert", timer);
			}
			if (playAudio)
			{
				((AudioSource)GetComponent(typeof(AudioSource))).Play();
			}
			if (turnParticle)
			{
				turnParticle.Play();
			}
			StartCoroutine_Auto(ColorChange(colorOff, colorOn, colorTime));
			for (int i = 0; i < doorCollection.Length; i++)
			{
				if (doorCollection[i])
				{
					// SendMessage calls ChangeDirection on every component of that door's
					// GameObject that defines it.
					doorCollection[i].SendMessage("ChangeDirection");
				}
			}
			if (changeOneTime)
			{
				changed = true;
			}
			if (linkToStateSaver)
			{
				// The state is saved even when changeOneTime is false; in that case Start later
				// only relights the switch.
				linkToStateSaver.SaveState(1);
			}
		}
	}

	public virtual void Revert()
	{
		if (playAudio)
		{
			((AudioSource)GetComponent(typeof(AudioSource))).Play();
		}
		StartCoroutine_Auto(ColorChange(colorOn, colorOff, colorTime));
		for (int i = 0; i < doorCollection.Length; i++)
		{
			Transform door = doorCollection[i];
			if (door)
			{
				door.SendMessage("ChangeDirection");
			}
		}
	}

	public virtual void ColorSet(Color setColor)
	{
		for (int i = 0; i < energyColor.Length; i++)
		{
			energyColor[i].material.SetColor("_Color", setColor);
		}
	}

	public virtual IEnumerator ColorChange(Color startColor, Color endColor, float timer)
	{
		float rate = 1f / timer;
		float progress = 0f;
		while (progress < 1f)
		{
			progress += Time.deltaTime * rate;
			for (int i = 0; i < energyColor.Length; i++)
			{
				energyColor[i].material.SetColor("_Color", Color.Lerp(startColor, endColor, progress));
			}
			if (!(progress >= 1f))
			{
				yield return null;
			}
		}
	}

	public virtual void Main()
	{
	}
}
