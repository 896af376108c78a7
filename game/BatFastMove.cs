/*
 * Drives a pooled bat enemy through the rigidbody and transform of EnemyScript. On spawn it falls
 * under gravity for half a second, spinning with its collider off, then enables the collider and
 * activates. Once active, FixedUpdate pushes it forward and turns it toward a target, while Fly,
 * repeated every flyTime seconds, lunges when the bat is close. targetSpawnPoint picks the
 * steering goal: while it is true the bat heads to targetPoint and CheckIfNear polls every 3
 * seconds until CheckDistance drops below 15, and then the bat switches to targetTrans.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BatFastMove : UnityEngine.MonoBehaviour
{
	float zLimit;
	public float vel = .0f;
	int live = 0;
	UnityEngine.Quaternion targetRot = new UnityEngine.Quaternion(0f,0f,0f,0f);
	public float flyTime = .0f;
	public UnityEngine.Vector3 forceDirection = new UnityEngine.Vector3(0f,0f,0f);
	public UnityEngine.Vector3 forceDirectionNormalized = new UnityEngine.Vector3(0f,0f,0f);
	public float constantSpeed;
	public float varx;
	public float vary;
	public float sidestepDistance = .0f;
	public float rotSpeed = .0f;
	public UnityEngine.Vector3 relativeForce = new UnityEngine.Vector3(0f,0f,0f);
	public UnityEngine.ParticleSystem eyeParticle = null;
	public EnemyScript linktoEnemyScript = null;
	public UnityEngine.Animator animator = null;
	public UnityEngine.CircleCollider2D col = null;
	/// <summary>
	/// True from despawn until Enter finishes; it blocks Activate and makes FixedUpdate only spin
	/// the bat.
	/// </summary>
	public bool firstSpawn = false;
	public virtual void OnSpawned() => StartCoroutine_Auto(Enter());
	public virtual void OnDespawned()
	{
		((UnityEngine.Collider2D)col.GetComponent(typeof(UnityEngine.Collider2D))).enabled = false;
		firstSpawn = true;
	}
	
	public virtual System.Collections.IEnumerator Enter()
	{
		((UnityEngine.Rigidbody2D)GetComponent(typeof(UnityEngine.Rigidbody2D))).gravityScale = 7;
		yield return new UnityEngine.WaitForSeconds(0.5f);
		((UnityEngine.Rigidbody2D)GetComponent(typeof(UnityEngine.Rigidbody2D))).gravityScale = 0;
		firstSpawn = false;
		((UnityEngine.Collider2D)col.GetComponent(typeof(UnityEngine.Collider2D))).enabled = true;
		Activate();
	}
	
	public virtual void Activate()
	{
		if (!(firstSpawn))
		{
			eyeParticle.Play();
			CancelInvoke();
			// CancelInvoke runs first so that repeated activation does not stack Fly or
			// CheckIfNear repeats; the first Fly comes after a random delay of 1 to 3 seconds.
			InvokeRepeating("Fly",UnityEngine.Random.Range(1f,3f),flyTime);
			if (linktoEnemyScript.targetSpawnPoint)
			{
				InvokeRepeating("CheckIfNear",0f,3f);
			}
		}
	}
	
	public virtual void Deactivate()
	{
		eyeParticle.Stop();
		eyeParticle.Clear();
		linktoEnemyScript.targetSpawnPoint = true;
		CancelInvoke();
	}
	
	public virtual void Stunned()
	{
		linktoEnemyScript.targetSpawnPoint = true;
		CancelInvoke();
	}
	
	public virtual void DeStunned()
	{
		CancelInvoke();
		InvokeRepeating("Fly",UnityEngine.Random.Range(1f,3f),flyTime);
		if (linktoEnemyScript.targetSpawnPoint)
		{
			InvokeRepeating("CheckIfNear",0f,3f);
		}
	}
	
	public virtual void OnWaterEnter()
	{
		linktoEnemyScript.thisRigidbody.velocity = new UnityEngine.Vector2(0f,0f);
		linktoEnemyScript.targetSpawnPoint = true;
		// Velocity is zeroed and the bat heads for targetPoint again, with the first check after 3
		// seconds.
		InvokeRepeating("CheckIfNear",3f,3f);
	}
	
	public virtual void CheckIfNear()
	{
		linktoEnemyScript.ChangeTargetPoint(varx,vary,false);
		float distance = linktoEnemyScript.CheckDistance();
		if (!(distance >= 15))
		{
			linktoEnemyScript.targetSpawnPoint = false;
			CancelInvoke("CheckIfNear");
		}
	}
	
	public virtual void FixedUpdate()
	{
		if (!(firstSpawn))
		{
			relativeForce = linktoEnemyScript.thisTransform.TransformDirection(UnityEngine.Vector3.forward);
			// Applies a force of ten times the bat's forward direction every physics step,
			// whatever the target.
			linktoEnemyScript.thisRigidbody.AddForce(new UnityEngine.Vector2(relativeForce.x * 10,relativeForce.y * 10));
			if (!(linktoEnemyScript.targetSpawnPoint))
			{
				// Aims at targetTrans with z fixed at -3 and turns by deltaTime*rotSpeed per step,
				// e.g. 0.02*5 covers 0.1 of the remaining angle.
				targetRot = UnityEngine.Quaternion.LookRotation(new UnityEngine.Vector3(linktoEnemyScript.targetTrans.position.x,linktoEnemyScript.targetTrans.position.y,-3f) - linktoEnemyScript.thisTransform.position);
				linktoEnemyScript.thisTransform.rotation = UnityEngine.Quaternion.Slerp(linktoEnemyScript.thisTransform.rotation,targetRot,UnityEngine.Time.deltaTime * rotSpeed);
			}
			else
			{
				targetRot = UnityEngine.Quaternion.LookRotation(new UnityEngine.Vector3(linktoEnemyScript.targetPoint.x,linktoEnemyScript.targetPoint.y,-3f) - linktoEnemyScript.thisTransform.position);
				linktoEnemyScript.thisTransform.rotation = UnityEngine.Quaternion.Slerp(linktoEnemyScript.thisTransform.rotation,targetRot,UnityEngine.Time.deltaTime * rotSpeed);
			}
		}
		else
		{
			// While spawning, the bat spins 15 degrees about world up per physics step.
			linktoEnemyScript.thisTransform.Rotate(UnityEngine.Vector3.up * 15f,UnityEngine.Space.World);
		}
	}
	
	public virtual void Fly()
	{
		float distance = linktoEnemyScript.CheckDistance();
		int randAttack = UnityEngine.Random.Range(0,5);
		relativeForce = linktoEnemyScript.thisTransform.TransformDirection(UnityEngine.Vector3.forward);
		// Lunges only when CheckDistance is below sidestepDistance; otherwise this call does
		// nothing further.
		if (!(distance >= sidestepDistance))
		{
			Attack();
		}
	}
	
	public virtual void Attack()
	{
		animator.CrossFade("Attack",1f,0);
		// Uses the relativeForce captured in Fly, scaled by vel.
		linktoEnemyScript.thisRigidbody.AddForce(new UnityEngine.Vector2(relativeForce.x * vel,relativeForce.y * vel),UnityEngine.ForceMode2D.Force);
	}
}
