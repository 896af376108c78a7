/*
 * A pooled bomb that counts down, draws an aim line pointing away from the player, and can be
 * flung as a missile or sent back toward the player before it blows up. OnSpawned resets the state
 * and starts Explode by name. FlingMissile and RevertBomb stop that countdown and restart it with
 * a shorter delay. The missile and reverted flags decide the blast radius, the effects, which
 * layers get hit and whether the player can be hurt. Every ending path returns the object to
 * "PlayerPool".
 */
using UnityEngine;
using System.Collections;
using Rewired;
using PicoGames.VLS2D;
using LanleLia;
using LanleLia.Controller;

[System.Serializable]
public class PlayerBomb : MonoBehaviour
{
	/// <summary>
	/// Waits timer seconds, then spawns effects, damages colliders in range and despawns. The
	/// missile flag picks missileRange and the small effects, otherwise bombRange and the big
	/// effects.
	/// </summary>
	public IEnumerator Explode(float timer)
	{
		yield return new WaitForSeconds(timer);
		// Static, so every bomb instance writes to the same position value.
		bombPosStatic = thisTransform.position;
		linktoPlayerController.CameraShake(screenShakeIntensity,screenShakeAttenuation,false);
		Vector3 spawnPoint = new Vector3(thisTransform.position.x,thisTransform.position.y,thisTransform.position.z);
		Quaternion spawnRotation = thisTransform.rotation;
		bombCharge.Stop(true);
		bombParticle.Stop(true);
		
		bombCharge.Clear(true);
		missileParticle.Clear(true);
		missileParticle.enableEmission = false;
		missileParticleReverted.Clear(true);
		missileParticleReverted.enableEmission = false;
		if(missile)
		{
			linkToControllerManager.DoVibrate(vibrationExplosionSmall,0.4f);
			// explosionRange is set here on each explosion, so any value set in the Inspector is
			// replaced before the overlap test.
			explosionRange = missileRange;
			linktoTrailBomb.CancelTrail();
			PoolManager.Pools["PlayerPool"].Spawn(playerMissileExplosion, spawnPoint, thisTransform.rotation);
			PoolManager.Pools["PlayerPool"].Spawn(playerBombExplosionAudio, spawnPoint, spawnRotation);
			PoolManager.Pools["EssentialParticlePool"].Spawn(effectColliderSmall, thisTransform.position, Quaternion.identity);
		}
		else if(!missile)
		{
			linkToControllerManager.DoVibrate(vibrationExplosionBig,0.4f);
			explosionRange = bombRange;
			PoolManager.Pools["PlayerPool"].Spawn(playerBombExplosion, spawnPoint, Quaternion.Euler(-90,0,0));
			PoolManager.Pools["PlayerPool"].Spawn(playerBombExplosionAudio, spawnPoint, spawnRotation);
			PoolManager.Pools["EssentialParticlePool"].Spawn(effectColliderBig, thisTransform.position, Quaternion.identity);
		}
		// The overlap results fill the 50-slot buffer made in Awake, so at most 50 colliders per
		// blast are processed.
		int hitsNumber = 0;
		int i = 0;
		// A reverted bomb uses layerBombReverted, and only this branch checks for the "Player" tag
		// and damages the player.
		if(reverted)
		{
			hitsNumber = Physics2D.OverlapCircleNonAlloc(thisTransform.position, explosionRange, hits, layerBombReverted);
			for(i = 0; i < hitsNumber; i++)
			{
				// Enemies get the typed DoDamage call. Other colliders get a "DoDamage" message
				// that needs no receiver. Every hit, enemy or not, also gets "ExplosionHit" sent
				// upwards.
				if(((Collider2D)hits[i].GetComponent(typeof(Collider2D))).GetComponent(typeof(EnemyScript)))
					((EnemyScript)((Collider2D)hits[i].GetComponent(typeof(Collider2D))).GetComponent(typeof(EnemyScript))).DoDamage(2,thisTransform.position,true,0.5f,true,1000,2);
				else if(hits[i].CompareTag("Player"))
					linktoPlayerController.DoDamage(1,thisTransform.position,true,1,true,1000);
				else
					((Collider2D)hits[i].GetComponent(typeof(Collider2D))).gameObject.SendMessage("DoDamage",2,SendMessageOptions.DontRequireReceiver);
				((Collider2D)hits[i].GetComponent(typeof(Collider2D))).gameObject.SendMessageUpwards("ExplosionHit",1,SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			hitsNumber = Physics2D.OverlapCircleNonAlloc(thisTransform.position, explosionRange, hits, layerBomb);
			for(i = 0; i < hitsNumber; i++)
			{
				if(((Collider2D)hits[i].GetComponent(typeof(Collider2D))).GetComponent(typeof(EnemyScript)))
					((EnemyScript)((Collider2D)hits[i].GetComponent(typeof(Collider2D))).GetComponent(typeof(EnemyScript))).DoDamage(2,thisTransform.position,true,0.5f,true,1000,2);
				else
					((Collider2D)hits[i].GetComponent(typeof(Collider2D))).gameObject.SendMessage("DoDamage",2,SendMessageOptions.DontRequireReceiver);
				((Collider2D)hits[i].GetComponent(typeof(Collider2D))).gameObject.SendMessageUpwards("ExplosionHit",1,SendMessageOptions.DontRequireReceiver);
			}
		}

		// Despawns with no delay, after all damage has been applied.
		DeSpawnImmediate();
	}

	/// <summary>
	/// Removes the bomb with no damage or explosion effects. StopCoroutine("Explode") only stops a
	/// countdown that was started by name.
	/// </summary>
	public void DespawnNow()
	{
		bombCharge.Stop(true);
		bombParticle.Stop(true);

		bombCharge.Clear(true);
		missileParticle.Clear(true);
		missileParticle.enableEmission = false;
		missileParticleReverted.Clear(true);
		missileParticleReverted.enableEmission = false;
		
		StopCoroutine("Explode");
		DeSpawnImmediate();
	}

	/// <summary>
	/// Spawns the lava effect and despawns at once, with no damage pass.
	/// </summary>
	public void ExplodeLava()
	{
		bombPosStatic = thisTransform.position;
		Vector3 spawnPoint = new Vector3(thisTransform.position.x,thisTransform.position.y,thisTransform.position.z);
		Quaternion spawnRotation = thisTransform.rotation;
		bombParticle.Stop(true);
		bombCharge.Stop(true);
		
		bombCharge.Clear(true);
		missileParticle.Clear(true);
		missileParticle.enableEmission = false;
		missileParticleReverted.Clear(true);
		missileParticleReverted.enableEmission = false;
		if(missile)
			linktoTrailBomb.CancelTrailNow();
		PoolManager.Pools["PlayerPool"].Spawn(bombLavaParticle, spawnPoint, spawnRotation);
		PoolManager.Pools["EssentialParticlePool"].Spawn(effectColliderSmall, thisTransform.position, Quaternion.identity);
		DeSpawnImmediate();
	}

	/// <summary>
	/// Same reset as DeSpawnImmediate, but it returns the object to the pool after 0.2 seconds.
	/// </summary>
	public IEnumerator DeSpawn()
	{
		yield return new WaitForSeconds(0.2f);
		underWater = false;
		stillUnderwater = false;
		PoolManager.Pools["PlayerPool"].Despawn(transform);
	}
	public void DeSpawnImmediate()
	{
		// The water flags are cleared so a reused bomb does not start out underwater.
		underWater = false;
		stillUnderwater = false;
		PoolManager.Pools["PlayerPool"].Despawn(transform);
	}

	public void FlingMissile()
	{
		// Runs only once, because missile is set to true inside the branch.
		if(!missile)
		{
			linkToControllerManager.DoVibrate(vibrationFling,0.2f);
			linktoPlayerController.CameraShake(0.4f,3,false);
			bombCharge.Stop(true);
			missileParticle.Play(true);
			missileParticle.enableEmission = true;
			StopCoroutine("Explode");
			// The countdown restarts at 2.4 seconds, dropping whatever time was left on the
			// original bombTimer.
			StartCoroutine("Explode",2.4f);
			missile = true;
			Vector3 dir = new Vector3();
			Vector3 dirnormalized = new Vector3();
			// If the bomb sits exactly on the player, the player-to-bomb vector is zero, so the
			// push falls back to straight up.
			if(thisTransform.position == playerTransform.position)
				dir = Vector3.up;
			else
				dir = thisTransform.position-playerTransform.position;
			dirnormalized = dir.normalized;
			PoolManager.Pools["PlayerPool"].Spawn(missileSound, thisTransform.position, Quaternion.identity);
			PoolManager.Pools["PlayerPool"].Spawn(missileFlingParticle, thisTransform.position, Quaternion.identity);
			// The trail comes from the "Trails" pool and is tied to this transform so it follows
			// the missile.
			missileTrailController = PoolManager.Pools["Trails"].Spawn(missileTrail, thisTransform.position, thisTransform.rotation);
			linktoTrailBomb = missileTrailController.GetComponent("TrailBomb") as TrailBomb;
			linktoTrailBomb.ActivateTrail(thisTransform);

			// Example: bomb at (2,0) and player at (0,0) gives dirnormalized (1,0), so the force
			// is (flingForce, 0).
			thisRigidbody.AddForce(new Vector2(flingForce*dirnormalized.x,flingForce*dirnormalized.y));
		}
	}

	/// <summary>
	/// Sends the bomb back at the player. It switches to layer 10, marks it reverted and restarts
	/// the countdown at 1.8 seconds.
	/// </summary>
	public IEnumerator RevertBomb()
	{
		thisTransform.gameObject.layer = 10;
		linkToControllerManager.DoVibrate(vibrationFling,0.2f);
		linktoPlayerController.CameraShake(0.4f,3,false);
		reverted = true;
		bombCharge.Stop(true);
		missileParticle.Stop(true);
		missileParticle.enableEmission = false;
		missileParticle.Clear(true);
		missileParticleReverted.Play(true);
		missileParticleReverted.enableEmission = true;
		StopCoroutine("Explode");
		StartCoroutine("Explode",1.8f);
		Vector3 dir = new Vector3();
		Vector3 dirnormalized = new Vector3();
		PoolManager.Pools["PlayerPool"].Spawn(missileSound, thisTransform.position, Quaternion.identity);
		PoolManager.Pools["PlayerPool"].Spawn(missileFlingParticle, thisTransform.position, Quaternion.identity);
		// A trail is spawned only when the bomb was not yet a missile. Otherwise the existing
		// linktoTrailBomb is reused, and ChangeMaterial below needs it to be set.
		if(!missile)
		{
			missileTrailController = PoolManager.Pools["Trails"].Spawn(missileTrail, thisTransform.position, thisTransform.rotation);
			linktoTrailBomb = missileTrailController.GetComponent("TrailBomb") as TrailBomb;
			linktoTrailBomb.ActivateTrail(thisTransform);
		}
		linktoTrailBomb.ChangeMaterial();
		missile = true;
		// Velocity is cleared so the new push is not added to the fling motion.
		thisRigidbody.velocity = new Vector2(0,0);
		dir = playerTransform.position - thisTransform.position;
		dirnormalized = dir.normalized;
		// The force is applied one frame later, at 1.5 times flingForce, toward where the player
		// was when the revert began.
		yield return null;
		thisRigidbody.AddForce(new Vector2(flingForce*1.5f*dirnormalized.x,flingForce*1.5f*dirnormalized.y));
	}

	public void OnCollisionEnter2D () {
		// A plain bomb just bounces. Only a missile explodes on contact, with zero delay.
		if(missile)
			StartCoroutine(Explode(0));
	}

	public void Awake ()
	{
		// A fixed-size buffer for OverlapCircleNonAlloc, so explosions allocate no new array.
		hits = new Collider2D[50];
		

		hitsLaser = new RaycastHit2D[2];
		missile = false;
		thisTransform = transform;
		thisRigidbody = (Rigidbody2D)GetComponent(typeof(Rigidbody2D));
		// Needs a scene object named "Player" that has a PlayerController.
		player = GameObject.Find("Player");
		playerTransform = player.transform;
		linktoPlayerController = (PlayerController)player.GetComponent("PlayerController");
		bombCharge.Stop(true);
		bombParticle.Stop(true);
		missileParticle.enableEmission = false;
		missileParticleReverted.enableEmission = false;
		VLSObstructor.pooledObj = true;
	}
	
	public void Start ()
	{
		// The controller manager is read in Start, not in Awake.
		linkToControllerManager = LanleLiaManager.controllerManagerInstance;
		
	}

	/// <summary>
	/// Pool spawn hook. It resets layer, flags, physics and particles so a reused bomb starts
	/// fresh, then starts the countdown with bombTimer.
	/// </summary>
	public void OnSpawned ()
	{
		hitsLaser = new RaycastHit2D[2];
		aimLine.SetPosition(0, new Vector3(0,0,0));
		aimLine.SetPosition(1, new Vector3(0,0,0));
		aimLine.enabled = true;
		gameObject.layer = 23;
		reverted = false;
		thisRigidbody.mass = 1;
		thisRigidbody.drag = 0;
		missile = false;
		bombParticle.Play(true);
		bombCharge.Play(true);
		missileParticle.Clear(true);
		missileParticle.enableEmission = false;
		missileParticleReverted.Clear(true);
		missileParticleReverted.enableEmission = false;
		StartCoroutine("Explode",bombTimer);
		thisRigidbody.velocity = new Vector3(0,0,0);
		// If the game is already underwater, the water drag is applied right away.
		if(GameClass.underWater)
			OnWaterEnter();
	}

	public void Update () 
	{
		bombPosStatic = thisTransform.position;
		// Only a plain bomb shows the aim line. Once it is a missile, the line is collapsed and
		// disabled.
		if(!missile)
		{
			Vector3 fwd = playerTransform.position - thisTransform.position;
			Vector3 fwdnormalized = fwd.normalized;
			// Casts away from the player for up to 20 units. Example: player at (0,0) and bomb at
			// (1,0) gives fwd (-1,0), so the ray points along (1,0).
			int hitsCount = Physics2D.RaycastNonAlloc(thisTransform.position, -fwdnormalized, hitsLaser, 20, layerToTest);
			aimLine.SetPosition(0, new Vector3(0,0,0));
			// The line end stops at the first hit distance, or at the full 20 units if nothing is
			// hit.
			if(hitsCount > 0)
				aimLine.SetPosition(1, -fwdnormalized*hitsLaser[0].distance);
			else
				aimLine.SetPosition(1, -fwdnormalized*20);
		}
		else
		{
		    aimLine.SetPosition(0, new Vector3(0,0,0));
			aimLine.SetPosition(1, new Vector3(0,0,0));
		    aimLine.enabled = false;
		}
	}

	public void Destroy ()
	{
		// Explodes at once with zero delay.
		StartCoroutine(Explode(0));
	}

	public void OnWaterEnter ()
	{
		underWater = true;
		thisRigidbody.mass = 1;
		thisRigidbody.drag = 2;
	}

	public void OnWaterExit ()
	{
		// The drag stays at the underwater value of 2 while stillUnderwater is set.
		if(!stillUnderwater)
		{
			thisRigidbody.mass = 1;
			thisRigidbody.drag = 0.1f;
		}
	}

	public void StillUnderWater (int val)
	{
		// Only 1 and 0 change the flag. Any other value leaves it as it is.
		if(val == 1)
			stillUnderwater = true;
		else if(val == 0)
			stillUnderwater = false;
	}

	public float bombTimer;

	public float bombRange;

	public float missileRange;

	public float flingForce;

	/// <summary>
	/// Set in Explode from missileRange or bombRange.
	/// </summary>
	public float explosionRange;

	public float screenShakeIntensity;

	public float screenShakeAttenuation;

	public GameObject player;

	public Transform playerTransform;

	public PlayerController linktoPlayerController;

	public ParticleSystem playerBombExplosion;

	public ParticleSystem playerMissileExplosion;

	public Transform playerBombExplosionAudio;

	/// <summary>
	/// True after a fling or a revert. Cleared in Awake and OnSpawned.
	/// </summary>
	public bool missile;

	public Transform missileSound;

	public ParticleSystem bombLavaParticle;

	public ParticleSystem missileFlingParticle;

	public Transform missileTrail;

	public Transform missileTrailController;

	public TrailBomb linktoTrailBomb;

	public Transform effectColliderSmall;

	public Transform effectColliderBig;

	public Transform thisTransform;

	public Rigidbody2D thisRigidbody;


	public Transform meshTransform;

	public ParticleSystem bombParticle;

	public ParticleSystem bombCharge;

	public ParticleSystem missileParticle;

	public ParticleSystem missileParticleReverted;

	public LayerMask layerBomb;

	public bool underWater;

	public bool stillUnderwater;

	/// <summary>
	/// Chooses layerBombReverted and allows player damage in Explode. Reset in OnSpawned.
	/// </summary>
	public bool reverted;

	public LayerMask layerBombReverted;

	[System.NonSerialized]
	public static Vector3 bombPosStatic;

	/// <summary>
	/// Created in Awake with 50 slots.
	/// </summary>
	public Collider2D[] hits;

	public AnimationCurve vibrationExplosionBig;

	public AnimationCurve vibrationExplosionSmall;

	public AnimationCurve vibrationFling;

	public ControllerManager linkToControllerManager;

	public VLSObstructor VLSObstructor;


	public LineRenderer aimLine;

	public LayerMask layerToTest;

	/// <summary>
	/// Made with two slots, though Update only reads the first hit.
	/// </summary>
	public RaycastHit2D[] hitsLaser;
}
