/*
 * Drives a swimming enemy through its linked EnemyScript. Activate schedules Fly on a repeating
 * timer, and each Fly call either swims toward the player, drifts sideways, stops, or starts a
 * Shock. Update casts a ray up or down, following the vertical velocity; on a hit against
 * layerToTest it cancels Fly and runs HitTop or HitBottom, which later reschedule it. Shock
 * freezes the body, charges, then shows shockObj and three lightning bolts whose targets keep
 * jumping around a circle. When the Shock ends, gravity is restored and Fly is rescheduled, but
 * only if the enemy is still active. Leaving water starts EnemyScript.KillFunction.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class JellyMove : MonoBehaviour {
	
	private float zLimit;
	
	public float vel = 0f;
	
	private float rot = 0f;
	
	private int live;
	

	
//======================JELLY==============================//
	public float flyTime;
	
	public Vector3 forceDirection;
	public Vector3 forceDirectionNormalized;
	
	public float constantSpeed;
	
	public Animation batAnimation;
	public float varx;
	public float vary;
	
	/// <summary>
	/// Both distances are compared with EnemyScript.CheckDistance in Fly. Within shockDistance a
	/// Shock starts. Within moveDistance the enemy may swim toward the player.
	/// </summary>
	public float moveDistance;
	public float shockDistance;
	public LayerMask layerToTest;
	public bool alreadyHit;
	
	/// <summary>
	/// Gates Update's raycasts. HitTop and HitBottom clear it before their first yield, so it is
	/// already false on the next frame and one contact starts only one coroutine.
	/// </summary>
	public bool canCast = true;
	public float timeCast;
	//charge time when casting shock
	public float shockCharge;
	//duration of the shock
	public float shockDuration;
	public GameObject shockObj;
	public ParticleSystem chargeShock;
	public ParticleSystem[] bornParticle;
	public ParticleSystem[] moveParticle;
	public ParticleSystem[] stayParticle;
	
	public Transform lightningOne;
	public Transform lightningTwo;
	public Transform lightningThree;
	
	public Transform lightningTargetOne;
	public Transform lightningTargetTwo;
	public Transform lightningTargetThree;
	public EnemyScript linktoEnemyScript;
	
	public float rotateSpeed;
	public float overWaterGravity;
	public float underWaterGravity;
	
	public AudioSource shockSound;
	public RaycastHit2D hit;
	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so rotateSpeed is a whole number
	/// from -10 to 9.
	/// </summary>
	public void Awake(){
	
		
		chargeShock.Stop();
		shockObj.SetActive(false);
		
		CancelInvoke();
	
		rotateSpeed = Random.Range(-10,10);


		StopLightingObj();
	}
	/// <summary>
	/// Restores the underwater gravity and hides every shock visual, then waits one frame and hides
	/// the lightning again.
	/// </summary>
	public IEnumerator Activate(){
		
		linktoEnemyScript.thisRigidbody.gravityScale = underWaterGravity;
		chargeShock.Stop();
		shockObj.SetActive(false);
		StopLightingObj();
		
		CancelInvoke();
		// The first Fly runs after 3 seconds, then every flyTime seconds. The CancelInvoke above
		// keeps a second schedule from stacking on an existing one.
		InvokeRepeating("Fly",3,flyTime);
		
		yield return null;
		
		
		StopLightingObj();
		
	}
	
	public void Deactivate() {
		
		
		chargeShock.Stop();
		shockObj.SetActive(false);
		StopLightingObj();
		
		// Stops all shock visuals, timers and particles, then leaves the body motionless with no
		// gravity.
		CancelInvoke();
		
		
		for(var bornParticleLoop = 0; bornParticleLoop < bornParticle.Length; bornParticleLoop++) {
			bornParticle[bornParticleLoop].Stop();
		}
		
		for(var moveParticleLoop = 0; moveParticleLoop < moveParticle.Length; moveParticleLoop++) {
			moveParticle[moveParticleLoop].Clear(true);
			moveParticle[moveParticleLoop].enableEmission = false;
		}
		for(var stayParticleLoop = 0; stayParticleLoop < stayParticle.Length; stayParticleLoop++) {
			stayParticle[stayParticleLoop].Clear();
			stayParticle[stayParticleLoop].Stop();
		}
		
		
		CancelInvoke("Fly");
		linktoEnemyScript.thisRigidbody.gravityScale = 0;
		linktoEnemyScript.thisRigidbody.velocity = new Vector2(0,0);
		linktoEnemyScript.thisRigidbody.gravityScale = 0;
		
	}
	
	public void OnWaterExit(){
			LanleLia.Utility.OnScreenLog.Add("WaterExit");
			StartCoroutine(linktoEnemyScript.KillFunction());

	}
	public void OnWaterEnter(){
	LanleLia.Utility.OnScreenLog.Add("EnterWater");
	}
	
	public void Update () {
		// Reset every frame and set only when a downward ray hits, so it reports a bottom contact
		// for the current frame alone.
		alreadyHit = false;
		if(linktoEnemyScript.isactive){
			if(canCast){
				if(linktoEnemyScript.thisRigidbody.velocity.y > 0){
					
					// Rising: this ray probes up to 2 units above the centre.
					hit = Physics2D.Raycast(new Vector3(linktoEnemyScript.thisTransform.position.x,linktoEnemyScript.thisTransform.position.y,0),Vector3.up,2,layerToTest);
					if(hit){
						CancelInvoke("Fly");
						StartCoroutine(HitTop());
					}
				}
				if(linktoEnemyScript.thisRigidbody.velocity.y < 0){
					
					// Falling: the ray starts 0.5 below the centre and is 0.5 long, so it covers
					// the band from 0.5 to 1.0 units below.
					hit = Physics2D.Raycast(new Vector3(linktoEnemyScript.thisTransform.position.x,linktoEnemyScript.thisTransform.position.y-0.5f,0),-Vector3.up,0.5f,layerToTest);
						
					if(hit){
						CancelInvoke("Fly");
						StartCoroutine(HitBottom());
						alreadyHit = true;
					}
					 
				}
				
			}
		}
		
	}
	/// <summary>
	/// After a top contact, holds still for timeCast seconds, then restores gravity and reschedules
	/// Fly.
	/// </summary>
	public IEnumerator HitTop(){
		canCast = false;
		
		linktoEnemyScript.thisRigidbody.velocity = new Vector2(0,0);
		
		yield return new WaitForSeconds(timeCast);
		
		linktoEnemyScript.thisRigidbody.gravityScale = underWaterGravity;
		canCast=true;
		InvokeRepeating("Fly",3,flyTime);
	}
	/// <summary>
	/// After a bottom contact, bounces up toward the player at vertical speed vel. Then, after
	/// timeCast seconds, it reschedules Fly.
	/// </summary>
	public IEnumerator HitBottom(){
		canCast = false;
		
		linktoEnemyScript.thisRigidbody.velocity = new Vector2(0,0);
		
		
			Vector3 directionx = linktoEnemyScript.CheckDirection();
						 	
							directionx = directionx.normalized;
			
							linktoEnemyScript.thisRigidbody.velocity = new Vector3(directionx.x*vel,vel);
							SwimUp(directionx);
			
			yield return new WaitForSeconds(timeCast);
		
		canCast=true;
		InvokeRepeating("Fly",3,flyTime);
		
	}
	
	public void Fly ()
	{
		// An inactive enemy stops all its timers and halts, so no further Fly calls occur until it
		// is activated again.
		if(!linktoEnemyScript.isactive){
			CancelInvoke();
			
			linktoEnemyScript.thisRigidbody.velocity = new Vector2(0,0);
			return;
		}
		var currentDistance = linktoEnemyScript.CheckDistance();
	
		if(currentDistance <= shockDistance){
				
				StartCoroutine (Shock(shockCharge,shockDuration));
		}
		if (currentDistance <= moveDistance){
			
			
			 // Swimming toward the player happens only when the player is above.
			 if(linktoEnemyScript.playerTrans.position.y > linktoEnemyScript.thisTransform.position.y){
				// The int range gives 0 to 4. Values 0 to 3 (four of five cases) swim toward the
				// player; 4 may shock.
				var chance = Random.Range(0,5);
				if(chance <=3){
					
			 	var direction = linktoEnemyScript.CheckDirection();
			 			
			 	
			 	direction = direction.normalized;
			 	
			 	linktoEnemyScript.thisRigidbody.velocity = new Vector3(direction.x*vel,vel);
			 	SwimUp(direction);
			 	
			 	
				}
				// Within shockDistance a Shock was already started above, so the extra distance
				// test here avoids starting a second one.
				if(chance == 4 && currentDistance > shockDistance){
					
					
			 		StartCoroutine (Shock(shockCharge,shockDuration));
				}
			 }
		}
		else{
				// Out of range, the int range gives 0 to 7. Values 0–1 drift left at 10 and 2–3
				// drift right at 10. Value 4 stops. Values 5–7 (three of eight) shock.
				var index = Random.Range(0,8);
				
				if(index == 0 || index == 1){
				linktoEnemyScript.thisRigidbody.velocity = new Vector2(-10,0);
				}
				
				if(index == 2 || index == 3){
				linktoEnemyScript.thisRigidbody.velocity = new Vector2(10,0);
				}
				
				if(index == 4){
				linktoEnemyScript.thisRigidbody.velocity = new Vector2(0,0);
				}
				
				if(index >4){
				 	StartCoroutine (Shock(shockCharge,shockDuration));	
				}
			 	
		}
	}

	/// <summary>
	/// Vertical speed is always vel; horizontal speed is vel scaled by direct.x. For example,
	/// direct (0.6, 0.8) with vel 5 gives velocity (3, 5).
	/// </summary>
	public void SwimUp(Vector3 direct)
	{linktoEnemyScript.thisRigidbody.velocity = new Vector2(direct.x * vel, vel);}
	
	


	
	/// <summary>
	/// Cancels Fly and hovers with zero gravity. After chargeTime, it shows the shock and lightning
	/// for shockTime while ChangeTargetPos moves the bolt targets. It then hides everything and
	/// restores underWaterGravity.
	/// </summary>
	public IEnumerator Shock(float chargeTime,float shockTime){
		CancelInvoke("Fly");
		linktoEnemyScript.thisRigidbody.gravityScale = 0;
		linktoEnemyScript.thisRigidbody.velocity = new Vector2(0,0);
		
		shockSound.Play();
		chargeShock.Play();
		yield return new WaitForSeconds(chargeTime);
		
		chargeShock.Stop();
		shockObj.SetActive(true);
		StartLightning();
		
		StartCoroutine(ChangeTargetPos(shockTime));
		yield return new WaitForSeconds(shockTime);
		
		// shockObj receives Stop while still active, since deactivating first would keep the
		// message from reaching its scripts' Stop methods.
		shockObj.SendMessage("Stop");
		shockObj.SetActive(false);
		
		StopLightning();
		linktoEnemyScript.thisRigidbody.gravityScale = underWaterGravity;
		if(linktoEnemyScript.isactive)
			InvokeRepeating("Fly",3,flyTime);

	}
	/// <summary>
	/// Targets are placed before the bolts are enabled, so each bolt starts at a point on the
	/// circle.
	/// </summary>
	public void StartLightning(){
			lightningTargetOne.position = FindPointOnCircle();
			lightningTargetTwo.position = FindPointOnCircle();
			lightningTargetThree.position = FindPointOnCircle();	
			
			lightningOne.gameObject.SetActive(true);	
			lightningTwo.gameObject.SetActive(true);	
			lightningThree.gameObject.SetActive(true);	
			
			lightningOne.SendMessage("SetActive",true);
			lightningTwo.SendMessage("SetActive",true);
			lightningThree.SendMessage("SetActive",true);	
	}
	public void StopLightning(){
		lightningOne.SendMessage("SetActive",false);
		lightningTwo.SendMessage("SetActive",false);
		lightningThree.SendMessage("SetActive",false);	
		
		lightningOne.gameObject.SetActive(false);	
		lightningTwo.gameObject.SetActive(false);	
		lightningThree.gameObject.SetActive(false);	
		
	}
	/// <summary>
	/// Hides the bolt objects without sending SetActive messages, unlike StopLightning.
	/// </summary>
	public void StopLightingObj(){
		lightningOne.gameObject.SetActive(false);	
		lightningTwo.gameObject.SetActive(false);	
		lightningThree.gameObject.SetActive(false);	
	}
	/// <summary>
	/// Spreads shockTime over 300 repositionings. For example, 3 seconds gives a wait of 0.01 s
	/// between them. The loop also ends as soon as shockObj is deactivated.
	/// </summary>
	public IEnumerator ChangeTargetPos(float timing){
		timing = timing/300;
		for(var i=0;i<300 && shockObj.activeSelf;i++){
			lightningTargetOne.position = FindPointOnCircle();
			lightningTargetTwo.position = FindPointOnCircle();
			lightningTargetThree.position = FindPointOnCircle();
			
			yield return new WaitForSeconds(timing);
		}
		
	}
	/// <summary>
	/// The angle is a whole number of degrees from 0 to 359. For example, 90 gives (0, 1, 0) × 8 =
	/// (0, 8, 0) in the enemy's local space. TransformPoint then applies the enemy's position,
	/// rotation and scale.
	/// </summary>
	public Vector3 FindPointOnCircle()
     {    
      // Declare the angle in degrees.
      float angle = Random.Range(0, 360);
 
      
      // Define a Vector3 to use to get our values.
      Vector3 tempVector = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0);
      
      return linktoEnemyScript.thisTransform.TransformPoint(tempVector * 8);   // Return our value.
     }
	
}
