/*
 * Moves the player to another room or spawn point when an object tagged Player enters this 2D
 * trigger. Control is frozen, the player's scene is ended and the camera closes. After 0.8 seconds
 * the player is placed at the chosen spawn point without loading a scene. A linked forest manager
 * picks the room from xRoadExit before the wait and is told of the entry after it.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class ChangeAreaLostForest : MonoBehaviour
{
	public GameObject cameraObj;

	public CameraScript linkToCameraScript;

	public StateSaver linkToStateSaver;

	public PlayerController linkToPlayerScript;

	public string levelToLoad;

	public int spawnPointNumber;

	public int xRoadExit;

	public LostForestManager linkToLostForestManager;

	public virtual void Start()
	{
		if (this.GetComponent(typeof(StateSaver)))
		{
			this.linkToStateSaver = (StateSaver)this.transform.GetComponent(typeof(StateSaver));
		}
		this.linkToPlayerScript = (PlayerController)UnityEngine.GameObject.Find("Player").GetComponent("PlayerController");
		this.cameraObj = UnityEngine.GameObject.Find("mainCamera");
		this.linkToCameraScript = (CameraScript)this.cameraObj.transform.GetComponent("CameraScript");
	}

	public virtual IEnumerator OnTriggerEnter2D(Collider2D trigger)
	{
		if (trigger.CompareTag("Player"))
		{
			if (this.linkToLostForestManager)
			{
				this.linkToLostForestManager.ChangeRoom(this.xRoadExit);
				// The manager's spawn point overrides the inspector value, so it must be read
				// after ChangeRoom has run.
				this.spawnPointNumber = this.linkToLostForestManager.spawnPoint;
			}
			GameClass.controlDisabled = true;
			this.linkToPlayerScript.EndScene();
			this.linkToCameraScript.sceneStart = false;
			this.linkToCameraScript.SendMessage("CloseCamera");
			yield return new UnityEngine.WaitForSeconds(0.8f);
			if (this.linkToLostForestManager)
			{
				this.linkToLostForestManager.NewEnter(this.xRoadExit);
			}
			this.linkToPlayerScript.InitialiseNoSpawn(this.spawnPointNumber);
		}
	}

	public virtual void Main()
	{
	}
}
