/*
 * Drives a walking enemy that paces left and right, turns when it touches direction-change
 * triggers, aims its head at the player, and, while the player is within range, drops a timed
 * volley of spawned targets on the player's position. Damage works in two stages. A TurboHit taken
 * while walking opens a fall window (canFall) and plays a hit animation. A second TurboHit or an
 * ExplosionHit inside that window calls Fall, which ends the mech if the animator is in a hit
 * state. Turning runs as nested coroutines and sets inTurn, which pauses movement in FixedUpdate
 * until the turn ends.
 */
using System.Collections;
using UnityEngine;
using LanleLia.Utility;

[System.Serializable]
public class MechUridium : MonoBehaviour {

	public Animator anim;
	public int hitBack;
	public int hitFront;
	public int fallFront;
	public int fallBack;

	/// <summary>
	/// State hashes are compared against fullPathHash, so the names carry the "Base." layer prefix,
	/// unlike the trigger hashes above.
	/// </summary>
	public int walkState;
	public int hitFrontState;
	public int hitBackState;

	/// <summary>
	/// Facing left goes with a negative velocity and a y angle of 0 or 360; facing right goes with
	/// a positive velocity and a y angle of 180.
	/// </summary>
	public bool faceLeft;
	/// <summary>
	/// The fall window: set by the first accepted TurboHit and cleared only by ResetFall.
	/// </summary>
	public bool canFall;
	
	public Rigidbody2D thisRigidbody;
	public Transform thisTransform;
	
	public Rigidbody2D mechRigidBody;
	public float startVelocity;
	public float velocity;

	public Transform headTransform;
	public Transform eyeTransform;
	public float zDistance;
	public float eyeSpeed;
	
	public Transform mechUridiumTarget;
	public bool canFollowAttack;
	public float canFollowAttackInterval;
	public float canFollowAttackTime;
	public PlayerController linktoPlayerController;
	public bool playerInTarget;
	public float targetDistance;
	public float targetDistanceNear;
	public bool inTurn;
	public bool isDead;
	public bool stopRotation;
	/// <summary>
	/// Set when a direction trigger is touched from behind; LateUpdate performs the turn on a later
	/// frame, once the mech is walking again.
	/// </summary>
	public bool turnDelayed;
	public bool canTurn;
	public float curAngle;
	
	public Transform hitNoDamageSound;
	public Transform hitDamageSound;
	
	public ParticleSystem deadParticle;
	public ParticleSystem hitParticle;
	public ParticleSystem hitNoDamageParticle;
	
	public Renderer[] enemyMesh;
	public Material[] baseMaterial;
	public Material noDamageMaterial;
	public Material damageMaterial;
	
	public void Start () {
		hitBack = Animator.StringToHash("HitBack");
		hitFront = Animator.StringToHash("HitFront");
		fallFront = Animator.StringToHash("FallFront");
		fallBack = Animator.StringToHash("FallBack");
		
		walkState = Animator.StringToHash("Base.Walk");
		hitFrontState = Animator.StringToHash("Base.AnimHitFront");
		hitBackState = Animator.StringToHash("Base.AnimHitBack");
		
		linktoPlayerController = (PlayerController)GameObject.Find("Player").GetComponent("PlayerController");
		// Range is checked every half second rather than every frame; Update reads the cached
		// playerInTarget flag.
		InvokeRepeating("PlayerInTarget", 0, .5f);
	
		if(faceLeft)
		{
			velocity = -startVelocity;
			thisTransform.eulerAngles = new Vector3(thisTransform.eulerAngles.x, 0, thisTransform.eulerAngles.z);
		}
		else
		{
			velocity = startVelocity;
			thisTransform.eulerAngles = new Vector3(thisTransform.eulerAngles.x, 180, thisTransform.eulerAngles.z);
		}
		
		canFollowAttack = true;
		canTurn = true;
	}
	
	/// <summary>
	/// Only accepted while walking with the window closed; a TurboHit with the window already open
	/// goes straight to Fall, and one in any other state does nothing.
	/// </summary>
	public void TurboHit () {
		if(anim.GetCurrentAnimatorStateInfo(0).fullPathHash.Equals(walkState) && !canFall)
		{
			canFall = true;
			
			if(!isDead)
				ReceiveDamage();
				
			// A hit mid-turn freezes Rotate and snaps to the turn's end angle; MechRotation still
			// completes and flips faceLeft and velocity afterwards.
			if(inTurn)
			{
				stopRotation = true;
				
				if(faceLeft)
					thisTransform.eulerAngles = new Vector3(thisTransform.eulerAngles.x, 180, thisTransform.eulerAngles.z);
				else
					thisTransform.eulerAngles = new Vector3(thisTransform.eulerAngles.x, 360, thisTransform.eulerAngles.z);
			}
			
			// Chooses front or back by where the player stands relative to facing: mech at x 2,
			// player at x 5, facing left means the player is behind it, so HitBack.
			if(thisRigidbody.position.x <= PlayerController.playerPosStatic.x)
			{
				if(faceLeft)
					anim.SetTrigger(hitBack);
				else
					anim.SetTrigger(hitFront);
			}
			else if(faceLeft)
				anim.SetTrigger(hitFront);
			else
				anim.SetTrigger(hitBack);
		}
		else if(canFall)
			Fall();
	}
	
