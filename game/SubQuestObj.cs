/*
 * Collectible quest piece. Start destroys it if a save key made of the scene name without "night",
 * the object name and number already exists, and it shows tetrisPiece at subQuestNumber-1, so
 * numbering starts at 1. On a 2D trigger entry it spawns objGetParticle and clip at its position
 * with z 0, records the piece in GameClass and the save, shows the HUD, marks itself collected and
 * destroys itself.
 */
using System;
using UnityEngine;

[Serializable]
public class SubQuestObj : MonoBehaviour
{
	public int subQuestNumber;
	public string levelName;
	public string number;
	
	public Transform clip;
	public Transform thisTransform;
	public Transform objGetParticle;
	
	public GameObject[] tetrisPiece;
	
	public int particleNumber;
	
	public PlayerController linkToPlayerController;
	public SceneManager linkToSceneManager;
	public virtual void Start()
	{
		levelName = Application.loadedLevelName.Replace("night", string.Empty);
		
		if (SaveClass.Check(levelName + name + number))
		{
			// Destroy is deferred to the end of the frame, so the rest of Start still runs.
			Destroy(gameObject);
		}
		
		tetrisPiece[subQuestNumber-1].SetActive(true);
		
		linkToPlayerController = GameObject.Find("Player").GetComponent("PlayerController") as PlayerController;
	}
	
	public virtual void OnTriggerEnter2D(Collider2D other)
	{
		PoolManager.Pools["PlayerPool"].Spawn(objGetParticle, new Vector3(thisTransform.position.x, thisTransform.position.y, 0), Quaternion.Euler(-90, 0, 0));
		
		PoolManager.Pools["PlayerPool"].Spawn(clip, new Vector3(thisTransform.position.x, thisTransform.position.y, 0), Quaternion.identity);
		
		GameClass.subQuestObj = subQuestNumber;
		GameClass.mysteryObjects++;
		if (subQuestNumber == 6)
			{
				GameClass.AddGamePercentage(6);	
			}
		SaveClass.SetInt("SubQuestObj", GameClass.subQuestObj);
		
		// The second argument offsets the piece number by 12, so piece 3 passes 15.
		linkToPlayerController.ShowHUD(5, subQuestNumber+12);
		
		SaveClass.SetInt(levelName + name + number, 1);
		CheckTrophy();
		Destroy(gameObject);
	}
	
	public virtual void CheckTrophy()
	{
		if (GameClass.subQuestObj == 1)
		{
			LanleLia.LanleLiaManager.trophyManagerInstance.UnlockTrophy(26);
		}
	}
}
