/*
 * Rolls an enemy toward the player. Activate schedules CheckPlayer with a random first delay up to
 * checkStart and a random repeat between checkStart and checkTime. Both delays are picked once per
 * activation. CheckPlayer sets the spin direction when the player is within distanceWalk
 * horizontally. FixedUpdate applies the spin and can flip gravity.
 */
using UnityEngine;

[System.Serializable]
public class Rotator: MonoBehaviour
{
	public float startSpeed;
	public float speed;
	public float checkStart;
	public float checkTime;
	public float distanceInvert;
	public float distanceWalk;
	
	public bool canInvert;
	
	
	public LayerMask layerToTest;
	
	public EnemyScript linktoEnemyScript;
	
	private float dist; 
	
	public virtual void  Awake (){
		// The body spins at startSpeed before the first check runs.
		speed = startSpeed;
	}

	public virtual void  Activate (){
		StopAllCoroutines();
		CancelInvoke();
		InvokeRepeating ("CheckPlayer", Random.Range(0, checkStart), Random.Range(checkStart, checkTime));
	}

	public virtual void  Deactivate (){
	}

	public virtual void  Killed (){
		StopAllCoroutines();
		CancelInvoke();
	}

	public virtual void  OnWaterEnter (){
	}

	public virtual void  OnWaterExit (){
	}

	public virtual void  OnCollisionEnter2D (Collision2D collision){
		// Every collision arms one gravity flip.
		canInvert = true;
		if (collision.collider.CompareTag("Black") || collision.collider.CompareTag("Rock"))
			canInvert = true;
	}

	public virtual void  FixedUpdate (){
		if (linktoEnemyScript.isactive)
			linktoEnemyScript.thisRigidbody.MoveRotation(linktoEnemyScript.thisRigidbody.rotation + speed * Time.fixedDeltaTime);
		if (canInvert)
			if (Mathf.Abs(linktoEnemyScript.thisTransform.position.x - linktoEnemyScript.playerTrans.position.x) < distanceInvert){
				// The flip happens once, when the player is horizontally within distanceInvert,
				// and stays disarmed until the next collision.
				linktoEnemyScript.thisRigidbody.gravityScale = linktoEnemyScript.thisRigidbody.gravityScale * -1;
				canInvert = false;
			}
	}
	
	public virtual void  Hit (){
	}

	public virtual void  CheckPlayer (){
		dist = Mathf.Abs(linktoEnemyScript.thisTransform.position.x - linktoEnemyScript.playerTrans.position.x);
		if (dist < distanceWalk){
		// Enemy right of the player under positive gravity gives +startSpeed; under inverted
		// gravity the sign flips. Outside distanceWalk the speed is left unchanged.
		if (linktoEnemyScript.thisTransform.position.x > linktoEnemyScript.playerTrans.position.x)
			if (linktoEnemyScript.thisRigidbody.gravityScale > 0)
				speed = startSpeed;
			else
				speed = -startSpeed;
		else
			if (linktoEnemyScript.thisRigidbody.gravityScale > 0)
				speed = -startSpeed;
			else
				speed = startSpeed;
		}
	}

	public virtual void Main()
	{
	}
}
