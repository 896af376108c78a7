/*
 * Pushes this rigidbody away from a blast: type 0 from the player's static position with
 * forceShield, type 1 from the bomb's with forceExplosion; other types do nothing.
 */
using UnityEngine;

public class ExplosionManager : MonoBehaviour {

public float forceShield;

public float forceExplosion;

public Transform thisTransform;

public Rigidbody2D thisRigidBody;

public void Awake () {

	thisTransform = transform;
	thisRigidBody = GetComponent<Rigidbody2D>();

}

public void ExplosionHit (int type) {
	
	Vector3 tempForce = Vector3.zero;
	
	if(type == 0) { // Player
	
	tempForce = thisTransform.position - PlayerController.playerPosStatic;
	
	// Normalizing makes the push the same at any distance; applying it at the source point can
	// also spin the body.
	thisRigidBody.AddForceAtPosition(new Vector2(tempForce.x, tempForce.y).normalized * forceShield,new Vector2(PlayerController.playerPosStatic.x, PlayerController.playerPosStatic.y), ForceMode2D.Impulse);
	}
	
	if(type == 1) { // Bomba
		
		
		
	tempForce = thisTransform.position - PlayerBomb.bombPosStatic;
	
	thisRigidBody.AddForceAtPosition(new Vector2(tempForce.x, tempForce.y).normalized * forceExplosion,new Vector2(PlayerBomb.bombPosStatic.x, PlayerBomb.bombPosStatic.y), ForceMode2D.Impulse);
	

	}
	}
}
