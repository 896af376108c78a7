/*
 * When damaged, the switch sends ChangeLevel with val to every linked door, can lock itself after
 * one use and saves state 1 through a StateSaver on the same object. On start, a saved state flips
 * the glow to green and, if changeOneTime is set, locks the switch again. ChangeColor toggles
 * switchcolor between 0 (red glow) and 1 (green glow).
 */
using UnityEngine;
using List=System.Collections.Generic;

[System.Serializable]
public class TimedSwitch : MonoBehaviour
{
	public Transform[] doorCollection;

	public float val;
	public int switchcolor ;
	public GameObject glowRed;
	public GameObject glowGreen;
	
	public bool changeDirEditor = false;
	
	public bool changeOneTime;
	public bool changed;
	public bool playAudio;
	
	[HideInInspector]
	public StateSaver linkToStateSaver;
	
	public virtual void Start()
	{		
		switchcolor = 0;
		changeDirEditor = false;
		if(GetComponent(typeof(StateSaver)) as StateSaver)
   		{ 
   			linkToStateSaver = (StateSaver)transform.GetComponent(typeof(StateSaver));
   			
   			if(linkToStateSaver.state == 1)
   			{
   				ChangeColor();
   				if(changeOneTime)
   					changed = true;
   			}
   		}
	}
	
	public virtual void DoDamage(int damage)
	{
		// changed only becomes true when changeOneTime is set, so otherwise every hit repeats the
		// door messages.
		if(!changed)
		{
			if(playAudio)
				((AudioSource)GetComponent(typeof(AudioSource))).Play();

			for(var i = 0; i < doorCollection.Length; i++)
			{
				Transform d = doorCollection[i];
				if(d)
					d.SendMessage("ChangeLevel",val);
			}
			
			if(changeOneTime)
				changed = true;
				
			if(linkToStateSaver)
				linkToStateSaver.SaveState(1);
		}
	}	
	
	public virtual void ChangeColor()
	{
		if(switchcolor ==0)
		{
			glowRed.SetActive(false);
			glowGreen.SetActive(true);
			switchcolor = 1;
		}else if (switchcolor == 1)
		{
			glowRed.SetActive(true);
			glowGreen.SetActive(false);
			switchcolor = 0;
		}
	}
}
