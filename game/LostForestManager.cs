/*
 * Tracks the exits taken through a repeating forest room and turns them into a spawn index. Start
 * builds sequenceRandom from six saved sign values. Each ChangeRoom appends the exit digit to
 * currentSequence and picks spawnPoint 8, 7 or 6 when it equals sequenceRandom, sequenceKonami or
 * sequenceManual, or else a default for that exit. NewEnter shows one of three random crossroad
 * objects, and shows xRoadTeleport only when the new exit and lastExit differ by two.
 */
using System;
using UnityEngine;

[Serializable]
public class LostForestManager : MonoBehaviour
{
	public GameObject xRoadOne, xRoadTwo, xRoadThree, xRoadTeleport;
	public string currentSequence ;
	public string sequenceRandom ;
	public string sequenceKonami ;
	public string sequenceManual ;
	public int lastExit;
	
	public int spawnPoint;
	
	
	public virtual void Start()
	{
		// Digits are joined with no separator, so saved values 1, 2, 0, 3, 1, 2 give "120312".
		sequenceRandom = (SaveClass.GetInt("SignOne")+ string.Empty +SaveClass.GetInt("SignTwo")).ToString() + SaveClass.GetInt("SignThree")+ string.Empty +SaveClass.GetInt("SignFour")+ string.Empty +SaveClass.GetInt("SignFive")+ string.Empty +SaveClass.GetInt("SignSix");
		LanleLia.Utility.OnScreenLog.Add(sequenceRandom);
	}
	
	public virtual void ActivateTeleport()
	{
		// -1 matches none of the pairs in NewEnter, so the next entry hides the teleport.
		lastExit = -1;
		xRoadTeleport.SetActive(true);
	}
	
	public virtual void ChangeRoom(int val)
	{
		currentSequence = currentSequence + string.Empty + val;
		LanleLia.Utility.OnScreenLog.Add(currentSequence);
		LanleLia.Utility.OnScreenLog.Add(sequenceRandom);
		
		if (currentSequence == sequenceRandom)
		{
			spawnPoint = 8;
		}
		else if (currentSequence == sequenceKonami)
		{
			spawnPoint = 7;
		}
		else if (currentSequence == sequenceManual)
		{	
			spawnPoint = 6;
		}
		else if (val == 0)
		{
			spawnPoint = 3;
		}
		else if (val == 1)
		{
			spawnPoint = 4;
		}
		else if (val == 2)
		{
			spawnPoint = 5;
		}
		else if (val == 3)
		{
			spawnPoint = 2;
		}
	}
	
	public virtual void NewEnter(int val)
	{
		/*---------------------------
		0	RIGHT 	SPAWNS TOP
		1	BOTTOM 	SPAWNS RIGHT
		2	LEFT 	SPAWNS BOTTOM
		3	TOP		SPAWNS LEFT
		---------------------------*/
		
		xRoadTeleport.SetActive(false);
		if ((val == 0 && lastExit == 2)||
			(val == 1 && lastExit == 3)||
			(val == 2 && lastExit == 0)||
			(val == 3 && lastExit == 1))
		{
			xRoadTeleport.SetActive(true);
		}
		lastExit = val;
		
		xRoadOne.SetActive(false);
		xRoadTwo.SetActive(false);
		xRoadThree.SetActive(false);
		
		int randomInt = UnityEngine.Random.Range(0, 3);
		
		if( randomInt == 0 )
		{
			xRoadOne.SetActive(true);
		}
		
		if( randomInt == 1 )
		{
			xRoadTwo.SetActive(true);
		}
		
		if( randomInt == 2 )
		{
			xRoadThree.SetActive(true);
		}
	}
}
