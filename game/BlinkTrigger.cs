/*
 * Keeps the player's isBlink false while this object's 3D collision lasts and sets it true when
 * the collision ends.
 */
using UnityEngine;
[System.Serializable]
public class BlinkTrigger : MonoBehaviour {

	public PlayerController linkToPlayerScript;

	public void OnCollisionEnter(){
		linkToPlayerScript.isBlink = false;
	}
	public void OnCollisionStay(){
		linkToPlayerScript.isBlink = false;
	}
	public void OnCollisionExit(){
		linkToPlayerScript.isBlink = true;
	}
}
