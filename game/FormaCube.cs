/*
 * Drives an enemy cube whose movement goes through a linked EnemyScript, which holds its
 * rigidbody, transform and current target. Each physics step picks one behaviour: patrol the nav
 * points while scanning for the player, chase and shield-attack once alerted, trail the player
 * while friendly, or steer to a trigger once powered up. After any of these it clamps the speed.
 * An alert spreads to the linked cubes in turn. If the player gets as far as the flee distance,
 * the chase ends and a 10 s countdown starts that teleports the cube to the first nav point,
 * unless a nav point is reached first while navPointNumber is still 1.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FormaCube : MonoBehaviour {
	
/// <summary>
/// Cubes that are alerted one by one when this one is; the alerted guard in Alert keeps cubes that
/// link to each other from looping.
/// </summary>
public  FormaCube[]  otherFormas  ;
	
/// <summary>
/// When true, the patrol reverses at the last nav point instead of wrapping to index 0.
/// </summary>
public  bool  pingPong  ;				
public  bool  dirBack  ;					
public  Transform[]  navPoints  ;
/// <summary>
/// Index into navPoints of the current patrol target; CheckPoint keeps it within 0..Length-1.
/// </summary>
public  int  navPointNumber  ;			
public  Transform  currentNavPointTrans  ;  			
public  float  navPointDistance  ;				

public  Transform  cubeTrail  ;			
public  Transform  cubeTrails  ;			

public  float  playerDistanceFlee  ;		
public  float  playerDistanceAttack  ;		
public float playerDistanceAttackWait;

/// <summary>
/// Mask for the wide circle cast; only a Player-tagged hit on it counts.
/// </summary>
public  LayerMask  layerToTestPlayerOnly  ;	
/// <summary>
/// Mask for the sight ray; only the ray's first hit counts, so any collider on this mask in front
/// of the player hides the player.
/// </summary>
public  LayerMask  layerToTestPlayer  ;		

public  bool  canAttack  ;					
public  bool  alerted  ;						
public bool goingBack;

public  bool  followPlayerFriendly  ;			


/// <summary>
/// Set by PowerUpTrigger and never cleared here; while true, every other behaviour in FixedUpdate
/// is skipped.
/// </summary>
public  bool  poweringUpTrigger  ;					
public  float  normalSpeed  ;					
public  float  maxNormalSpeed  ;			
public  float  followSpeed  ;				
public  float  maxFollowSpeed  ;			

public  float  moveSpeed  ;					
public  float  rotSpeed  ;					
/// <summary>
/// The look target gets z = -lookVal, which tilts forward out of the plane; only x and y of forward
/// push the body, so a planar gap of 3 and a z gap of 4 leave 0.6 of moveSpeed.
/// </summary>
public  float  lookVal  ;					
public  float  lookValFollow  ;				

public  Vector3  v  ;						
public  float  vMagnitude  ;				
public  float  maxVelocity  ;				
public  float  sqrMaxVelocity  ;			
public  Vector3  relativeForce  ;			

Quaternion targetRot;						

public  GameObject  attackCollider  ;		
public  ParticleSystem  attackParticles  ;	
public  EnemyScript  linktoEnemyScript  ;	
/// <summary>
/// One buffer shared by both casts, allocated once; the NonAlloc casts report at most 3 hits.
/// </summary>
public RaycastHit2D[] hitsCast;

public  Renderer  eye  ;					
public  Material  evilEyeMat  ;			
public  Material  followEyeMat  ;			

public  Transform  formaTransform  ;		
public Collider2D thisCollider;
public  PlayerController  linktoPlayerController  ;

/// <summary>
/// Needs a GameObject named "Player" and at least one nav point, since the first target is
/// navPoints[0].
/// </summary>
void  Start (){			

		canAttack = true;					
		attackCollider.SetActive(false);	
		
		linktoPlayerController = (PlayerController) GameObject.Find("Player").GetComponent("PlayerController");
		linktoEnemyScript.targetTrans = navPoints[0];
		hitsCast  = new RaycastHit2D[3];

		TrailEnable();  
	}
	
	void NextPoint  (){			
	}
	
	public  void  Hit  ()  		
	{
		Alert();
	}

	public  void  Alert  ()  {
		if (!alerted) {
			eye.sharedMaterial = evilEyeMat;	
			alerted = true;						
			StartCoroutine(LaunchAlert());		
		}
	}

		/// <summary>
		/// Alerts the linked cubes 0.2 s apart; with 3 links they are alerted at 0, 0.2 and 0.4 s.
		/// </summary>
		public  IEnumerator  LaunchAlert  ()  
	{
	  for ( var i = 0; i < otherFormas.Length; i += 1) {	
      otherFormas[i].Alert();
	  yield return  new WaitForSeconds(0.2f);
    }
	  
	}

	void  FixedUpdate (){			
		relativeForce = formaTransform.TransformDirection(Vector3.forward);	

		if (!poweringUpTrigger) {
		
			if (!alerted) {								
				
				CheckPoint();							
			
				// The 40-unit distance gate keeps the casts out of steps where the player is far
				// away. The circle cast has radius 5 and reaches 20 units along forward.
				if (linktoEnemyScript.CheckDistancePlayer() < 40) {			
					int i = Physics2D.CircleCastNonAlloc(linktoEnemyScript.thisTransform.position, 5, relativeForce, hitsCast, 20, layerToTestPlayerOnly.value);

					for ( var n = 0; n < i; n += 1) {
					
						// A circle hit only leads to the narrower ray test; it does not alert on
						// its own.
						if (hitsCast[n].collider.CompareTag("Player")) {
							CheckSeePlayer();
							break;
						}
					}
				}
				
			} else {
				CheckDistancePlayer();
			}
		
			// While the cube is heading back, a player within 15 re-alerts it without any sight
			// test.
			if (!alerted) {
				if (goingBack) {
					if (linktoEnemyScript.CheckDistancePlayer() < 15) {
						Alert();
					}
				}
			}

			if (alerted) {																		
				moveSpeed = followSpeed;															
				maxVelocity = maxFollowSpeed;														
				relativeForce = formaTransform.TransformDirection (Vector3.forward);		  		
				linktoEnemyScript.thisRigidbody.AddForce (new Vector2(relativeForce.x * moveSpeed, relativeForce.y * moveSpeed ));	
				targetRot = Quaternion.LookRotation(new Vector3 (linktoEnemyScript.playerTrans.position.x, linktoEnemyScript.playerTrans.position.y, -lookValFollow) - linktoEnemyScript.thisTransform.position);	
				// Slerp turns a fixed fraction of the remaining angle each step: with rotSpeed 5
				// and a 0.02 s step, 10% of it.
				formaTransform.rotation = Quaternion.Slerp(formaTransform.rotation, targetRot, Time.deltaTime * rotSpeed);						

				// AttackWithShield clears canAttack at once, so only one attack runs at a time.
				if (canAttack) {																			
					if (linktoEnemyScript.CheckDistancePlayer() < playerDistanceAttack) {					
						StartCoroutine(AttackWithShield());													
					}
				}

			} else if (!alerted && followPlayerFriendly) {			
			
				// Friendly follow uses patrol speeds but aims at the player.
				moveSpeed = normalSpeed;
				maxVelocity = maxNormalSpeed;
				relativeForce = formaTransform.TransformDirection (Vector3.forward);				
				linktoEnemyScript.thisRigidbody.AddForce (new Vector2(relativeForce.x * moveSpeed, relativeForce.y * moveSpeed ));	
				targetRot = Quaternion.LookRotation(new Vector3 (linktoEnemyScript.playerTrans.position.x, linktoEnemyScript.playerTrans.position.y, -lookVal) - linktoEnemyScript.thisTransform.position);	
				formaTransform.rotation = Quaternion.Slerp(formaTransform.rotation, targetRot, Time.deltaTime * rotSpeed);						
				
			} else {
			
				moveSpeed = normalSpeed;
				maxVelocity = maxNormalSpeed;
				relativeForce = formaTransform.TransformDirection (Vector3.forward);				
				linktoEnemyScript.thisRigidbody.AddForce (new Vector2(relativeForce.x * moveSpeed, relativeForce.y * moveSpeed ));	
				targetRot = Quaternion.LookRotation(new Vector3 (linktoEnemyScript.targetTrans.position.x, linktoEnemyScript.targetTrans.position.y, -lookVal) - linktoEnemyScript.thisTransform.position);	
				formaTransform.rotation = Quaternion.Slerp(formaTransform.rotation, targetRot, Time.deltaTime * rotSpeed);						
				
			}
			
		} else {
			// While powered up, targetTrans is the trigger that PowerUpTrigger set.
			moveSpeed = normalSpeed;
			maxVelocity = maxNormalSpeed;
			relativeForce = formaTransform.TransformDirection (Vector3.forward);
			linktoEnemyScript.thisRigidbody.AddForce (new Vector2(relativeForce.x * moveSpeed, relativeForce.y * moveSpeed ));	
			targetRot = Quaternion.LookRotation(new Vector3 (linktoEnemyScript.targetTrans.position.x, linktoEnemyScript.targetTrans.position.y, -lookVal) - linktoEnemyScript.thisTransform.position);	
			formaTransform.rotation = Quaternion.Slerp(formaTransform.rotation, targetRot, Time.deltaTime * rotSpeed);						
		}

		// Runs after every branch's force, so the clamp holds whatever mode applied.
		CheckVel();													
	}

/// <summary>
/// The sight ray is ignored while PlayerController.isDisguised is true. Seeing an undisguised
/// player also ends friendly follow.
/// </summary>
public  void  CheckSeePlayer  ()  {
			
	int n = Physics2D.RaycastNonAlloc(linktoEnemyScript.thisTransform.position,relativeForce,hitsCast,20,layerToTestPlayer.value);
			
		if (n > 0 && hitsCast[0] && hitsCast[0].collider.CompareTag("Player") && !PlayerController.isDisguised){
			followPlayerFriendly = false;
			Alert();												
		}
	}

  public  void  DisguiseCall  ()  {
		followPlayerFriendly = true;			
		eye.sharedMaterial = followEyeMat;		
	}
 
  /// <summary>
  /// The coroutine is stopped and started by name, so each time the chase ends the 10 s countdown
  /// starts over rather than running twice.
  /// </summary>
  public  void  CheckDistancePlayer  ()  {
		if (linktoEnemyScript.CheckDistancePlayer() >= playerDistanceFlee) {
			navPointNumber = 1;
			alerted = false;										
			goingBack = true;
			StopCoroutine("WaitToTeleport");
			StartCoroutine("WaitToTeleport");
		}
	}

	/// <summary>
	/// goingBack is checked after the wait, so reaching a nav point while navPointNumber is 1
	/// (which clears it) cancels the jump. The trail is dropped and a new one spawned a frame after
	/// the move, so the new trail starts at the new spot.
	/// </summary>
	public  IEnumerator  WaitToTeleport  ()  {
		yield return  new WaitForSeconds(10);	
		if (goingBack) {
			TrailDisable();  													
			linktoEnemyScript.thisTransform.position = navPoints[0].position;  	
			yield return null;  									
			TrailEnable();  													
		}
	}

	/// <summary>
	/// With 4 points and pingPong on, reaching index 3 gives 4, which resets to 3 with dirBack set;
	/// the next step, still in range, moves to 2. Without pingPong, 4 wraps to 0.
	/// </summary>
	void  CheckPoint (){								
		if (linktoEnemyScript.CheckDistance() <= navPointDistance) {				

			if (goingBack) {															
				if (navPointNumber == 1) {											
					StopCoroutine("WaitToTeleport");										
					goingBack = false;										
				}
			}

			if (dirBack) {
				navPointNumber--;							
			} else {
				navPointNumber++;						
			}
			if (navPointNumber == navPoints.Length) {   				
				if (pingPong) {											
					dirBack = true;
					navPointNumber = navPoints.Length - 1;	
				} else {
					navPointNumber = 0;											
				}				
			}
			// At the low end, the patrol turns forward again at index 1.
			if (navPointNumber == -1) {									
				dirBack = false;										
				navPointNumber = 1;
			}		
			linktoEnemyScript.targetTrans = navPoints[navPointNumber];		
		}
	}
	

	  /// <summary>
	  /// The argument is not read; any call alerts.
	  /// </summary>
	  public  void  Shield  (int val)  			
	{
		Alert();
	}

		/// <summary>
		/// The attack collider is active for one frame only, then the cooldown
		/// playerDistanceAttackWait must pass.
		/// </summary>
		public  IEnumerator  AttackWithShield  ()  
	{
	  canAttack = false;						
	  attackParticles.Play();					
	  attackCollider.SetActive(true);			
	  yield return null;						
	  attackCollider.SetActive(false);			
	  yield return new WaitForSeconds(playerDistanceAttackWait);	
	  canAttack = true;							
	}

  /// <summary>
  /// Spawns a trail from "CubePool" only when none is held, and hands it the enemy transform
  /// through ActivateTrail.
  /// </summary>
  public  void  TrailEnable  ()  {
		if (!cubeTrail) {																						
			cubeTrail = PoolManager.Pools["CubePool"].Spawn(cubeTrails, linktoEnemyScript.thisTransform.TransformPoint(0, 0, 0), linktoEnemyScript.thisTransform.rotation)  as Transform;			
			cubeTrail.SendMessage ("ActivateTrail", linktoEnemyScript.thisTransform);  													
		}
	}

  /// <summary>
  /// Clearing the reference lets the next TrailEnable spawn a fresh trail.
  /// </summary>
  public  void  TrailDisable  ()  {
		if (cubeTrail) {																			
			cubeTrail.SendMessage ("CancelTrail");  				
			cubeTrail = null;
		}
	}

	/// <summary>
	/// Comparing squared lengths avoids a square root: with max 5, a velocity of (6,8) is rescaled
	/// to (3,4).
	/// </summary>
	void CheckVel  (){
		v = linktoEnemyScript.thisRigidbody.velocity;	
		vMagnitude = v.magnitude;							
		if(v.sqrMagnitude > maxVelocity*maxVelocity)  {										
	        linktoEnemyScript.thisRigidbody.velocity = v.normalized * maxVelocity; 				
		}	
	}

  /// <summary>
  /// Also turns off this cube's collider and shows the evil eye; the cube then steers toward
  /// triggerTrans.
  /// </summary>
  public  void  PowerUpTrigger  (Transform triggerTrans)  {
		poweringUpTrigger = true;						
		thisCollider.enabled = false;					
		eye.sharedMaterial = evilEyeMat;				
		linktoEnemyScript.targetTrans = triggerTrans;	
	}
}
