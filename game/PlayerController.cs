/*
 * Drives the player: movement from the dualpad's left drag, the shield, bomb, turbo, blink and
 * disguise powers, damage and death, barrels, HUD panels and camera calls. Most shared state lives
 * in GameClass, including the control and alive flags, unlocked powers, energy and bomb counts,
 * which these methods read and write. Each power goes through CanAct, which needs the power
 * unlocked, control enabled, no barrel lock and no ice block. Pooled objects come from
 * PoolManager's "PlayerPool" and "Trails" pools.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class PlayerController : MonoBehaviour {
	
	/// <summary>
	/// Copied from the transform at the start of every Update.
	/// </summary>
	[System.NonSerialized] public static Vector3 playerPosStatic;
	/// <summary>
	/// True from Disguise until disguiseTime passes; static, and cleared by Initialise.
	/// </summary>
	[System.NonSerialized] public static bool isDisguised;
	
	//Links
	public Transform thisTransform;
	public Rigidbody2D thisRigidbody;
	public Transform playerMeshTrans;
	public dualpad linkToDualpad;
	public CameraScript linkToCameraScript;
	public KeysHud linkToKeysHud;
	public MysteryObjHUD linkToMysteryObjHUD;
	public FlowerPiecesHud linkToFlowerPiecesHud;
	public InstructionsScript linkToInstructions;
	
	//Move
	public float moveForce = 20;
	public float underWaterDrag = 4;
	/// <summary>
	/// The dry drag read in Awake, restored by OnWaterExit.
	/// </summary>
	public float startDrag;
	public Vector2 direction = Vector2.up;
	public bool leftFinger;
	public bool holdingRight;
	/// <summary>
	/// Seconds of stun left; control returns when it runs out, if the player is still alive.
	/// </summary>
	public float stunTimer;
	/// <summary>
	/// Seconds of ice block left; while above zero, movement force and powers are off.
	/// </summary>
	public float blockTimer;
	
	//Damage
	public float invulnerableTime = 1;
	/// <summary>
	/// The Time.time before which DoDamage ignores hits; set by each damaging hit.
	/// </summary>
	public float invulnerableUntil;
	public float deadDelay = 1;
	public float explosionForce = 10;
	/// <summary>
	/// The dot fields hold StartDOT's arguments for the repeated DoDOT calls.
	/// </summary>
	float dotDamage;
	Vector3 dotPosition;
	bool dotStun;
	float dotStunTime;
	bool dotFling;
	float dotFlingForce;
	
	//Shield
	public bool shieldActive;
	public bool pulsing;
	public float shieldRange = 3;
	public float shieldForce = 1000;
	public float shieldTime = 0.3f;
	public float coolDownTime = 0.5f;
	public LayerMask shieldLayer = -1;
	/// <summary>
	/// Reused buffer for OverlapCircleNonAlloc, so at most 50 colliders are handled per pulse.
	/// </summary>
	public Collider2D[] hits = new Collider2D[50];
	public ParticleSystem shieldParticle;
	public ParticleSystem chargeParticle;
	public Transform staticShieldPrefab;
	public StaticShield staticShield;
	
	//Bomb
	public Transform bombPrefab;
	public int bombCount;
	public int multiBombTotal = 3;
	public bool bombBlocked;
	public List<Transform> bombs = new List<Transform>();
	
	//Turbo, blink
	public bool turboActive;
	public float turboSpeed = 20;
	public float turboTime = 0.5f;
	public Transform turboTrail;
	public bool isBlink = true;
	public float blinkDistance = 4;
	public Transform blinkTarget;
	public float disguiseTime = 10;
	
	//Barrel, temple
	public bool cantMove;
	public Barrel barrel;
	public Vector2 barrelVelocity;
	public float barrelSmoothTime = 10;
	public GameObject templeLight;
	
	public virtual void Awake () {
		thisTransform = transform;
		thisRigidbody = (Rigidbody2D)GetComponent(typeof(Rigidbody2D));
		startDrag = thisRigidbody.drag;
		linkToDualpad = (dualpad)FindObjectOfType(typeof(dualpad));
		// The camera is found by the object name mainCamera.
		linkToCameraScript = (CameraScript)GameObject.Find("mainCamera").GetComponent(typeof(CameraScript));
		linkToKeysHud = (KeysHud)FindObjectOfType(typeof(KeysHud));
		linkToMysteryObjHUD = (MysteryObjHUD)FindObjectOfType(typeof(MysteryObjHUD));
		linkToFlowerPiecesHud = (FlowerPiecesHud)FindObjectOfType(typeof(FlowerPiecesHud));
		linkToInstructions = (InstructionsScript)FindObjectOfType(typeof(InstructionsScript));
	}
	
	//Level start
	public virtual void Initialise () {
		GameClass.StartLevel();
		// A saved supercharge is reapplied at every level start.
		if(GameClass.superCharged) GameClass.ActivateSecondaryPower();
		GameClass.InitialiseTeleportSystem();
		isDisguised = false;
		InitialiseNoSpawn(GameClass.spawnPoint);
	}
	
	public virtual void InitialiseNoSpawn (int spawn) {
		// For example, spawn 2 looks for SpawnPoint2. If that object is missing, the player stays
		// where it is; either way it keeps its own z.
		GameObject point = GameObject.Find("SpawnPoint" + spawn);
		if(point) thisTransform.position = new Vector3(point.transform.position.x, point.transform.position.y, thisTransform.position.z);
		thisRigidbody.velocity = Vector2.zero;
		cantMove = false;
		barrel = null;
		stunTimer = 0;
		blockTimer = 0;
		playerMeshTrans.gameObject.SetActive(true);
		GameClass.alive = true;
		GameClass.EnablePlayerControl(true);
		// The camera is reset and opened last, after the player has its spawn position.
		linkToCameraScript.Init();
		linkToCameraScript.OpenCamera();
	}
	
	public virtual void EndScene () {
		GameClass.EnablePlayerControl(false);
		// Ends any damage-over-time so it can't tick after the scene ends.
		CancelDOT();
		thisRigidbody.velocity = Vector2.zero;
	}
	
	public virtual void TeleportBlinkOut () {
		EndScene();
		playerMeshTrans.gameObject.SetActive(false);
	}
	
	public virtual void RobossDeadTeleport (Vector3 pos) {
		thisTransform.position = new Vector3(pos.x, pos.y, thisTransform.position.z);
		thisRigidbody.velocity = Vector2.zero;
	}
	
	//Move
	public virtual void Update () {
		playerPosStatic = thisTransform.position;
		if(blockTimer > 0) blockTimer -= Time.deltaTime;
		if(stunTimer > 0) {
			stunTimer -= Time.deltaTime;
			if(stunTimer <= 0 && GameClass.alive) GameClass.EnablePlayerControl(true);
		}
		// Destroyed and inactive bombs leave the list, and the count is then mirrored into
		// GameClass.bombActual.
		bombs.RemoveAll(b => !b || !b.gameObject.activeSelf);
		bombCount = GameClass.bombActual = bombs.Count;
		// Drags under 0.1 units (0.01 squared) keep the last direction.
		if(leftFinger && !GameClass.controlDisabled && linkToDualpad.lDiff.sqrMagnitude > 0.01f) {
			direction = linkToDualpad.lDiff.normalized;
			// Atan2 measures from +x, and minus 90 points the mesh's up axis along direction. For
			// example, direction (1,0) gives -90 degrees.
			playerMeshTrans.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(direction.y, direction.x)*Mathf.Rad2Deg-90);
		}
		// The blink marker shows where SwipeUp would land, blinkDistance along direction.
		if(blinkTarget) blinkTarget.position = thisTransform.position + (Vector3)(direction*blinkDistance);
	}
	
	public virtual void FixedUpdate () {
		if(cantMove) {
			// While barrel is set the player is held still. After BarrelShoot clears barrel, the
			// player keeps barrelVelocity each step until BarrelEnd.
			thisRigidbody.velocity = barrel ? Vector2.zero : barrelVelocity;
			return;
		}
		// Force scales with the raw drag vector, not its normalized direction, so a longer drag
		// pushes harder.
		if(leftFinger && !GameClass.controlDisabled && blockTimer <= 0)
			thisRigidbody.AddForce(linkToDualpad.lDiff*moveForce);
	}
	
	public virtual void leftFingerStatus (bool val) {
		leftFinger = val;
	}
	
	public virtual bool CanAct (bool power) {
		// For example, CanAct(GameClass.bomb) is false while stunned, because DoDamage's stun
		// disables control.
		return power && !GameClass.controlDisabled && !cantMove && blockTimer <= 0;
	}
	
	//Shield (cross): pulse; again while the pulse is up: static shield. In a barrel: fire.
	public virtual IEnumerator SwipeRight (bool val) {
		// In a barrel the cross button fires the barrel instead of the shield.
		if(barrel && !GameClass.controlDisabled) {
			barrel.Fire();
			yield break;
		}
		// A second press during the pulse's active window spawns a static shield instead.
		if(shieldActive) {
			Hold();
			yield break;
		}
		// pulsing stays true through shieldTime plus the cooldown, so presses in that span are
		// ignored.
		if(pulsing || !CanAct(GameClass.shield)) yield break;
		pulsing = true;
		shieldActive = true;
		if(shieldParticle) shieldParticle.Play();
		// For example, shieldRange 3 becomes 4.5 with superShield.
		float range = GameClass.superShield ? shieldRange*1.5f : shieldRange;
		int hitsNumber = Physics2D.OverlapCircleNonAlloc(thisTransform.position, range, hits, shieldLayer);
		for(int i = 0; i < hitsNumber; i++) {
			Collider2D c = hits[i];
			if(c.attachedRigidbody == thisRigidbody) continue;
			// Bombs are flung. Enemies take no damage but get a 0.5 s stun and a shieldForce
			// fling. Anything else is sent FlingMissile if it handles it.
			if(c.CompareTag("PlayerBomb")) ((PlayerBomb)c.GetComponent(typeof(PlayerBomb))).FlingMissile();
			else if(c.GetComponent(typeof(EnemyScript))) ((EnemyScript)c.GetComponent(typeof(EnemyScript))).DoDamage(0, thisTransform.position, true, 0.5f, true, shieldForce, 1);
			else c.gameObject.SendMessage("FlingMissile", SendMessageOptions.DontRequireReceiver);
			// Every hit collider also has ExplosionHit(0) sent to its object and parents.
			c.gameObject.SendMessageUpwards("ExplosionHit", 0, SendMessageOptions.DontRequireReceiver);
		}
		yield return new WaitForSeconds(shieldTime);
		shieldActive = false;
		// With coolDown, 0.5 s becomes 0.25 s; the whole lock is shieldTime plus that.
		yield return new WaitForSeconds(GameClass.coolDown ? coolDownTime/2 : coolDownTime);
		pulsing = false;
	}
	
	//Static shield (touch hold)
	public virtual void Hold () {
		// Only one static shield at a time: a live one blocks a new spawn.
		if(!CanAct(GameClass.staticShield) || staticShield && staticShield.gameObject.activeSelf) return;
		Transform s = PoolManager.Pools["PlayerPool"].Spawn(staticShieldPrefab, thisTransform.position, Quaternion.identity);
		staticShield = (StaticShield)s.GetComponent(typeof(StaticShield));
	}
	
	public virtual void HoldingRight () {
		if(chargeParticle && GameClass.staticShield) chargeParticle.Play();
	}
	
	public virtual void StopHoldingRight () {
		if(chargeParticle) chargeParticle.Stop();
	}
	
	//Bomb (circle)
	public virtual void SwipeDown (bool val) {
		// Recomputed on each press, so gaining multiBomb applies at once: multiBombTotal with it,
		// 1 without.
		GameClass.bombTotal = GameClass.multiBomb ? multiBombTotal : 1;
		// For example, with one bomb out and no multiBomb, bombCount 1 reaches bombTotal 1 and the
		// press is ignored.
		if(!CanAct(GameClass.bomb) || bombBlocked || bombCount >= GameClass.bombTotal) return;
		Transform b = PoolManager.Pools["PlayerPool"].Spawn(bombPrefab, thisTransform.position, Quaternion.identity);
		((PlayerBomb)b.GetComponent(typeof(PlayerBomb))).StillUnderWater(GameClass.underWater ? 1 : 0);
		bombs.Add(b);
		bombCount = GameClass.bombActual = bombs.Count;
	}
	
	public virtual void KillBombs () {
		// Despawns every live bomb; the list and both counts are then emptied.
		foreach(Transform b in bombs)
			if(b && b.gameObject.activeSelf) ((PlayerBomb)b.GetComponent(typeof(PlayerBomb))).DespawnNow();
		bombs.Clear();
		bombCount = GameClass.bombActual = 0;
	}
	
	//Turbo (square)
	public virtual void SwipeLeft (bool val) {
		if(CanAct(GameClass.turbo) && !turboActive) StartCoroutine(Turbo());
	}
	
	public virtual IEnumerator Turbo () {
		turboActive = true;
		// Velocity is set once and not held, so movement force and drag act on it during
		// turboTime.
		thisRigidbody.velocity = direction*turboSpeed;
		Transform t = turboTrail ? PoolManager.Pools["Trails"].Spawn(turboTrail, thisTransform.position, thisTransform.rotation) : null;
		yield return new WaitForSeconds(turboTime);
		turboActive = false;
		if(t) {
			Trail trail = (Trail)t.GetComponent(typeof(Trail));
			// The cancel runs on the trail's own script, not on this one.
			trail.StartCoroutine(trail.CancelTrail());
		}
	}
	
	public virtual void OnCollisionEnter2D (Collision2D coll) {
		// Only during turbo do collisions send TurboHit.
		if(turboActive) coll.gameObject.SendMessage("TurboHit", SendMessageOptions.DontRequireReceiver);
	}
	
	//Blink (triangle)
	public virtual void SwipeUp (bool val) {
		// Moves the transform directly by blinkDistance along direction, to the point the blink
		// marker shows.
		if(CanAct(GameClass.blink) && isBlink)
			thisTransform.position = thisTransform.position + (Vector3)(direction*blinkDistance);
	}
	
	//Disguise (right shoulder)
	public virtual void Disguise () {
		if(CanAct(GameClass.disguise) && !isDisguised) StartCoroutine(DisguiseTime());
	}
	
	public virtual IEnumerator DisguiseTime () {
		isDisguised = true;
		// Each FormaCube in the scene is told once, when the disguise starts.
		foreach(FormaCube cube in FindObjectsOfType(typeof(FormaCube))) cube.DisguiseCall();
		yield return new WaitForSeconds(disguiseTime);
		isDisguised = false;
	}
	
	//Damage
	public virtual void DoDamage (float damage, Vector3 sourcePos, bool stun, float stunTime, bool fling, float flingForce) {
		// No hurt while dead, during a shield pulse's active window, or within invulnerableTime of
		// the last damaging hit.
		if(!GameClass.alive || shieldActive || Time.time < invulnerableUntil) return;
		// A live static shield takes the whole hit, including stun and fling, and is spent.
		if(staticShield && staticShield.gameObject.activeSelf) {
			staticShield.ExplodeNow();
			staticShield = null;
			return;
		}
		if(fling) {
			Vector3 dir = (thisTransform.position-sourcePos).normalized;
			thisRigidbody.AddForce(new Vector2(flingForce*dir.x, flingForce*dir.y));
		}
		if(stun) {
			// Stuns don't stack: the longer of the remaining and the new time wins. For example,
			// 0.3 left and 1 new gives 1.
			stunTimer = Mathf.Max(stunTimer, stunTime);
			GameClass.EnablePlayerControl(false);
		}
		// Zero-damage hits can stun and fling but don't start invulnerability.
		if(damage <= 0) return;
		invulnerableUntil = Time.time + invulnerableTime;
		GameClass.energyActual -= damage;
		// Reaching zero starts Dead, which clears alive so later hits return early.
		if(GameClass.energyActual <= 0) StartCoroutine(Dead());
	}
	
	public virtual IEnumerator Dead () {
		GameClass.energyActual = 0;
		GameClass.alive = false;
		EndScene();
		linkToCameraScript.CloseCamera();
		// Waits deadDelay while the camera closes, then GameClass reloads.
		yield return new WaitForSeconds(deadDelay);
		GameClass.OnDeadReload();
	}
	
	public virtual void StartDOT (float damage, Vector3 position, bool stun, float stuntime, bool fling, float flingForce, float timer) {
		dotDamage = damage;
		dotPosition = position;
		dotStun = stun;
		dotStunTime = stuntime;
		dotFling = fling;
		dotFlingForce = flingForce;
		// The first tick is immediate, then one every timer seconds. Each tick goes through
		// DoDamage, so invulnerability and shields still apply.
		InvokeRepeating("DoDOT", 0, timer);
	}
	
	public virtual void DoDOT () {
		DoDamage(dotDamage, dotPosition, dotStun, dotStunTime, dotFling, dotFlingForce);
	}
	
	public virtual void CancelDOT () {
		CancelInvoke("DoDOT");
	}
	
	//Ice: no moves and powers for n seconds
	public virtual void Block (int n) {
		// Keeps the longer of the current and new block.
		blockTimer = Mathf.Max(blockTimer, n);
	}
	
	//Pushed by a bomb's explosion
	public virtual void ExplosionHit (int type) {
		// Only type 1 pushes the player; the shield pulse sends 0.
		if(type != 1) return;
		// The push points away from PlayerBomb's static position, the position of the explosion it
		// records.
		Vector3 dir = (thisTransform.position-PlayerBomb.bombPosStatic).normalized;
		thisRigidbody.AddForce(new Vector2(dir.x, dir.y)*explosionForce, ForceMode2D.Impulse);
	}
	
	public virtual void OnWaterEnter () {
		GameClass.underWater = true;
		thisRigidbody.drag = underWaterDrag;
	}
	
	public virtual void OnWaterExit () {
		GameClass.underWater = false;
		thisRigidbody.drag = startDrag;
	}
	
	//Energy
	public virtual void LifeUpdateFlower (float amount) {
		// Capped at energyTotal.
		GameClass.energyActual = Mathf.Min(GameClass.energyActual+amount, GameClass.energyTotal);
	}
	
	public virtual IEnumerator LifeUpdate (float amount) {
		// Spreads amount over half a second. Each frame adds amount times its share of 0.5 s; for
		// example, 2 energy at 60 fps adds about 0.067 per frame.
		for(float i = 0; i < 0.5f; i += Time.deltaTime) {
			LifeUpdateFlower(amount*Time.deltaTime/0.5f);
			yield return null;
		}
	}
	
	//Three flower pieces: one more energy
	public virtual void BigFlowerUp () {
		GameClass.bigFlowerTotal++;
		// bigFlowerTotal counts every piece; bigFlowerCount counts toward the next 3.
		GameClass.bigFlowerCount++;
		// On the third piece the count returns to 0 and energyTotal rises by 1.
		if(GameClass.bigFlowerCount == 3) {
			GameClass.bigFlowerCount = 0;
			GameClass.energyTotal++;
		}
		// Every piece refills energy to the current total.
		GameClass.energyActual = GameClass.energyTotal;
	}
	
	public virtual void SuperCharge () {
		GameClass.ActivateSecondaryPower();
		GameClass.energyActual = GameClass.energyTotal;
	}
	
	public virtual void OnTriggerEnter2D (Collider2D other) {
		PowerUp power = (PowerUp)other.GetComponent(typeof(PowerUp));
		if(!power) return;
		// Saving the power's name as 1 keeps the unlock, and GameClass then applies it.
		SaveClass.SetInt(power.powerName, 1);
		GameClass.SetPowerUp(power.powerName);
		power.AssignParticle();
		power.UnlockTrophy();
		if(power.pickUpParticle) PoolManager.Pools["PlayerPool"].Spawn(power.pickUpParticle, power.thisTransform.position, Quaternion.identity);
		if(power.powerSound) PoolManager.Pools["PlayerPool"].Spawn(power.powerSound, power.thisTransform.position, Quaternion.identity);
		// The power's particleNumber picks the panel shown for 5 seconds.
		ShowHUD(5, power.particleNumber);
		Destroy(power.gameObject);
	}
	
	//HUD: 1 flower pieces, 2 keys, 13..18 sub-quest objects, others instructions
	public virtual void ShowHUD (float seconds, int which) {
		StartCoroutine(ShowHUDTime(seconds, which));
	}
	
	/// <summary>
	/// Shows a panel and then hides the same one. Overlapping calls run separately, so an earlier
	/// call can hide a panel that a later call has just shown.
	/// </summary>
	public virtual IEnumerator ShowHUDTime (float seconds, int which) {
		if(which == 1) linkToFlowerPiecesHud.Show();
		else if(which == 2) linkToKeysHud.Show();
		else if(which >= 13) linkToMysteryObjHUD.Show();
		else linkToInstructions.Show();
		yield return new WaitForSeconds(seconds);
		if(which == 1) linkToFlowerPiecesHud.Hide();
		else if(which == 2) linkToKeysHud.Hide();
		else if(which >= 13) linkToMysteryObjHUD.Hide();
		else linkToInstructions.Hide();
	}
	
	public virtual void ShowPowerUpHint (string hint) {
		ShowHUD(5, 0);
	}
	
	public virtual void ShowHUDAll () {
		linkToFlowerPiecesHud.Show();
		linkToKeysHud.Show();
		linkToMysteryObjHUD.Show();
		linkToInstructions.Show();
	}
	
	public virtual void HideHUDAll () {
		linkToFlowerPiecesHud.Hide();
		linkToKeysHud.Hide();
		linkToMysteryObjHUD.Hide();
		linkToInstructions.Hide();
	}
	
	public virtual void UpdateKeyHUD () {
		linkToKeysHud.UpdateNumber();
	}
	
	//Camera
	public virtual void CameraShake (float intensity, float duration, bool vibrate) {
		// The shake coroutines run on the camera's script, not on this one.
		linkToCameraScript.StartCoroutine(linkToCameraScript.CameraShake(intensity, duration, vibrate));
	}
	
	public virtual void InfiniteCameraShake (float intensity) {
		linkToCameraScript.StartCoroutine(linkToCameraScript.InfiniteCameraShake(intensity));
	}
	
	public virtual void StopInfiniteCameraShake () {
		linkToCameraScript.StopInfiniteCameraShake();
	}
	
	public virtual void SetInterestPoint (Transform point) {
		// The camera follows point until NoInterestPoint sets it back to the player.
		linkToCameraScript.target = point;
	}
	
	public virtual void NoInterestPoint () {
		linkToCameraScript.target = thisTransform;
	}
	
	public virtual void TempleLightOn () {
		templeLight.SetActive(true);
	}
	
	public virtual void TempleLightOff () {
		templeLight.SetActive(false);
	}
	
	//Barrels
	public virtual void BarrelStop (Vector3 barrelPos, GameObject barrelObj) {
		// The smooth time is set only when entering the first barrel, not when passed from one
		// barrel to the next, since cantMove stays true.
		if(!cantMove) linkToCameraScript.SetSmoothTimeBarrel(barrelSmoothTime);
		cantMove = true;
		barrel = (Barrel)barrelObj.GetComponent(typeof(Barrel));
		thisRigidbody.velocity = Vector2.zero;
		// Snaps to the barrel's centre, keeping the player's z.
		thisTransform.position = new Vector3(barrelPos.x, barrelPos.y, thisTransform.position.z);
	}
	
	public virtual void BarrelShoot (Vector3 dir, float speed) {
		barrel = null;
		// For example, dir (0,1) and speed 10 give (0,10), which FixedUpdate then holds each
		// physics step.
		barrelVelocity = new Vector2(dir.x, dir.y)*speed;
		thisRigidbody.velocity = barrelVelocity;
	}
	
	public virtual void BarrelEnd (Vector3 pos) {
		cantMove = false;
		thisRigidbody.velocity = Vector2.zero;
		thisTransform.position = new Vector3(pos.x, pos.y, thisTransform.position.z);
		// Restores the camera smoothing that BarrelStop changed.
		linkToCameraScript.ResetSmoothTime();
	}
	
	public virtual void BarrelBack () {
		// Reverses the flight; for example, (0,10) becomes (0,-10).
		barrelVelocity = -barrelVelocity;
	}
}
