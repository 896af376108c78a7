/*
 * Plays the tile opening sequence once, or snaps the tiles to their opened pose at Start when the
 * saved subQuestTriggerOpened count is 5 or more. OpenDoor sets opened before animating, so
 * repeated calls, or calls after Start restored the door, do nothing.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Mattonelle : MonoBehaviour
{
	public Animation[] mattAnim;
	public ParticleSystem[] sbuffi;
	
	public bool opened;
	
	public StateSaver linkToStateSaver;
	
	public virtual void Start()
	{
		LanleLia.Utility.OnScreenLog.Add(SaveClass.GetInt("SignOne")+" "+SaveClass.GetInt("SignTwo")+" "+SaveClass.GetInt("SignThree")+" "+SaveClass.GetInt("SignFour")+" "+SaveClass.GetInt("SignFive")+" "+SaveClass.GetInt("SignSix"));
		
		if (SaveClass.GetInt("subQuestTriggerOpened") >= 5)
		{
			opened = true;
			DoorOpened();
		}
	}
	
	public virtual IEnumerator OpenDoor()
	{
		if (!opened)
		{
			opened = true;
			
			for (int i = 0; i < mattAnim.Length; i++)
			{
				if(mattAnim[i])
				{
					mattAnim[i].Play("Open");
					yield return new WaitForSeconds(0.05f);
					// sbuffi is indexed alongside mattAnim, so it needs at least as many entries.
					sbuffi[i].Play();
					yield return new WaitForSeconds(0.2f);
				}
			}
		}
	}
	
	public virtual void DoorOpened()
	{
		for (int i = 0; i < mattAnim.Length; i++)
		{
			if(mattAnim[i])
			{
				mattAnim[i].Play("Opened");
			}
		}
	}
}
