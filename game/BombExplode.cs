/*
 * Detonates player bombs that enter its trigger through ExplodeLava. It also sets the player's
 * bombBlocked flag while the player is inside and clears it on exit.
 */
using UnityEngine;

public class BombExplode : MonoBehaviour
{

	public PlayerBomb linkToBomb;
	public GameObject fatherObj;
	public ParticleSystem deflectParticle;

	// Player
	public PlayerController linktoPlayerController;

	public virtual void Start ()
	{
		// Requires an object named Player with a PlayerController when Start runs.
		linktoPlayerController = (PlayerController)GameObject.Find("Player").GetComponent("PlayerController");
	}

	public virtual void OnTriggerEnter2D (Collider2D other)
	{
		// A collider tagged PlayerBomb is exploded, and the effect plays only if one is assigned.
		if (other.CompareTag ("PlayerBomb")) {
			((PlayerBomb)other.GetComponent(typeof(PlayerBomb))).ExplodeLava ();
			
			if (deflectParticle)
				deflectParticle.Play ();
		}

		if (other.CompareTag("Player"))
			linktoPlayerController.bombBlocked = true;
	}

	public virtual void OnTriggerExit2D (Collider2D other)
	{
		if (other.CompareTag("Player"))
			linktoPlayerController.bombBlocked = false;
	}

	public virtual void Main ()
	{

	}

}
