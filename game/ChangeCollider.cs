/*
 * Swaps between two colliders as the boss loses life: both start hidden, the first appears at life
 * 2, and the second replaces it at life 1.
 */
using UnityEngine;

public class ChangeCollider : MonoBehaviour {


	public Transform collider1Transf;
	public Transform collider2Transf;

	public Roboss_Receiver_CS linkToScript;

	// Use this for initialization
	void Awake () {
		collider1Transf.gameObject.SetActive(false);
		collider2Transf.gameObject.SetActive(false);
	}
	

	// Update is called once per frame
	void Update () {

		// Any other life value leaves both colliders as they were.
		if (linkToScript.life == 2)
		{
			collider1Transf.gameObject.SetActive(true);
		}
		else if (linkToScript.life == 1)
		{
			collider1Transf.gameObject.SetActive(false);
			collider2Transf.gameObject.SetActive(true);
		}
	}
}
