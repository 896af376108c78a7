/*
 * Sends the player to another level when the Player-tagged collider enters. It updates the night
 * and stage flags, saves optional state, freezes control and fades the screen. It then waits 0.8
 * seconds and loads levelToLoad at spawnPointNumber.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ChangeArea : MonoBehaviour
{
	public GameObject cameraObj;
	public CameraScript linkToCameraScript;
	public StateSaver linkToStateSaver;
	public PlayerController linkToPlayerScript;
	public string levelToLoad;
	public int spawnPointNumber;

	public virtual void Start()
	{
		if ((StateSaver)transform.GetComponent(typeof(StateSaver)))
		{
			linkToStateSaver = (StateSaver)transform.GetComponent(typeof(StateSaver));
		}
		linkToPlayerScript = (PlayerController)GameObject.Find("Player").GetComponent("PlayerController");
		cameraObj = GameObject.Find("mainCamera");
		linkToCameraScript = (CameraScript)cameraObj.transform.GetComponent("CameraScript");
	}

	/// <summary>
	/// Unity runs a trigger message that returns IEnumerator as a coroutine.
	/// </summary>
	public virtual IEnumerator OnTriggerEnter2D(Collider2D trigger)
	{
		if (trigger.CompareTag("Player"))
		{
			CheckNight();
			CheckPaguStage();
			if (linkToStateSaver)
			{
				linkToStateSaver.SaveState(1);
			}
			GameClass.controlDisabled = true;
			linkToPlayerScript.EndScene();
			linkToCameraScript.CloseCamera();
			yield return new WaitForSeconds(0.8f);
			GameClass.teleportUsedInSequence = 0;
			GameClass.LoadLevel(levelToLoad, spawnPointNumber);
		}
	}

	public virtual void CheckPaguStage()
	{
		// Advances the stage only when the saved stage is still 0.
		if (levelToLoad == "2_HUB_B" && SaveClass.GetInt("paguStage") == 0)
		{
			GameClass.paguStage = 1;
			SaveClass.SetInt("paguStage", 1);
		}
	}

	public virtual void CheckNight()
	{
		if (levelToLoad == "1_HUB" || levelToLoad == "2_HUB_A")
		{
			GameClass.isNight = true;
			SaveClass.SetBool("isNight", true);
		}
		// Rewrites the stored name; the suffixed name no longer matches, so a second entry cannot
		// append "night" twice.
		if (GameClass.isNight && (levelToLoad == "1_0" || levelToLoad == "1_1" || levelToLoad == "1_2" || levelToLoad == "1_3" || levelToLoad == "1_4"))
		{
			levelToLoad = levelToLoad + "night";
		}
	}
}
