/*
 * Spins the enemy's rigidbody at speed degrees per second through MoveRotation; speed 90 turns it
 * a quarter turn each second.
 */
using UnityEngine;


[System.Serializable]
public class Rot2: MonoBehaviour
{
	public float speed;
	
	public LayerMask layerToTest;
	
	public EnemyScript linktoEnemyScript;
	
	public virtual void  Activate (){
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

	public virtual void  FixedUpdate (){
		linktoEnemyScript.thisRigidbody.MoveRotation(linktoEnemyScript.thisRigidbody.rotation + speed * Time.fixedDeltaTime);
	}
	
	public virtual void  Hit (){
	}

	public virtual void  Main (){
	}
}
