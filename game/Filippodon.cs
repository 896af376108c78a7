/*
 * Controls a swimming enemy on top of EnemyScript. Repeated Fly calls make it lunge or back off at
 * random, and CheckIfNear switches its aim from a spawn-area point to the target. FixedUpdate
 * swims it along its facing, turns it and detects stranding. Water entry and exit toggle gravity
 * and swimming through StartSwim. Activate, Stunned, DeStunned and Deactivate start and cancel the
 * invoked loops, and an unnamed CancelInvoke clears both Fly and CheckIfNear.
 */
using UnityEngine;
using System.Collections;
using LanleLia;

public class Filippodon : MonoBehaviour
{

	private float zLimit;
	public float vel;
	public float moveVel;
	private int live;
	Quaternion targetRot;
	public float flyTime;
	public Vector3 forceDirection;
	public Vector3 forceDirectionNormalized;
	public float constantSpeed;
	public float varx;
	public float vary;
	public float sidestepDistance;
	public float rotSpeed;
	public float rotLook;
	public Vector3 relativeForce;
	public ParticleSystem eyeParticle;

	// Animation
	public Animator anim;

	// Private Links
	public EnemyScript linktoEnemyScript;
		
	public int animMove;
	public int animRutto;
	public int animSecca;
	public int animMoveStop;
	public int animRuttoStop;
	public int animSeccaFine;

	// Underwater
	public float overWaterGravity;
	public bool overWaterTarget;
	public bool canSwim;
	public bool inSecca;
	public LayerMask layerToTest;
	public RaycastHit2D hit;

	public virtual void Awake ()
	{
		// Hashing in Awake makes the ids ready before any trigger is set.
		animMove = Animator.StringToHash ("Move");
		animRutto = Animator.StringToHash ("Rutto");
		animSecca = Animator.StringToHash ("Secca");
		animMoveStop = Animator.StringToHash ("MoveFine");
		animRuttoStop = Animator.StringToHash ("RuttoFine");
		animSeccaFine = Animator.StringToHash ("SeccaFine");
	}

	// Spawn Initialize
	public virtual void OnSpawned ()
	{
	}

	// Despawn Initialize
	public virtual void OnDespawned ()
	{
	}

	public virtual void Activate ()
	{
		eyeParticle.Play ();
		// Clearing first keeps repeated activations from stacking duplicate Fly loops.
		CancelInvoke ();
		// The first lunge comes after a random 1 to 3 seconds, then every flyTime seconds.
		InvokeRepeating ("Fly", Random.Range (1f, 3f), flyTime);

		// CheckIfNear polls every 3 seconds, and only while the enemy still aims at its spawn-area
		// point.
		if (linktoEnemyScript.targetSpawnPoint)
			InvokeRepeating ("CheckIfNear", 0, 3);
	}

	public virtual void Deactivate ()
	{
		eyeParticle.Stop ();
		eyeParticle.Clear ();
		// Setting targetSpawnPoint makes the next Activate or DeStunned aim at the spawn area
		// again and re-arm CheckIfNear.
		linktoEnemyScript.targetSpawnPoint = true;
		CancelInvoke ();
	}

	public virtual void Stunned ()
	{
		linktoEnemyScript.targetSpawnPoint = true;
		CancelInvoke ();
	}

	public virtual void DeStunned ()
	{
		CancelInvoke ();
		InvokeRepeating ("Fly", Random.Range (1f, 3f), flyTime);

		if (linktoEnemyScript.targetSpawnPoint)
			InvokeRepeating ("CheckIfNear", 0, 3);
	}

	public virtual void OnWaterExit ()
	{
		// Stopping by name works because OnWaterEnter starts StartSwim by its string name.
		StopCoroutine ("StartSwim");
		canSwim = false;
		// Leaving water cancels any pending swim start and restores the above-water gravity.
		linktoEnemyScript.thisRigidbody.gravityScale = overWaterGravity;
	}

	public virtual void OnWaterEnter ()
	{
		StartCoroutine ("StartSwim");
		// overWaterTarget makes FixedUpdate aim 5 units below the body for the 2 seconds before
		// swimming begins.
		overWaterTarget = true;
	}

	public virtual IEnumerator StartSwim ()
	{
		if (inSecca)
			SeccaEnd ();

		yield return new WaitForSeconds (2f);
		overWaterTarget = false;
		linktoEnemyScript.thisRigidbody.gravityScale = 0f;
		canSwim = true;
	}

	public virtual void SeccaStart ()
	{
		inSecca = true;
		anim.SetTrigger (animSecca);
	}

