/*
 * Drives a flying enemy that waits near its spawn point, then closes in on a target and punches.
 * Activate starts a CheckIfNear poll every 3 seconds. Once the target is within aggroDist and the
 * enemy is not underwater, that poll is swapped for a repeating Fly, which either backs off or
 * attacks. FixedUpdate turns batTransform toward the target or the spawn point and pushes the
 * rigidbody along its facing while canMove is set. Attack only stops the body and fires the
 * animator trigger. The lunge and the hit values on both EnemyScript links come from the Punch
 * coroutine, which MrBeezonReceiver starts.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MrBeezon: MonoBehaviour
{
	public float punchVel;
	public float avoidVel;
	
	public float attackDistance;
	public bool isAttacking;
	Quaternion targetRot;
	
	public float aggroDist;
	
	public float flyTime;
	
	public Vector3 forceDirection;
	
	public Vector3 forceDirectionNormalized;
	public float constantSpeed;
	
	public float varx;
	public float vary;
	public float sidestepDistance;
	
	public float movSpeed;
	public float rotSpeed;
	
	public Vector3 relativeForce;

	public ParticleSystem eyeParticle;
	
	public EnemyScript linktoEnemyScript;
	public EnemyScript linktoEnemyScriptPunch;
	
	
	public Animator anim;
	public int animHit;
	public int animShield;
	public int animAttack;

	public CircleCollider2D col;
	public Collider2D punchCollider;
	

	public bool charge;
	
	public bool canMove;

	public Transform batTransform;
	
	public virtual void  Start (){
		animHit = Animator.StringToHash("Hit");
		animShield = Animator.StringToHash("Shield");
		animAttack = Animator.StringToHash("Attack");
		linktoEnemyScript.targetSpawnPoint = true;
	}

	public virtual void  OnSpawned (){
	}

	public virtual void  OnDespawned (){
	}
	
	public virtual void  Activate (){
		canMove = true;
		eyeParticle.Play();
		// Cancelling first stops repeated activations from stacking several polls.
		CancelInvoke();
		InvokeRepeating("CheckIfNear", 0, 3);
	}

	public virtual void  Deactivate (){
		eyeParticle.Stop();
		eyeParticle.Clear();
		linktoEnemyScript.targetSpawnPoint = true;
		CancelInvoke();
	}

	public virtual void  Stunned (){
		linktoEnemyScript.targetSpawnPoint = true;
		
		CancelInvoke();
	}

	public virtual void  DeStunned (){
		CancelInvoke();
		linktoEnemyScript.thisRigidbody.gravityScale = 0;
		// Resumes whichever loop matches the current phase: the spawn-point poll, or Fly with its
		// first call after half of flyTime. A flyTime of 2 gives calls at 1, 3 and 5 seconds.
		if (linktoEnemyScript.targetSpawnPoint)
			InvokeRepeating("CheckIfNear", 0, 3);
		else
			InvokeRepeating("Fly", flyTime/2, flyTime);
	}

	public virtual void  OnWaterEnter (){
		StartCoroutine(linktoEnemyScript.KillFunction());
	}
	
	public virtual void  CheckIfNear (){
		// The target point is refreshed from varx and vary before the distance is read.
		linktoEnemyScript.ChangeTargetPoint(varx, vary, false);
		float dist = linktoEnemyScript.CheckDistance();
		if (dist < aggroDist){
			if (!linktoEnemyScript.isUnderWater){
				InvokeRepeating("Fly", flyTime/2, flyTime);
				linktoEnemyScript.targetSpawnPoint = false;
				// Only the poll is cancelled by name, so the Fly schedule started just above keeps
				// running.
				CancelInvoke("CheckIfNear");
			}
		}
	}

	public virtual void  FixedUpdate (){
		
		// isAttacking lets this start one Attack per approach; ResetAttack or the end of Punch
		// clears it again.
		if (linktoEnemyScript.CheckDistance() <= attackDistance){
			if(!isAttacking){
				isAttacking = true;
				Attack();	
			}	
		}

		// While charge is set the facing is frozen, so the punch keeps its direction.
		if (!charge){
			relativeForce = batTransform.TransformDirection(Vector3.forward);
			if (!linktoEnemyScript.targetSpawnPoint){
				// The aim point is placed at z -3. Inside FixedUpdate Time.deltaTime is the fixed
				// step, so rotSpeed 5 with a 0.02 s step turns about a tenth of the remaining
				// angle per step.
				targetRot = Quaternion.LookRotation(new Vector3(linktoEnemyScript.targetTrans.position.x, linktoEnemyScript.targetTrans.position.y, -3.0f) - linktoEnemyScript.thisTransform.position);
				batTransform.rotation = Quaternion.Slerp(batTransform.rotation, targetRot, Time.deltaTime * rotSpeed);
			}else{
				targetRot = Quaternion.LookRotation(new Vector3(linktoEnemyScript.targetPoint.x, linktoEnemyScript.targetPoint.y, -3.0f) - linktoEnemyScript.thisTransform.position);
				batTransform.rotation = Quaternion.Slerp(batTransform.rotation, targetRot, Time.deltaTime * rotSpeed);
			}
		}
		
		// The force is movSpeed times the unit facing. Attack clears canMove, and only Activate or
		// the end of Punch sets it again.
		if (canMove)
			linktoEnemyScript.thisRigidbody.AddForce(new Vector2(relativeForce.x * movSpeed, relativeForce.y * movSpeed));
		

		
	}
	
	public virtual void  Fly (){
		float dist = linktoEnemyScript.CheckDistance();
		// The integer Range excludes 5, giving 0 to 4. Values 3 and 4 (two in five) attack, and 0
		// to 2 push backward along the facing with avoidVel.
		int number = Random.Range(0, 5);
		relativeForce = batTransform.TransformDirection(Vector3.forward);
		relativeForce = relativeForce.normalized;


		if (dist < sidestepDistance){
			if (number >= 3)
				Attack();
			if (number < 3)
				linktoEnemyScript.thisRigidbody.AddForce(new Vector2(relativeForce.x * -avoidVel, relativeForce.y * -avoidVel));
			
		}else{
			Attack();
		}
		
	}

	public virtual void  Hit (){
		anim.SetTrigger(animHit);
		StartCoroutine(ResetAttack());
	}

	public virtual IEnumerator  ResetAttack (){
		// Acts only while an attack is running. It zeros the hit values on both links, ends the
		// charge, and allows a new attack after 0.5 s.
		if (isAttacking){
			linktoEnemyScript.playerDamage = 0;
			linktoEnemyScript.playerStun = false;
			linktoEnemyScript.playerStunTime = 0;
			linktoEnemyScript.playerFling = false;
			linktoEnemyScript.playerFlingForce = 0;
			linktoEnemyScript.damageEnemy = false;
			
			linktoEnemyScriptPunch.playerDamage = 0;
			linktoEnemyScriptPunch.playerStun = false;
			linktoEnemyScriptPunch.playerStunTime = 0;
			linktoEnemyScriptPunch.playerFling = false;
			linktoEnemyScriptPunch.playerFlingForce = 0;
			linktoEnemyScriptPunch.damageEnemy = false;
			
			charge = false;
			
			yield return new WaitForSeconds (0.5f);
			isAttacking	= false;
		}

	}

	public virtual IEnumerator  Punch (){
		// Both links get the same hit values (0.7 damage, 0.5 s stun, fling force 4000) for the
		// punch window only.
		linktoEnemyScript.playerDamage = 0.7f;
		linktoEnemyScript.playerStun = true;
		linktoEnemyScript.playerStunTime = 0.5f;
		linktoEnemyScript.playerFling = true;
		linktoEnemyScript.playerFlingForce = 4000;
		linktoEnemyScript.damageEnemy = false;

		linktoEnemyScriptPunch.playerDamage = 0.7f;
		linktoEnemyScriptPunch.playerStun = true;
		linktoEnemyScriptPunch.playerStunTime = 0.5f;
		linktoEnemyScriptPunch.playerFling = true;
		linktoEnemyScriptPunch.playerFlingForce = 4000;
		linktoEnemyScriptPunch.damageEnemy = false;
		
		charge = true;
	
		relativeForce = batTransform.TransformDirection(Vector3.forward);
		relativeForce = relativeForce.normalized;
		// One push of punchVel along the facing; the body is then stopped after 0.6 s.
		linktoEnemyScript.thisRigidbody.AddForce(new Vector2(relativeForce.x * punchVel, relativeForce.y * punchVel));
		yield return new WaitForSeconds (0.6f);

		linktoEnemyScript.thisRigidbody.velocity = new Vector2(0, 0);
		
		
		linktoEnemyScript.playerDamage = 0;
		linktoEnemyScript.playerStun = false;
		linktoEnemyScript.playerStunTime = 0;
		linktoEnemyScript.playerFling = false;
		linktoEnemyScript.playerFlingForce = 0;
		linktoEnemyScript.damageEnemy = false;
		
		linktoEnemyScriptPunch.playerDamage = 0;
		linktoEnemyScriptPunch.playerStun = false;
		linktoEnemyScriptPunch.playerStunTime = 0;
		linktoEnemyScriptPunch.playerFling = false;
		linktoEnemyScriptPunch.playerFlingForce = 0;
		linktoEnemyScriptPunch.damageEnemy = false;
		
		// Steering resumes 0.3 s after the hit values are cleared. A new attack and movement are
		// allowed one second later, 1.9 s after the punch began.
		yield return new WaitForSeconds (0.3f);
		charge = false;
		yield return new WaitForSeconds (1);
		isAttacking	= false;
		canMove = true;
		
	}

	public virtual void PunchEffect(){
	
	
	}

	public virtual void  Shield (){

		// Stops the body in place before the shield animation; ResetAttack then clears any running
		// attack.
		linktoEnemyScript.thisRigidbody.velocity = new Vector2(0, 0);
		anim.SetTrigger(animShield);
		StartCoroutine(ResetAttack());

	}

	public virtual void  Attack (){
		// Clearing canMove halts FixedUpdate's forward push until Punch ends.
		canMove = false;
		linktoEnemyScript.thisRigidbody.velocity = new Vector2(0, 0);
		anim.SetTrigger(animAttack);
	}

	public virtual void  Main (){
	}
}
