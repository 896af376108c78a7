/*
 * Passes explosion hits on to the first object in obj while it is active. Type 0 sends
 * ShieldPosition, type 1 sends BombPosition, and any other type does nothing.
 */
using UnityEngine;

[System.Serializable]
public class BombDetector : MonoBehaviour {

	public float forceShield;
	public float forceExplosion;
	public Transform thisTransform;
	public Rigidbody2D thisRigidBody;
	
	public GameObject[] obj;


	public void Awake () {
	}
	
	public void ExplosionHit(int type){
		if(type == 0 && obj[0].activeSelf)obj[0].SendMessage("ShieldPosition");
		if(type == 1 && obj[0].activeSelf)obj[0].SendMessage("BombPosition");
	}

}
