/*
 * Moves a door between its placed position and an offset point along one of its local axes, using
 * per-frame coroutines that lerp the position and fade the colour of the energy renderers.
 * ChangeDirection is the toggle that OpenDoor and Activate forward to, while DoorOpen and
 * DoorClose each drive the door one way only. Start captures start and end before any restore, so
 * Opened and a StateSaver state of 1 can snap the door to end; the state-1 restore also sets
 * cantOpen, which locks the door.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DoorScript : MonoBehaviour
{
	public Transform trans;

	public float vel;

	public Vector3 start;

	public Vector3 end;

	/// <summary>
	/// The offset is in local units, and TransformPoint also applies the transform's rotation and
	/// scale.
	/// </summary>
	public float enddistance;

	/// <summary>
	/// True while the door is heading for, or resting at, end; ChangeDirection reads it to choose
	/// the next direction.
	/// </summary>
	public bool opening;

	public bool openUp;

	public bool openDown;

	public bool openLeft;

	public bool openRight;

	public bool cantOpen;

	public bool playAudio;

	public ParticleSystem openParticle;

	public GameObject glowRed;

	public GameObject glowGreen;

	public Renderer[] energyColor;

	public Color colorOn;

	public Color colorOff;

	public float colorTime;

	public bool startOpen;

	public StateSaver linkToStateSaver;

	public virtual void Start()
	{
		ColorSet(colorOff);
		if (glowRed && glowGreen)
		{
			glowRed.SetActive(value: true);
			glowGreen.SetActive(value: false);
		}
		trans = (Transform)GetComponent(typeof(Transform));
		start = trans.position;
		// The flags are tested in this order and the first true one wins; with none set, end keeps
		// its serialized value.
		if (openUp)
		{
			end = trans.TransformPoint(0f, enddistance, 0f);
		}
		else if (openDown)
		{
			end = trans.TransformPoint(0f, 0f - enddistance, 0f);
		}
		else if (openLeft)
		{
			end = trans.TransformPoint(0f - enddistance, 0f, 0f);
		}
		else if (openRight)
		{
			end = trans.TransformPoint(enddistance, 0f, 0f);
		}
		if (startOpen)
		{
			Opened();
		}
		if (this.transform.GetComponent(typeof(StateSaver)))
		{
			linkToStateSaver = (StateSaver)this.transform.GetComponent(typeof(StateSaver));
			if (linkToStateSaver.state == 1)
			{
				if (glowRed && glowGreen)
				{
					glowRed.SetActive(value: false);
					glowGreen.SetActive(value: true);
				}
				ColorSet(colorOn);
				trans.position = end;
				cantOpen = true;
			}
		}
	}

	public virtual void OpenDoor()
	{
		ChangeDirection();
	}

	public virtual void DoorClosed()
	{
		if (glowRed && glowGreen)
		{
			glowRed.SetActive(value: false);
			glowGreen.SetActive(value: true);
		}
		ColorSet(colorOn);
		trans.position = end;
		cantOpen = true;
	}

	/// <summary>
	/// Does nothing once cantOpen is set. When opening is true, the door heads back to start and
	/// turns red; otherwise it plays its effects, fades from colorOff to colorOn and turns green.
	/// Each move starts from the current position, so a reversal mid-travel still takes the full
	/// vel seconds.
	/// </summary>
	public virtual void ChangeDirection()
	{
		if (cantOpen)
		{
			return;
		}
		if (opening)
		{
			if (playAudio)
			{
				((AudioSource)GetComponent(typeof(AudioSource))).Play();
			}
			opening = false;
			StartCoroutine_Auto(DoorLerp(trans.position, start, vel));
			if (glowRed && glowGreen)
			{
				glowRed.SetActive(value: true);
				glowGreen.SetActive(value: false);
			}
		}
		else
		{
			if (playAudio)
			{
				((AudioSource)GetComponent(typeof(AudioSource))).Play();
			}
			if (openParticle)
			{
				openParticle.Play(withChildren: true);
			}
			StartCoroutine_Auto(ColorChange(colorOff, colorOn, colorTime));
			opening = true;
			StartCoroutine_Auto(DoorLerp(trans.position, end, vel));
			if (glowRed && glowGreen)
			{
				glowRed.SetActive(value: false);
				glowGreen.SetActive(value: true);
			}
		}
	}

	/// <summary>
	/// time is a duration in seconds, not a speed. With time 2 at 60 frames per second, each frame
	/// adds about 0.0083, reaching 1 after about 120 frames. Lerp clamps t, so an overshoot lands
	/// exactly on endPos.
	/// </summary>
	public virtual IEnumerator DoorLerp(Vector3 startPos, Vector3 endPos, float time)
	{
		float startTime = 0f;
		float rate = 1f / time;
		while (startTime < 1f)
		{
			startTime += Time.deltaTime * rate;
			trans.position = Vector3.Lerp(startPos, endPos, startTime);
			if (!(startTime >= 1f))
			{
				yield return null;
				continue;
			}
			break;
		}
	}

	public virtual void DoorOpen()
	{
		if (playAudio)
		{
			((AudioSource)GetComponent(typeof(AudioSource))).Play();
		}
		if (openParticle)
		{
			openParticle.Play(withChildren: true);
		}
		StartCoroutine_Auto(ColorChange(colorOff, colorOn, colorTime));
		opening = true;
		if (glowRed && glowGreen)
		{
			glowRed.SetActive(value: false);
			glowGreen.SetActive(value: true);
		}
		StartCoroutine_Auto(DoorLerp(trans.position, end, vel));
	}

	public virtual void DoorClose()
	{
		if (playAudio)
		{
			((AudioSource)GetComponent(typeof(AudioSource))).Play();
		}
		if (glowRed && glowGreen)
		{
			glowRed.SetActive(value: true);
			glowGreen.SetActive(value: false);
		}
		opening = false;
		StartCoroutine_Auto(DoorLerp(trans.position, start, vel));
	}

	/// <summary>
	/// Snaps to end with no effects or colour change, but sets opening so that the next toggle
	/// closes the door.
	/// </summary>
	public virtual void Opened()
	{
		opening = true;
		trans.position = end;
	}

	public virtual void CloseDoor()
	{
		// Interpolates from end toward start by a fraction equal to Time.deltaTime, so each call
		// places the door just off end rather than moving it on from its current position.
		trans.position = Vector3.Slerp(end, start, Time.deltaTime);
	}

	public virtual void Activate()
	{
		ChangeDirection();
	}

	public virtual void ColorSet(Color setColor)
	{
		for (int i = 0; i < energyColor.Length; i++)
		{
			energyColor[i].material.SetColor("_Color", setColor);
		}
	}

	/// <summary>
	/// Uses the same timing as DoorLerp: a colorTime of 0.5 gives a rate of 2, about half a second
	/// of frames. The last pass sets endColor exactly because Color.Lerp clamps.
	/// </summary>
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
