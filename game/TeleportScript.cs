/*
 * Sends the player to another destination once a gate has set opened. Contact plays the exit
 * effects, waits 0.8 s, then calls GameClass.Teleport with teleportNumber. Start finds the Player
 * and mainCamera objects by name, so both must exist when it runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TeleportScript : MonoBehaviour
{
	public GameObject cameraObj;
	public CameraScript linkToCameraScript;
	public StateSaver linkToStateSaver;
	public PlayerController linkToPlayerScript;
	public int teleportNumber;
	public bool opened;
	public ParticleSystem teleportParticle;

	public virtual void Start()
	{
		// A StateSaver on this GameObject replaces any inspector value; otherwise the serialized
		// field stays.
		if (GetComponent(typeof(StateSaver)))
			linkToStateSaver = (StateSaver)GetComponent(typeof(StateSaver));
		linkToPlayerScript = (PlayerController)GameObject.Find("Player").GetComponent("PlayerController");
		cameraObj = GameObject.Find("mainCamera");
		linkToCameraScript = (CameraScript)cameraObj.transform.GetComponent("CameraScript");
	}

	public virtual IEnumerator OnTriggerEnter2D()
	{
		// Any collider entering fires this, and opened is the only gate.
		if (opened) {
			if (linkToStateSaver)
				linkToStateSaver.SaveState(1);
			teleportParticle.Play();
			linkToPlayerScript.TeleportBlinkOut();
			linkToCameraScript.SendMessage("CloseCameraTeleport");
			// The delay gives the blink-out and camera close time to play before the teleport.
			yield return new WaitForSeconds(0.8f);
			GameClass.Teleport(teleportNumber);
		}
	}

	public virtual void Main()
	{
	}
}
