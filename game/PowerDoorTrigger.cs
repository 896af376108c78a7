/*
 * Opens a set of doors once the player holds enough door keys. On trigger entry it compares the
 * shared GameClass.doorKeys count with numberOfKeys and plays a yes or no sound. On success it
 * waits one second, spends the keys and starts OpenDoor. OpenDoor messages each door piece and
 * saves state 1 in an attached StateSaver, so on a later load Start marks the door as already
 * changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class PowerDoorTrigger : MonoBehaviour
{
	public int numberOfKeys;
	
	public Transform[] doorCollection;
	
	public bool changed = false;
	public bool inTrigger = false;
	
	public AudioSource doorAudioNo;
	public AudioSource doorAudioYes;
	public PlayerController linkToPlayerController;
	
	public StateSaver linkToStateSaver;
	
	public virtual void Start()
	{
		linkToPlayerController = (PlayerController) GameObject.Find ("Player").GetComponent ("PlayerController");
		
		if( ((StateSaver)GetComponent(typeof(StateSaver))) )
		{
			linkToStateSaver = (StateSaver)GetComponent(typeof(StateSaver));
			if(linkToStateSaver.state == 1)
			{
				changed = true;
			}
		}
	}
	
	public virtual System.Collections.IEnumerator OnTriggerEnter2D()
	{
		if(!changed)
		{
			if(GameClass.doorKeys >= numberOfKeys)
			{
				doorAudioYes.Play();
				linkToPlayerController.ShowHUD(5f, 2);
				// This is set before the one-second wait, so a second entry during the delay finds
				// changed true and cannot spend keys again.
				changed = true;
				
				yield return new WaitForSeconds(1f);
				
				GameClass.doorKeys -= numberOfKeys;
				linkToPlayerController.UpdateKeyHUD();
				
				StartCoroutine(OpenDoor());
			}
			else
			{
				doorAudioNo.Play();
			}
		}
	}
	
	public virtual System.Collections.IEnumerator OpenDoor()
	{
		for(int i = 0; i < doorCollection.Length; i++)
		{
			var doorPiece = doorCollection[i];
			if(doorPiece)
			{
				doorPiece.SendMessage("OpenDoor");
			}
		}
		
		changed = true;
		
		if(linkToStateSaver)
		{
			linkToStateSaver.SaveState(1);
		}
		
		yield return new WaitForSeconds(0.2f);
	}
}
