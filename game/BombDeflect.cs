/*
 * Bounces player bombs back. An entering bomb runs its RevertBomb coroutine, the deflect effect
 * plays facing y 180, and the parent object gets a Shield message with value 2 if it handles one.
 */
using UnityEngine;

public class BombDeflect : MonoBehaviour
{

	public PlayerBomb linkToBomb;
	public GameObject fatherObj;
	public ParticleSystem deflectParticle;

	public virtual void OnTriggerEnter2D (Collider2D other)
	{
		if (other.CompareTag ("PlayerBomb")) {
			// The coroutine is started on this component, not on the bomb.
			StartCoroutine (((PlayerBomb)other.GetComponent(typeof(PlayerBomb))).RevertBomb ());
			if (deflectParticle) {
				deflectParticle.transform.eulerAngles = new Vector3 (0, 180, 0);
				deflectParticle.Play ();
			}
			if (fatherObj) {
				fatherObj.SendMessage ("Shield", 2, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public virtual void Main ()
	{

	}

}
