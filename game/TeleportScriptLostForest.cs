/*
 * Exit teleport that resets a linked LostForestManager before moving the player to a spawn point
 * in the same scene. Contact while opened clears the manager's currentSequence, calls
 * ActivateTeleport and saves state 1. It then ends the scene, closes the camera and checks the
 * trophy. After 0.9 s it calls InitialiseNoSpawn with spawnPointNumber.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TeleportScriptLostForest : MonoBehaviour
{
	public GameObject cameraObj;
	public CameraScript linkToCameraScript;
	public StateSaver linkToStateSaver;
	public PlayerController linkToPlayerScript;
	public int spawnPointNumber;
	public bool opened;
	public ParticleSystem teleportParticle;
	public LostForestManager linkToLostForestManager;

	public virtual void Start()
	{
		if (GetComponent(typeof(StateSaver)))
			linkToStateSaver = (StateSaver)GetComponent(typeof(StateSaver));
		linkToPlayerScript = (PlayerController)GameObject.Find("Player").GetComponent("PlayerController");
		cameraObj = GameObject.Find("mainCamera");
		linkToCameraScript = (CameraScript)cameraObj.transform.GetComponent("CameraScript");
	}

	public virtual IEnumerator OnTriggerEnter2D()
	{
		if (opened) {
			// The manager link is optional; without it the rest of the sequence still runs.
			if (linkToLostForestManager) {
				Debug.Log("LostForestReset");
				// An empty sequence is set before ActivateTeleport is called.
				linkToLostForestManager.currentSequence = string.Empty;
				linkToLostForestManager.ActivateTeleport();
			}
			if (linkToStateSaver)
				linkToStateSaver.SaveState(1);
			linkToPlayerScript.TeleportBlinkOut();
			linkToPlayerScript.EndScene();
			linkToCameraScript.sceneStart = false;
			teleportParticle.Play();
			linkToCameraScript.SendMessage("CloseCamera");
			// Runs before the wait, so an unlock happens at contact rather than at respawn.
			CheckTrophy();
			yield return new WaitForSeconds(0.9f);
			linkToPlayerScript.InitialiseNoSpawn(spawnPointNumber);
		}
	}

	public virtual void CheckTrophy()
	{
		// Only a teleport whose spawnPointNumber is 10 unlocks trophy 28 through the trophy
		// manager instance.
		if (spawnPointNumber == 10)
			LanleLia.LanleLiaManager.trophyManagerInstance.UnlockTrophy(28);
	}

	public virtual void Main()
	{
	}
}
