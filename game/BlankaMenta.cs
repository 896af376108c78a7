/*
 * Drives a pacing enemy. Calls relayed by BlankaMentaReceiver reach WalkSpeed, Actions and
 * WalkAgain, which pick animator triggers and set a velocity that FixedUpdate applies through the
 * rigidbody. Touching a ChangeDirection trigger starts MechRotation, which turns the body to y 180
 * or 360 through Rotate and flips faceLeft. While inTurn is set, movement stops and the receiver
 * drops its calls. A turn that cannot start at once is flagged in turnDelayed and started from
 * LateUpdate once the animator leaves its transition. Fall sets isDead, which stops movement and
 * turning.
 */
using UnityEngine;
using System.Collections;
using LanleLia.Utility;

public class BlankaMenta : MonoBehaviour
{
	public Animator anim;

	//Animazioni
	public int idle;
	public int idleSpecial;
	public int walk;
	public int attack;
	public int kingKong;
	//Stati
	public int walkState;

	//Variabili
	public bool faceLeft;

	public bool canFall;
	
	//Rigidbody
	public Rigidbody2D thisRigidbody;
	public Transform thisTransform;

	//Variabili Movimento
	public float startVelocity;
	public float velocity;

	//Curve movimento
	public AnimationCurve walkCurve;

	// Attaco se il giocatore gli rimane troppo vicino
	public bool canFollowAttack;
	public float canFollowAttackInterval;
	public float canFollowAttackTime;
	
	// Controllo se il giocatore è dentro la sua zona
	public PlayerController linktoPlayerController;

	public bool playerInTarget;
	public float targetDistance;
	public float targetDistanceNear;

	// Controlli Rotazioni
	public bool inTurn;
	public bool isDead;
	public bool stopRotation;
	public bool turnDelayed;
	public bool canTurn;
	
	// Rotation
	public float curAngle;
	
	//Walk
	public float timer;		// La uso per controllare quando finisce la durata della corsa
	public float duration;	// Durata
	
	// ACTION
	public int actionSequence;
	public int walkSequence;

	// Private Links
	public BlankaMentaReceiver linkToBlankaReceiver;

	// Use this for initialization
	public virtual void Start ()
	{
		// Hashing the parameter names once lets the SetTrigger calls in Actions and WalkAgain pass
		// ints instead of strings.
		idle = Animator.StringToHash("Idle");
		idleSpecial = Animator.StringToHash("IdleSpecial");
		walk = Animator.StringToHash("WalkTrigger");
		attack = Animator.StringToHash("Attack");
		kingKong = Animator.StringToHash("KingKong");
		walkState = Animator.StringToHash("Base.Walk");
		
		// Requires an object named Player with a PlayerController in the scene when Start runs.
		linktoPlayerController = (PlayerController)GameObject.Find("Player").GetComponent("PlayerController");

		// faceLeft true pairs with y 0 and false with y 180. MechRotation keeps the same pairing
		// and uses 360 in place of 0.
		if (faceLeft) {
			Vector3 angles = thisTransform.eulerAngles;
			angles.y = 0;
			thisTransform.eulerAngles = angles;
		} else {
			Vector3 angles = thisTransform.eulerAngles;
			angles.y = 180;
			thisTransform.eulerAngles = angles;
		}
		canFollowAttack = true;
		// canTurn must be true for OnTriggerEnter2D to start the first turn.
		canTurn = true;
		
	}

	public virtual void Deactivate ()
	{
		linkToBlankaReceiver.StopFrana();
	}

	public virtual void ExplosionHit (int val)
	{
		// Explosions only end the enemy while canFall is set. ResetFall clears it.
		if (canFall) {
			Fall ();
		}
	}

	public virtual void Fall ()
	{
		isDead = true;
	}

	public virtual void ResetFall ()
	{
		canFall = false;
	}


	// Update is called once per frame
	public virtual void Update ()
	{
		if (!isDead) {
			
		}
	}

	public virtual void FixedUpdate ()
	{
		if (!isDead && !inTurn) {
			// velocity is in units per second along x, so multiplying by fixedDeltaTime gives this
			// step's offset. There is no motion while the enemy is turning or dead.
			thisRigidbody.MovePosition (thisRigidbody.position + (Vector2)(new Vector3 (velocity, 0, 0) * Time.fixedDeltaTime));
		}
	}

	public virtual void LateUpdate ()
	{
		// A turn deferred by OnTriggerEnter2D starts here once layer 0 is out of transition. Its
		// direction follows the current faceLeft.
		if (!anim.IsInTransition (0) && turnDelayed) {
			stopRotation = false;
			turnDelayed = false;
			
			if (faceLeft) {
				StartCoroutine (MechRotation (1));
			} else {
				StartCoroutine (MechRotation (0));
			}
		}
	}

	public virtual void OnTriggerEnter2D (Collider2D other)
	{
		if (other.CompareTag ("ChangeDirection") && canTurn && !anim.IsInTransition (0) && !isDead) {
			OnScreenLog.Add("Trigger correct");
			// The turn starts at once when the marker is on the side the enemy faces. Facing left,
			// a marker at x 3 against the enemy at x 5 qualifies. A marker on the other side sets
			// turnDelayed instead.
			if ((faceLeft && other.transform.position.x < thisRigidbody.position.x) || (!faceLeft && other.transform.position.x > thisRigidbody.position.x)) {
				OnScreenLog.Add("Trigger correct");
				if (faceLeft) {
					StartCoroutine (MechRotation (1));
				} else {
					StartCoroutine (MechRotation (0));
				}
			} else {
				turnDelayed = true;
			}
		}
	}
	
