/*
 * Turns mainLight off whenever any 3D collider enters its trigger, with no tag check; Start caches
 * the Player object and its controller.
 */
using UnityEngine;

[System.Serializable]
public class LightFlower : MonoBehaviour
{
	public GameObject player;
	public PlayerController linkToPlayerController;
	public GameObject mainLight;

	public virtual void Start () 
	{
		player = GameObject.Find("Player");
		
		linkToPlayerController = (PlayerController)player.transform.GetComponent("PlayerController");
	}

	public virtual void OnTriggerEnter(Collider other) 
	{
		mainLight.SetActive(false);
	}

	public virtual void Main() {}
}
