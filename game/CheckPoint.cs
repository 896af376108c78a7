/*
 * Records a respawn point when the player first enters this 2D trigger. It also refills the
 * player's flower life with 100 and plays the pass animation.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CheckPoint : MonoBehaviour
{
	public int spawnPointNumber;

	public Animation anim;

	public bool entered;

	public PlayerController linkToPlayerController;

	public virtual void Start()
	{
		this.linkToPlayerController = (PlayerController)UnityEngine.GameObject.Find("Player").GetComponent("PlayerController");
	}

	public virtual void OnTriggerEnter2D(Collider2D trigger)
	{
		// Nothing in this class resets entered, so the save and the refill happen only on the
		// first entry.
		if (trigger.CompareTag("Player") && !this.entered)
		{
			UnityEngine.Debug.Log("CheckPoint");
			SaveClass.SetInt("SpawnPoint", this.spawnPointNumber);
			this.linkToPlayerController.LifeUpdateFlower(100f);
			this.entered = true;
			this.Enter();
		}
	}

	public virtual void Enter()
	{
		this.anim.Blend("CheckPointPass", 1f, 0.1f);
	}

	public virtual void Main()
	{
	}
}
