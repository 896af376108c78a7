using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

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
		if ((UnityEngine.Object)this.GetComponent(typeof(StateSaver)))
		{
			this.linkToStateSaver = (StateSaver)(object)this.transform.GetComponent(typeof(StateSaver));
		}
		this.linkToPlayerScript = (PlayerController)(object)UnityEngine.GameObject.Find("Player").GetComponent("PlayerController");
		this.cameraObj = UnityEngine.GameObject.Find("mainCamera");
		this.linkToCameraScript = (CameraScript)(object)this.cameraObj.transform.GetComponent("CameraScript");
	}

	public virtual IEnumerator OnTriggerEnter2D(Collider2D trigger)
	{
		if (trigger.CompareTag("Player"))
		{
			if ((UnityEngine.Object)this.linkToLostForestManager)
			{
				this.linkToLostForestManager.ChangeRoom(this.xRoadExit);
				this.spawnPointNumber = this.linkToLostForestManager.spawnPoint;
			}
			GameClass.controlDisabled = true;
			this.linkToPlayerScript.EndScene();
			this.linkToCameraScript.sceneStart = false;
			this.linkToCameraScript.SendMessage("CloseCamera");
			yield return new UnityEngine.WaitForSeconds(0.8f);
			if ((UnityEngine.Object)this.linkToLostForestManager)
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