	public virtual void SeccaEnd ()
	{
		anim.ResetTrigger (animSecca);
		anim.SetTrigger (animSeccaFine);
		inSecca = false;
	}


	public virtual void CheckIfNear ()
	{
		// varx and vary are passed on each poll to pick a spawn-area point. Within 15 units the
		// enemy switches to chasing targetTrans and polling stops.
		linktoEnemyScript.ChangeTargetPoint (varx, vary, false);
		var dist = linktoEnemyScript.CheckDistance ();
		if (dist < 15) {
			linktoEnemyScript.targetSpawnPoint = false;
			CancelInvoke ("CheckIfNear");
		}
	}

	public virtual void FixedUpdate ()
	{
		// Control Secca
		if (!linktoEnemyScript.isUnderWater) {
			RaycastHit2D hit;
			// Casts 1.5 units down from a point one unit below the body. Any hit on layerToTest
			// while out of water calls SeccaStart, and it is called again every physics step while
			// the hit lasts.
			hit = Physics2D.Raycast (new Vector3 (linktoEnemyScript.thisTransform.position.x, linktoEnemyScript.thisTransform.position.y - 1, 0), -Vector3.up, 1.5f, layerToTest);
			
			if (hit)
				SeccaStart ();
		}

		// Corsa Undewater/
		relativeForce = linktoEnemyScript.thisTransform.TransformDirection(Vector3.forward);
		// Forward force applies only underwater with canSwim set, that is, from 2 seconds after
		// entering water.
		if (linktoEnemyScript.isUnderWater)
			if (canSwim)
				linktoEnemyScript.thisRigidbody.AddForce(new Vector2(relativeForce.x * moveVel, relativeForce.y * moveVel));

		// While stranded the body does not turn.
		if (!inSecca) {
		// Rotazione Nemico
		if (overWaterTarget) {
			// Every aim goal uses rotLook as its z, so the look direction gains a depth part of
			// rotLook minus the body's z. Here the goal also sits 5 units below the body.
			targetRot = Quaternion.LookRotation (new Vector3 (linktoEnemyScript.thisTransform.position.x, 
				linktoEnemyScript.thisTransform.position.y - 5, rotLook) -
				linktoEnemyScript.thisTransform.position);
			
			linktoEnemyScript.thisTransform.rotation = Quaternion.Slerp (linktoEnemyScript.thisTransform.rotation, targetRot, Time.deltaTime * rotSpeed);
		} else {
			if (!linktoEnemyScript.targetSpawnPoint) {
				targetRot = Quaternion.LookRotation (new Vector3 (linktoEnemyScript.targetTrans.position.x, 
			                                                  linktoEnemyScript.targetTrans.position.y, rotLook) -
				                                     linktoEnemyScript.thisTransform.position);
			
				linktoEnemyScript.thisTransform.rotation = Quaternion.Slerp (linktoEnemyScript.thisTransform.rotation, targetRot, Time.deltaTime * rotSpeed);
			} else {
				targetRot = Quaternion.LookRotation (new Vector3 (linktoEnemyScript.targetPoint.x,
			                                                  linktoEnemyScript.targetPoint.y, rotLook) -
				                                     linktoEnemyScript.thisTransform.position);
			
				linktoEnemyScript.thisTransform.rotation = Quaternion.Slerp (linktoEnemyScript.thisTransform.rotation, targetRot, Time.deltaTime * rotSpeed);
			}
		}
		}
	}

	public virtual void Fly ()
	{
		var dist = linktoEnemyScript.CheckDistance();

		// rndDir is 0 to 4.
		var rndDir = Random.Range (0, 5);

			relativeForce = linktoEnemyScript.thisTransform.TransformDirection(Vector3.forward);
			// Inside sidestepDistance, rolls 3 and 4 lunge and 0 to 2 push back at 0.7 of vel.
			// Beyond it the enemy always lunges. At exactly sidestepDistance nothing happens.
			if (dist < sidestepDistance) {
				if (rndDir >= 3)
					Attack ();
				if (rndDir < 3)
					linktoEnemyScript.thisRigidbody.AddForce(new Vector2(relativeForce.x * vel * -0.7f, relativeForce.y * vel * -0.7f));
			} else {
				if (dist > sidestepDistance) {
					Attack ();
				}
			}
	}

	public virtual void Attack ()
	{
		// Uses relativeForce as last set by Fly or FixedUpdate, the body's forward axis.
		linktoEnemyScript.thisRigidbody.AddForce(new Vector2(relativeForce.x * vel, relativeForce.y * vel));
	}

	public virtual void Main ()
	{
	}
}