	public virtual IEnumerator MechRotation (int dir)
	{
		inTurn = true;
		// canTurn stays false until the rotation completes, so ChangeDirection triggers are
		// ignored mid-turn.
		canTurn = false;
		if (dir == 0) {		//Faccio girare verso destra
			// 77f/30 gives a spin of about 2.57 seconds.
			yield return StartCoroutine (Rotate (360, 77f/30));		//Faccio girare verso destra
			
			stopRotation = false;
			// Snapping to the exact end angle removes any remainder from Rotate's last step or
			// from frames skipped by stopRotation.
			Vector3 angles = thisTransform.eulerAngles;
			angles.y = 360;
			thisTransform.eulerAngles = angles;
			faceLeft = true;
			inTurn = false;
			canTurn = true;
		} else if (dir == 1) {		// Faccio girare verso sinistra
			yield return StartCoroutine (Rotate (180, 77f/30));
			
			stopRotation = false;
			Vector3 angles = thisTransform.eulerAngles;
			angles.y = 180;
			thisTransform.eulerAngles = angles;
			faceLeft = false;
			inTurn = false;
			canTurn = true;
		}
	}
	
	public virtual IEnumerator Rotate (float endAngle, float time)
	{
		curAngle = thisTransform.eulerAngles.y;
		// i advances by deltaTime/time. With time 2.57 at 60 frames per second it grows about
		// 0.0065 per frame and reaches 1 after about 154 frames.
		var rate = 1 / time;
		float i = 0f;
		while (i < 1) {
			i += Time.deltaTime * rate;
			// While stopRotation is set, progress still advances but the angle is left alone, so
			// the turn's duration does not stretch.
			if (!stopRotation) {
				Vector3 angles = thisTransform.eulerAngles;
				angles.y = Mathf.LerpAngle (curAngle, endAngle, i);
				thisTransform.eulerAngles = angles;
			}
			if (i >= 1)
				break;
			yield return null;
		}
	}

	public virtual IEnumerator WalkSpeed ()
	{
		timer = 0;
		var dirSpeed = 0;
		// dirSpeed is read once, when the walk starts.
		if (faceLeft) {
			dirSpeed = -1;
		} else {
			dirSpeed = 1;
		}
		while (timer < duration) {
			timer += Time.deltaTime;
			
			// The curve is sampled at normalized time. With duration 2 and timer 0.5 it reads
			// walkCurve at 0.25 and scales startVelocity by that value. A negative dirSpeed sends
			// the enemy left.
			velocity = ((startVelocity * walkCurve.Evaluate (timer / duration)) * dirSpeed);
			
			if (inTurn) {
				// Turning holds the enemy still but lets the walk timer keep running.
				velocity = 0;
			}
			yield return null;
		}
	}

	public virtual void Actions ()
	{
		// With int arguments Range excludes the upper bound, so rndSpecial is 0 to 4.
		var rndSpecial = Random.Range (0, 5);
		if (actionSequence == 0)		// Solo Walk
			anim.SetTrigger (walk);
		if (actionSequence == 1) {		// Idle e IdleSpecial
			// In this step, rolls 0 to 2 set no trigger.
			if (rndSpecial == 3) {
				anim.SetTrigger (idleSpecial);
			} else if (rndSpecial == 4) {
				anim.SetTrigger (idleSpecial);
			}
		}
		
		if (actionSequence == 2) {		// Idle, IdleSpecial e Walk
			// Rolls 0 to 2 walk, 3 plays IdleSpecial and 4 plays KingKong.
			if (rndSpecial == 3) {
				anim.SetTrigger (idleSpecial);
			} else if (rndSpecial == 4) {
				anim.SetTrigger (kingKong);
			} else {
				anim.SetTrigger (walk);
			}
		}
		
		if (actionSequence == 3) {		// Idle, IdleSpecial e Walk + Kingkong
			// Rolls 0, 1 and 4 walk, and rolls 2 and 3 trigger KingKong, a 3-in-5 chance to walk.
			if (rndSpecial == 0) {
				anim.SetTrigger (walk);
			} else if (rndSpecial == 1) {
				anim.SetTrigger (walk);
			} else if (rndSpecial == 2) {
				anim.SetTrigger (kingKong);
			} else if (rndSpecial == 3) {
				anim.SetTrigger (kingKong);
			} else {
				anim.SetTrigger (walk);
			}
		}
		
		// actionSequence cycles 0, 1, 2, 3, so successive calls step through the four patterns.
		actionSequence++;
		if (actionSequence >= 4) {
			actionSequence = 0;
		}
	}
	
	public virtual void WalkAgain ()
	{
		// rndWalk is 0 or 1. In the first two steps a 1 triggers Idle, the third step always does,
		// and walkSequence then wraps from 2 back to 0.
		var rndWalk = Random.Range (0, 2);
		if (walkSequence == 0) {		// Walk				Idle
			if (rndWalk != 0) {
				anim.SetTrigger (idle);
			}
		} else if (walkSequence == 1) {		//Walk			Idle
			if (rndWalk != 0) {
				anim.SetTrigger (idle);
			}
		} else if (walkSequence == 2) {		// Walk
			anim.SetTrigger (idle);
		}
		
		walkSequence++;
		if (walkSequence >= 3) {
			walkSequence = 0;
		}
	}

	public virtual void Main ()
	{
	
	}
}