	public void ExplosionHit (int val) {
		// Explosions only finish the mech inside the fall window; otherwise a live mech just shows
		// the no-damage flash and sound.
		if(canFall && !isDead)
			Fall();
		else if(!isDead)
			TakeNoDamage();
	}
	
	public void Fall () {
		if(!isDead)
		ReceiveDamage();
		
		// Death needs the animator to be in a hit state; in any other state only the damage
		// feedback plays and isDead stays false.
		if(anim.GetCurrentAnimatorStateInfo(0).fullPathHash.Equals(hitFrontState))
		{
			anim.SetTrigger(fallFront);
			isDead = true;
		}
		else if(anim.GetCurrentAnimatorStateInfo(0).fullPathHash.Equals(hitBackState))
		{
			anim.SetTrigger(fallBack);
			isDead = true;
		}
	}
	
	public void ResetFall () {
		canFall = false;
		
		anim.ResetTrigger(fallFront);
		anim.ResetTrigger(fallBack);
	}
	
	public void Update () {
		if(!isDead)
		{
			// Looks at the player's x and y on a fixed z plane, so the head's depth offset stays
			// constant.
			headTransform.LookAt(new Vector3(PlayerController.playerPosStatic.x, 
											PlayerController.playerPosStatic.y, zDistance));
			eyeTransform.Rotate(Vector3.forward * eyeSpeed * Time.deltaTime);
			
			// Clearing canFollowAttack stops Update from starting a second volley;
			// FollowExplosions sets it again when it ends.
			if(playerInTarget && canFollowAttack)
			{
				canFollowAttack = false;
				StartCoroutine(FollowExplosions());
			}
		}
	}

	public void FixedUpdate () {
		if(anim.GetCurrentAnimatorStateInfo(0).fullPathHash.Equals(walkState) && 
			!anim.IsInTransition(0) && !isDead && !inTurn)
			{
				// Velocity is in units per second: with -2 and a 0.02 s fixed step, the mech moves
				// 0.04 left each physics step.
				mechRigidBody.MovePosition(mechRigidBody.position + new Vector2(velocity, 0) * Time.fixedDeltaTime);
			}
	}
	
	public void LateUpdate () {
		// Runs a deferred turn in the first frame the mech is walking and out of transition; this
		// path does not check canTurn.
		if(anim.GetCurrentAnimatorStateInfo(0).fullPathHash.Equals(walkState) && 
			!anim.IsInTransition(0) && turnDelayed && !isDead)
			{
				stopRotation = false;
				turnDelayed = false;
				
				if(faceLeft)
					StartCoroutine(MechRotation(1));
				else
					StartCoroutine(MechRotation(0));
			}
	}
	
	public void OnTriggerEnter2D (Collider2D other) {
		if(other.CompareTag("ChangeDirection") && canTurn)
			if(anim.GetCurrentAnimatorStateInfo(0).fullPathHash.Equals(walkState) && 
				!anim.IsInTransition(0) && !isDead)
				{
					// Turns at once only if the trigger lies ahead: facing left with the trigger
					// at a smaller x, or facing right with it at a larger x.
					if(faceLeft && other.transform.position.x < thisRigidbody.position.x ||
						!faceLeft && other.transform.position.x > thisRigidbody.position.x)
					{
						OnScreenLog.Add("Trigger correct");
						
						if(faceLeft)
							StartCoroutine(MechRotation(1));
						else
							StartCoroutine(MechRotation(0));
					}
					else
						turnDelayed = true;
				}
	}
	
