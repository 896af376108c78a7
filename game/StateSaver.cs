/*
 * Loads and saves one integer under the scene name with "night" removed plus keyName, so day and
 * night scenes share it. SaveState writes val without updating state, and unlocks trophy 12 for
 * FinalDoor.
 */
using System;
using UnityEngine;

[Serializable]
public class StateSaver : MonoBehaviour
{
	public string levelName;
	public string keyName;
	public int state;
	
	public virtual void Awake()
	{
		levelName = Application.loadedLevelName.Replace("night", string.Empty);
		if (SaveClass.Check(levelName+keyName))
		{
			state = SaveClass.GetInt(levelName+keyName);
		}
		else
		{
			state = 0;
		}
	}
	
	public virtual void SaveState(int val)
	{
		CheckTrophy();
		SaveClass.SetInt(levelName+keyName, val);
	}
	
	public virtual void CheckTrophy()
	{
		if (keyName == "FinalDoor")
		{
			LanleLia.LanleLiaManager.trophyManagerInstance.UnlockTrophy(12);
		}
	}
}
