/*
 * A key lock that opens its doors when hit, if GameClass.doorKeys is at least numberOfKeys.
 * DoDamage and OpenDoor are iterators, so their bodies run only when enumerated, for example by
 * StartCoroutine. On success it sets changed at once and plays its effects. After one second it
 * deducts the keys, saves the count under DoorKeys, refreshes the HUD and sends OpenDoor to each
 * door. A shortfall plays the stuck animation and leaves the lock open to retries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DoorSwitchKey : MonoBehaviour
{
	public int numberOfKeys;

	public Transform[] doorCollection;

	public bool changed;

	public bool playAudio;

	public AudioSource doorAudioNo;

	public AudioSource doorAudioYes;

	public Renderer[] energyColor;

	public Color colorOn;

	public Color colorOff;

	public float colorTime;

	public GameObject keyObj;

	public Animation keyHoleAnim;

	public ParticleSystem keyParticle;

	public PlayerController linkToPlayerController;

	public StateSaver linkToStateSaver;

	public virtual void Start()
	{
		// Requires a GameObject named Player that carries a PlayerController when Start runs.
		linkToPlayerController = (PlayerController)GameObject.Find("Player").GetComponent("PlayerController");
		ColorSet(colorOff);
		if (this.transform.GetComponent(typeof(StateSaver)))
		{
			linkToStateSaver = (StateSaver)this.transform.GetComponent(typeof(StateSaver));
			if (linkToStateSaver.state == 1)
			{
				keyObj.SetActive(value: true);
				keyHoleAnim.Play("Opened");
				ColorSet(colorOn);
				changed = true;
			}
		}
	}

	public virtual IEnumerator DoDamage(int damage)
	{
		if (!changed)
		{
			GameClass.CheckKeys();
			if (GameClass.doorKeys >= numberOfKeys)
			{
				// Set before the one-second wait, so a second hit during the wait is ignored and
				// the keys are taken only once.
				changed = true;
				doorAudioYes.Play();
				keyParticle.Play();
				linkToPlayerController.ShowHUD(5f, 2);
				keyObj.SetActive(value: true);
				keyHoleAnim.Play("Open");
				StartCoroutine_Auto(ColorChange(colorOff, colorOn, colorTime));
				yield return new WaitForSeconds(1f);
				// Example: with 3 keys held and numberOfKeys set to 2, one key remains, and that
				// count is what gets saved.
				GameClass.doorKeys -= numberOfKeys;
				SaveClass.SetInt("DoorKeys", GameClass.doorKeys);
				linkToPlayerController.UpdateKeyHUD();
				StartCoroutine_Auto(OpenDoor());
			}
			else
			{
				keyHoleAnim.Play("Stuck");
				doorAudioNo.Play();
			}
		}
	}

	public virtual IEnumerator OpenDoor()
	{
		for (int i = 0; i < doorCollection.Length; i++)
		{
			Transform door = doorCollection[i];
			if (door)
			{
				// On a DoorScript this toggles through ChangeDirection, so a door that is already
				// open closes.
				door.SendMessage("OpenDoor");
			}
		}
		changed = true;
		if (linkToStateSaver)
		{
			linkToStateSaver.SaveState(1);
		}
		yield return new WaitForSeconds(0.2f);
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
