/*
 * Runs an enemy that stays dormant until WakeUp is called, then patrols a list of nav points or
 * chases the player by pushing the rigidbody and turning the transform held by the linked
 * EnemyScript. Start aims that script at the first nav point, dims both eyes and hides the
 * collider and aura. WakeUp plays a flickering eye and spark sequence, then turns the enemy on,
 * stores a save flag and starts a self-restarting loop of random flicker and spark effects. Each
 * physics step adds forward force toward the player or the current nav point and then caps the
 * speed. Hits, shield events, Alert and player proximity set the alerted flag, and NoNo suspends
 * the enemy for a few seconds.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class LastForma : MonoBehaviour {
	public bool	awake;
	public bool	nonoState;
	public Renderer	formaEyeLeftRenderer;
	public Renderer	formaEyeRightRenderer;
	public Renderer	formaAura;
	public ParticleSystem	sparks;
	public bool	pingPong;
	public bool	dirBack;
	public Transform[]	navPoints;
	public int	navPointNumber;
	public Transform	currentNavPointTrans;
	public float	navPointDistance;
	public float	playerDistanceFlee;
	public float	playerDistanceAttack;
	public float	playerDistanceAttackWait;
	public LayerMask	layerToTestPlayerOnly;
	public LayerMask	layerToTestPlayer;
	public bool	canAttack;
	public bool	alerted;
	public bool	followPlayerFriendly;
	public float	normalSpeed;
	public float	maxNormalSpeed;
	public float	followSpeed;
	public float	maxFollowSpeed;
	public float	moveSpeed;
	public float	rotSpeed;
	public float	lookVal;
	public float	lookValFollow;
	public Vector3	v;
	public float	vMagnitude;
	public float	maxVelocity;
	public float	sqrMaxVelocity;
	public Vector3	relativeForce;
	Quaternion	targetRot;
	public EnemyScript	linktoEnemyScript;
	public RaycastHit2D[ ]	hitsCast;
	public PlayerController	linktoPlayerController;
	public GameObject	smoke;
	public Animation	anim;
	public Collider2D	coll;
	
	public virtual void Start () {
		// Needs a scene object named Player that carries a PlayerController.
		linktoPlayerController = ((PlayerController)(GameObject.Find("Player").GetComponent("PlayerController")));
		linktoEnemyScript.targetTrans = navPoints[0];
		this.hitsCast = new RaycastHit2D[3];
		// Both eyes start at a dim grey of 40/255 per channel, and they stay dim until the wake
		// sequence brightens them.
		this.setEyeColor(new Color(40f / 255f, 40f / 255f, 40f / 255f));
		this.coll.enabled = false;
		this.formaAura.enabled = false;
	}
	
	/// <summary>
	/// Waits for the whole StartUpSequence (about 1.6 s of waits) and then one more second, so
	/// collision, the awake flag and the saved LastFormaWokeUp key take effect about 2.6 s after
	/// the call. Setting alerted makes the enemy chase at once instead of patrolling.
	/// </summary>
	public virtual IEnumerator WakeUp () {
		yield return StartCoroutine_Auto(StartUpSequence());
		this.setEyeColorRight(new Color(1f, 1f, 1f));
		this.formaAura.enabled = true;
		yield return new WaitForSeconds(1f);
		SaveClass.SetInt("LastFormaWokeUp", 1);
		this.coll.enabled = true;
		this.awake = true;
		this.alerted = true;
		this.smoke.SetActive(true);
		// SpecialEffects starts itself again through NewSpecialEffect, so this one call keeps the
		// effects going for as long as the behaviour runs.
		StartCoroutine_Auto(SpecialEffects());
	}
	
	public virtual IEnumerator StartUpSequence () {
		this.DoSparks();
		this.setEyeColorRight(new Color(1f, 1f, 1f));
		yield return new WaitForSeconds(0.1f);
		this.setEyeColorRight(new Color(40f / 255f, 40f / 255f, 40f / 255f));
		yield return new WaitForSeconds(0.1f);
		this.setEyeColorLeft(new Color(1f, 1f, 1f));
		yield return new WaitForSeconds(0.1f);
		this.setEyeColorRight(new Color(1f, 1f, 1f));
		yield return new WaitForSeconds(0.5f);
		this.DoSparks();
		this.setEyeColorRight(new Color(1f, 1f, 1f));
		yield return new WaitForSeconds(0.1f);
		this.setEyeColorRight(new Color(40f / 255f, 40f / 255f, 40f / 255f));
		yield return new WaitForSeconds(0.1f);
		this.setEyeColorLeft(new Color(1f, 1f, 1f));
		yield return new WaitForSeconds(0.1f);
		this.setEyeColorRight(new Color(1f, 1f, 1f));
		// Runs alongside this sequence and hides the aura for 0.1 s while the eye toggling
		// continues.
		StartCoroutine_Auto(EyeOffOneFrame());
		yield return new WaitForSeconds(0.1f);
		this.setEyeColorRight(new Color(40f / 255f, 40f / 255f, 40f / 255f));
		this.setEyeColorLeft(new Color(40f / 255f, 40f / 255f, 40f / 255f));
		yield return new WaitForSeconds(0.1f);
		this.setEyeColorRight(new Color(1f, 1f, 1f));
		this.setEyeColorLeft(new Color(1f, 1f, 1f));
		yield return new WaitForSeconds(0.1f);
		this.setEyeColorRight(new Color(40f / 255f, 40f / 255f, 40f / 255f));
		yield return new WaitForSeconds(0.1f);
		this.setEyeColorRight(new Color(1f, 1f, 1f));
		this.setEyeColorLeft(new Color(80f / 255f, 80f / 255f, 80f / 255f));
		StartCoroutine_Auto(EyeOffOneFrame());
		yield return new WaitForSeconds(0.1f);
		this.formaAura.enabled = true;
	}
	
	/// <summary>
	/// Each pass waits a random 1 to 4 s and picks one of six effects; the int Range excludes 6, so
	/// rnd is 0 to 5. It then starts a new pass, so effect coroutines can still be running during
	/// the next wait.
	/// </summary>
	public virtual IEnumerator SpecialEffects () {
		yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 4f));
		int	rnd = UnityEngine.Random.Range(0, 6);
		if (rnd==0) StartCoroutine_Auto(EyeOffOneFrame());
		if (rnd==1) StartCoroutine_Auto(DoMoreSparks());
		if (rnd==2)
		{
			this.DoSparks();
			StartCoroutine_Auto(EyeOffOneFrame());
		}
		if (rnd==3)
		{
			StartCoroutine_Auto(DoMoreSparks());
			StartCoroutine_Auto(EyeOffOneTime());
		}
		if (rnd==4) this.DoSparks();
		if (rnd==5) StartCoroutine_Auto(EyeOffTwoFrames());
		this.NewSpecialEffect();
	}
	
	public virtual void NewSpecialEffect () {
		StartCoroutine_Auto(SpecialEffects());
	}
	
	/// <summary>
	/// Hides the aura for 0.1 s of game time, not for a count of frames.
	/// </summary>
	public virtual IEnumerator EyeOffOneFrame () {
		this.formaAura.enabled = false;
		yield return new WaitForSeconds(0.1f);
		this.formaAura.enabled = true;
	}
	
	public virtual IEnumerator EyeOffTwoFrames () {
		this.formaAura.enabled = false;
		yield return new WaitForSeconds(0.1f);
		this.formaAura.enabled = true;
		yield return new WaitForSeconds(0.1f);
		this.formaAura.enabled = false;
		yield return new WaitForSeconds(0.1f);
		this.formaAura.enabled = true;
	}
	
	/// <summary>
	/// The random 1 to 3 s gap can be cut short, because a later pass may turn the aura back on.
	/// </summary>
	public virtual IEnumerator EyeOffOneTime () {
		this.formaAura.enabled = false;
		yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 3f));
		this.formaAura.enabled = true;
	}
	
	public virtual void DoSparks () {
		this.sparks.Play();
	}
	
	public virtual IEnumerator DoMoreSparks () {
		this.sparks.Play();
		yield return new WaitForSeconds(0.2f);
		this.sparks.Play();
	}
	
	public virtual void NextPoint () {
	}
	
	/// <summary>
	/// Hit and Shield do not alert the enemy while NoNo is in progress.
	/// </summary>
	public virtual void Hit () {
		if (!(this.nonoState)) this.alerted = true;
	}
	
	public virtual void Alert () {
		this.alerted = true;
	}
	
	/// <summary>
	/// Disables the collider at once, plays "nono" after 0.1 s, clears alerted at 1.6 s and
	/// restores everything at 4.6 s. Until 1.6 s neither movement branch in FixedUpdate runs,
	/// because the chase needs !nonoState and the patrol needs !alerted. After that the enemy
	/// patrols.
	/// </summary>
	public virtual IEnumerator NoNo () {
		this.coll.enabled = false;
		this.nonoState = true;
		yield return new WaitForSeconds(0.1f);
		this.anim.Play("nono");
		yield return new WaitForSeconds(1.5f);
		this.alerted = false;
		yield return new WaitForSeconds(3f);
		this.coll.enabled = true;
		this.nonoState = false;
		this.alerted = false;
	}
	
	
	public virtual void FixedUpdate () {
		this.relativeForce = this.linktoEnemyScript.thisTransform.TransformDirection(Vector3.forward);
		if (this.awake && !(this.alerted)) this.CheckPoint();
		if (this.awake && !(this.alerted) && !(this.nonoState)) this.CheckDist();
		// Chases only while the player is farther than 3.5 units; closer than that, no force is
		// added and the rotation is left unchanged.
		if (this.awake && this.alerted && !(this.nonoState) && !(this.linktoEnemyScript.CheckDistancePlayer() <= 3.5f))
		{
			this.moveSpeed = this.normalSpeed;
			this.maxVelocity = this.maxNormalSpeed;
			this.relativeForce = this.linktoEnemyScript.thisTransform.TransformDirection(Vector3.forward);
			this.linktoEnemyScript.thisRigidbody.AddForce(new Vector2(this.relativeForce.x*this.moveSpeed, this.relativeForce.y*this.moveSpeed));
			// Depth -lookVal tilts forward out of the plane, and this shrinks the thrust. For
			// example, with z near 0, a planar distance of 3 and a lookVal of 4, the xy share of
			// forward is 3/5, so 0.6 of moveSpeed is applied.
			this.targetRot = Quaternion.LookRotation(new Vector3(this.linktoEnemyScript.playerTrans.position.x, this.linktoEnemyScript.playerTrans.position.y, -this.lookVal) - this.linktoEnemyScript.thisTransform.position);
			// In FixedUpdate, deltaTime is the fixed step. With a rotSpeed of 5 and a step of
			// 0.02, each step covers about 10% of the remaining angle.
			this.linktoEnemyScript.thisTransform.rotation = Quaternion.Slerp(this.linktoEnemyScript.thisTransform.rotation, this.targetRot, Time.deltaTime*this.rotSpeed);
		}
		else if (this.awake && !(this.alerted))
		{
			this.moveSpeed = this.normalSpeed;
			this.maxVelocity = this.maxNormalSpeed;
			this.relativeForce = this.linktoEnemyScript.thisTransform.TransformDirection(Vector3.forward);
			this.linktoEnemyScript.thisRigidbody.AddForce(new Vector2(this.relativeForce.x*this.moveSpeed, this.relativeForce.y*this.moveSpeed));
			// Patrol steers toward targetTrans, which CheckPoint moves along navPoints.
			this.targetRot = Quaternion.LookRotation(new Vector3(this.linktoEnemyScript.targetTrans.position.x, this.linktoEnemyScript.targetTrans.position.y, -this.lookVal) - this.linktoEnemyScript.thisTransform.position);
			this.linktoEnemyScript.thisTransform.rotation = Quaternion.Slerp(this.linktoEnemyScript.thisTransform.rotation, this.targetRot, Time.deltaTime*this.rotSpeed);
		}
		// Runs in every state. When neither branch runs, the last maxVelocity that was set still
		// applies.
		this.CheckVel();
	}
	
	public virtual void DisguiseCall () {
		this.followPlayerFriendly = true;
	}
	
	public virtual void CheckDist () {
		// Alerts once the player is closer than 5 units.
		if (!(this.linktoEnemyScript.CheckDistancePlayer() >= 5)) this.alerted = true;
	}
	
	/// <summary>
	/// Steps the index when the enemy is within navPointDistance of its target. With 3 points and
	/// pingPong, the count reaches 3, resets to 2 and turns dirBack on; later arrivals give 1, then
	/// 0, then -1, which becomes 1 going forward. Without pingPong, 3 wraps to 0.
	/// </summary>
	public virtual void CheckPoint () {
		if (!(this.linktoEnemyScript.CheckDistance() > this.navPointDistance))
		{
			if (this.dirBack) this.navPointNumber--; else this.navPointNumber++;
			// The else pairs with if (pingPong), so both branches run only when the index equals
			// Length.
			if (this.navPointNumber==this.navPoints.Length)
			if (this.pingPong)
			{
				this.dirBack = true;
				this.navPointNumber = this.navPoints.Length-1;
			}
			else this.navPointNumber = 0;
			if (this.navPointNumber==-1)
			{
				this.dirBack = false;
				this.navPointNumber = 1;
			}
			this.linktoEnemyScript.targetTrans = this.navPoints[this.navPointNumber];
		}
	}
	
	public virtual void Shield (int val) {
		if (!(this.nonoState)) this.alerted = true;
	}
	
	public virtual void CheckVel () {
		this.v = this.linktoEnemyScript.thisRigidbody.velocity;
		this.vMagnitude = this.v.magnitude;
		// Compares squared lengths so no square root is needed. With maxVelocity 4 and velocity
		// (3,4), 25 > 16, so the velocity is rescaled to (2.4,3.2).
		if (!(this.v.sqrMagnitude <= this.maxVelocity*this.maxVelocity)) this.linktoEnemyScript.thisRigidbody.velocity = this.v.normalized*this.maxVelocity;
	}
	
	/// <summary>
	/// Renderer.material gives each renderer its own material instance, so tinting here does not
	/// change the shared asset.
	/// </summary>
	public virtual void setEyeColor (Color newColor) {
		this.formaEyeLeftRenderer.material.SetColor("_TintColor", newColor);
		this.formaEyeRightRenderer.material.SetColor("_TintColor", newColor);
	}
	
	public virtual void setEyeColorRight (Color newColor) {
		this.formaEyeRightRenderer.material.SetColor("_TintColor", newColor);
	}
	
	public virtual void setEyeColorLeft (Color newColor) {
		this.formaEyeLeftRenderer.material.SetColor("_TintColor", newColor);
	}
	
	/// <summary>
	/// With rate 1/timer, i reaches 1 after timer seconds; at 0.5 s and 60 fps it rises about 0.033
	/// per frame. Lerp clamps any overshoot to endColor. When curStart is set, the left eye's
	/// current tint replaces startColor.
	/// </summary>
	public virtual IEnumerator changeEyeColor (Color startColor, Color endColor, float timer, bool curStart) {
		float	rate = 1f/timer;
		float	i = 0f;
		if (curStart) startColor = this.formaEyeLeftRenderer.material.GetColor("_TintColor");
		while (!(i >= 1f))
		{
			i += Time.deltaTime*rate;
			this.formaEyeLeftRenderer.material.SetColor("_TintColor", Color.Lerp(startColor, endColor, i));
			this.formaEyeRightRenderer.material.SetColor("_TintColor", Color.Lerp(startColor, endColor, i));
			// The loop skips its last yield, so the coroutine ends in the same frame as the final
			// color.
			if (!(i >= 1f)) yield return null;
		}
	}
}