	/// <summary>
	/// dir 0 turns a right-facing mech to face left (y 360); dir 1 turns a left-facing mech to face
	/// right (y 180). While it runs, canTurn is false, so OnTriggerEnter2D ignores further
	/// triggers.
	/// </summary>
	public IEnumerator MechRotation(int dir){
	
	inTurn = true;
	canTurn = false;

		if(dir == 0)
		{
			yield return StartCoroutine(Rotate(360, 0.5f));
			stopRotation = false;
			velocity = -startVelocity;
			// Sets the exact end angle once the lerp is done, whether or not stopRotation froze
			// it.
			thisTransform.eulerAngles = new Vector3(thisTransform.eulerAngles.x, 360, thisTransform.eulerAngles.z);
			faceLeft = true;
			inTurn = false;
			canTurn = true;
		}
		else if(dir == 1)
		{
			yield return StartCoroutine(Rotate(180, 0.5f));				
			stopRotation = false;
			velocity = startVelocity;
			thisTransform.eulerAngles = new Vector3(thisTransform.eulerAngles.x, 180, thisTransform.eulerAngles.z);
			faceLeft = false;
			inTurn = false;
			canTurn = true;
		}
	}
	
	/// <summary>
	/// Lerps y along the shortest arc over `time` seconds: time 0.5 gives rate 2, so at 60 fps
	/// about 30 frames.
	/// </summary>
	public IEnumerator Rotate(float endAngle, float time){
		
		curAngle = thisTransform.eulerAngles.y;
		float rate = 1f/time;
		
		float i = 0;
		while(i < 1f){
			i += Time.deltaTime * rate;
			
			if(!stopRotation)
				thisTransform.eulerAngles = new Vector3(thisTransform.eulerAngles.x, Mathf.LerpAngle(curAngle, endAngle, i), thisTransform.eulerAngles.z);
				
			// Skipping the last yield lets the caller go on in the same frame the turn reaches 1.
			if(i < 1f)
				yield return null;
		}
	}
	
	public void PlayerInTarget () {
		// Distance is measured in 3D, so a difference in z also counts.
		if(Vector3.Distance(PlayerController.playerPosStatic, thisTransform.position) <= targetDistance)
			playerInTarget = true;
		else
			playerInTarget = false;
	}
		
	public IEnumerator FollowExplosions () {
	
		// With interval 0.5 and canFollowAttackTime 3, targets spawn at 0, 0.5 … 2.5 s and the
		// next volley is allowed at 6 s; once dead, the remaining passes skip without waiting.
		for(int i = 0; i < 6; i++)
		{
			if(!isDead)
			{
				TargetActivate(PlayerController.playerPosStatic);
				yield return new WaitForSeconds(canFollowAttackInterval);
			}
		}
	
		yield return new WaitForSeconds(canFollowAttackTime);
		canFollowAttack = true;
	}
	
	public void Target () {
		TargetActivate(PlayerController.playerPosStatic);
	}
		
	public void TargetActivate (Vector3 pos) {
		PoolManager.Pools["MechUridiumPool"].Spawn(mechUridiumTarget, pos, Quaternion.identity);
	}
	
	public void ReceiveDamage () {
		linktoPlayerController.CameraShake(.3f, .7f, true);
		StartCoroutine(DamageMesh());
	}
	
	public void TakeNoDamage () {
		PoolManager.Pools["EssentialParticlePool"].Spawn(hitNoDamageParticle, new Vector3(thisRigidbody.transform.position.x, thisRigidbody.transform.position.y, -9), Quaternion.identity);
		PoolManager.Pools["EnemySound"].Spawn(hitNoDamageSound, new Vector3(thisRigidbody.transform.position.x, thisRigidbody.transform.position.y, 0), Quaternion.identity);
		linktoPlayerController.CameraShake(.3f, .7f, true);
		StartCoroutine(NoDamageMesh());
	}
				
	/// <summary>
	/// Swaps each renderer to the damage material for 0.05 s, then restores baseMaterial by the
	/// same index; null renderers are skipped.
	/// </summary>
	public IEnumerator DamageMesh () {
		if(enemyMesh.Length > 0)
		{
			for(var i = 0; i < enemyMesh.Length; i++)
	  			if(enemyMesh[i])
					enemyMesh[i].material = damageMaterial;
		}
		
		yield return new WaitForSeconds(.05f);
					
		if(enemyMesh.Length > 0)
		{
			for(var i = 0; i < enemyMesh.Length; i++)
	  			if(enemyMesh[i])
					enemyMesh[i].material = baseMaterial[i];
		}
	}
		
	/// <summary>
	/// Same flash using sharedMaterial, with the no-damage material.
	/// </summary>
	public IEnumerator NoDamageMesh () {
		if(enemyMesh.Length > 0)
		{
			for(var i = 0; i < enemyMesh.Length; i++)
	  			if(enemyMesh[i])
					enemyMesh[i].sharedMaterial = noDamageMaterial;
		}
		
		yield return new WaitForSeconds(.05f);
					
		if(enemyMesh.Length > 0)
		{
			for(var i = 0; i < enemyMesh.Length; i++)
	  			if(enemyMesh[i])
					enemyMesh[i].sharedMaterial = baseMaterial[i];
		}
	}
}
