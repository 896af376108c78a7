/*
 * Pressure plate that reacts only to colliders tagged PaguChan. Entering and leaving both send
 * ChangeDirection to every door piece and fade the energyColor renderers between colorOff and
 * colorOn over colorTime seconds. When changeOneTime is set, the first enter or exit sets changed,
 * and every later contact is ignored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class PressureTrigger : MonoBehaviour
{
	public Transform[] doorCollection;
	
	public bool changeOneTime = false;
	
	public bool changed = false;
	public bool playAudio = false;
	public Renderer[] energyColor;
	public Color colorOn;
	public Color colorOff;
	public float colorTime;
	
	public virtual void Start()
	{
		
	}
	
	public virtual void OnTriggerEnter2D(Collider2D trigger)
	{
		if(!changed)
		{
			if(trigger.CompareTag("PaguChan"))
			{
				DoorTriggerOpen();
				if(changeOneTime)
				{
					changed = true;
				}
			}
		}
	}

	
	public virtual void OnTriggerExit2D(Collider2D trigger)
	{
		if(!changed)
		{
			if(trigger.CompareTag("PaguChan"))
			{
				DoorTriggerClose();
				if(changeOneTime)
				{
					changed = true;
				}
			}
		}
	}
	
	public virtual void DoorTriggerOpen()
	{
		if(playAudio)
		{
			((AudioSource)GetComponent(typeof(AudioSource))).Play();
		}
		StartCoroutine(ColorChange(colorOff, colorOn, colorTime));
		
		for(int i = 0; i < doorCollection.Length; i++)
		{
			var doorPiece = doorCollection[i];
			if(doorPiece)
			{
				// Open and close send the same ChangeDirection message, so each door piece
				// receives a toggle rather than a target state, and where it ends up depends on
				// how many messages it has received.
				doorPiece.SendMessage("ChangeDirection");
			}
		}
	}
	
	public virtual void DoorTriggerClose()
	{
		if(playAudio)
		{
			((AudioSource)GetComponent(typeof(AudioSource))).Play();
		}
		StartCoroutine(ColorChange(colorOn, colorOff, colorTime));
		
		for(int i = 0; i < doorCollection.Length; i++)
		{
			var doorPiece = doorCollection[i];
			if(doorPiece)
			{
				doorPiece.SendMessage("ChangeDirection");
			}
		}
	}
	
	public virtual void ColorSet(Color setColor)
	{
		for(int i = 0; i < energyColor.Length; i++)
		{
			energyColor[i].material.SetColor("_Color", setColor);
		}
	}
	
	public virtual System.Collections.IEnumerator ColorChange (Color startColor, Color endColor, float timer) {
		// Progress grows by deltaTime / timer each frame. Example: with timer 0.5 at 60 fps it
		// grows about 0.033 per frame and reaches 1 after about 30 frames. Color.Lerp clamps its
		// factor, so an overshoot past 1 yields endColor. A timer of 0 gives an infinite rate,
		// which sets endColor on the first frame.
		var rate = 1.0f / timer;
		
		float fracJourney = 0;
		
		while(fracJourney < 1.0f)
		{
			fracJourney += Time.deltaTime * rate;
			
			for(var i = 0; i < energyColor.Length; i++)
			{
				energyColor[i].material.SetColor("_Color", Color.Lerp(startColor, endColor, fracJourney));
			}
			if(fracJourney >= 1)
			{
				yield break;
			}

			yield return null;
		}
	}
}
