/*
 * Moves the player to a spawn point within the scene instead of teleporting away. On contact while
 * opened it ends the scene on the player and camera and closes the camera. After 0.9 s it calls
 * InitialiseNoSpawn with spawnPointNumber.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TeleportScript42 : MonoBehaviour
{
	public GameObject cameraObj;
	public CameraScript linkToCameraScript;
	public StateSaver linkToStateSaver;
	public PlayerController linkToPlayerScript;
	public int spawnPointNumber;
	public bool opened;
	public ParticleSystem teleportParticle;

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
		// opened is never cleared here, so every entry while it is open repeats the whole
		// sequence.
		if (opened) {
			linkToPlayerScript.TeleportBlinkOut();
			linkToPlayerScript.EndScene();
			// Cleared together with EndScene before the camera closes.
			linkToCameraScript.sceneStart = false;
			teleportParticle.Play();
			linkToCameraScript.SendMessage("CloseCamera");
			yield return new WaitForSeconds(0.9f);
			linkToPlayerScript.InitialiseNoSpawn(spawnPointNumber);
		}
	}

	public virtual void Main()
	{
	}
}
