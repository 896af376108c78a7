/*
 * Kills the player on contact: any 2D collision with a Player-tagged collider deals 100 damage
 * through the PlayerController found at Start.
 */
using UnityEngine;

[System.Serializable]
public class KillerDoor : MonoBehaviour {

public PlayerController linktoPlayerController;

	public void Start () {
	
			linktoPlayerController = GameObject.Find("Player").GetComponent("PlayerController") as PlayerController;	
	}
	
	public void OnCollisionEnter2D (Collision2D collision) {
			if(collision.collider.CompareTag("Player")){
				linktoPlayerController.DoDamage(100, transform.position, false, 0, false, 0);
			}
	}
}
