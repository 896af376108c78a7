/*
 * Runs a generic 2D enemy in Unity: its spawn and activation life cycle, its contact damage,
 * incoming damage, stun, fling, death and drops. Collisions and outside callers such as Blast,
 * TurboHit or the damage-over-time timer all funnel into DoDamage or DoDamageFast. Those lower
 * healthCurrent and, at zero, start KillFunction. KillFunction plays effects, rolls drops, and
 * then destroys or despawns the object. The shared killed flag is set before any death delay, so
 * later hits and collisions are ignored while the death is pending. Other components on the same
 * object hear about these events through SendMessage names such as Activate, Hit, Stunned and
 * Killed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyScript : MonoBehaviour {
	
	//Set active
	public bool pooled;
	public string pool;
	public bool isactive;
	public bool startActive;
	
	//Trigger Activation
	public bool triggerActivated;
	public bool visibleActivated;
	public bool alsoDeactivate;
	
	//Timed Destruction
	public bool timedDestruction;
	public float timeToDestruction;
	
	//Dealy killing
	public bool killOnCollision;
	public bool killOnCollisionPlayer;
	/// <summary>
	/// Set as soon as a kill is scheduled, before any delay, and checked by every damage and kill
	/// path so a dying enemy is not hit or killed twice.
	/// </summary>
	public bool killed;
	public float killDelay;
	
	/// <summary>
	/// spawnPoint is captured on Awake and on every spawn, and ChangeTargetPoint picks a random
	/// targetPoint around it.
	/// </summary>
	public Vector3 spawnPoint;
	public Vector3 targetPoint;
	public bool targetSpawnPoint;
	
	public float startMass;
	public float startDrag;
	public float startAngularDrag;
	
	public bool waterInteraction;
	public float underWaterMass;
	public float underWaterDrag;
	public bool isUnderWater;
	
	//Health
	public float health;
	public float healthCurrent;
	
	public float deadDelay;
	public bool immortal;
	public bool dontDestroy;
	
	//Damage Position
	public bool damagePos;
	public bool damageRelative;
	public bool damageUp;
	public bool damageDown;
	public bool damageLeft;
	public bool damageRight;
	/// <summary>
	/// Offsets added to the enemy's position to form the dividing lines that GetDamagePosition
	/// tests hits against.
	/// </summary>
	public float damagePosX;
	public float damagePosY;
	
	//Damage Modifiers
	public float flingModifier;
	public float stuntModifier;
	
	//Physics
	public bool physicsDamageOff;
	/// <summary>
	/// Each reduction is a flat amount subtracted from the incoming damage of its type, not a
	/// percentage.
	/// </summary>
	public float physicsDamageReduction;
	public bool physicsDamageStun;
	public bool physicsDamageFling;
	
	//Energy
	public bool energyDamageOff;
	public float energyDamageReduction;
	public bool energyDamageStun;
	public bool energyDamageFling;
	
	//Explosion
	public bool explosionDamageOff;
	public float explosionDamageReduction;
	public bool explosionDamageStun;
	public bool explosionDamageFling;
	
	//Fire
	public bool fireDamageOff;
	public float fireDamageReduction;
	public bool fireDamageStun;
	public bool fireDamageFling;
	
	//Special
	public bool specialDamageOff;
	public float specialDamageReduction;
	public bool specialDamageStun;
	public bool specialDamageFling;
	
	public float turboDamage;
	
	//Stun
	public bool stunned;
	public float timeStunned;
	Vector3 stunDirection;
	Vector3 stunDirectionNormalized;
	public bool noDamage;

	public float playerDamage;
	public bool playerStun;
	public float playerStunTime;
	public bool playerFling;
	public float playerFlingForce;
	
	//Enemy Damage
	public bool damageEnemy;
	/// <summary>
	/// Damage type passed on when this enemy hits another enemy: 0 physics, 1 energy, 2 explosion,
	/// 5 fire, 10 special, as DoDamage reads it.
	/// </summary>
	public int damageType;
	public bool scatterFromPlayer;
	
	//Screen Shake
	public float screenShakeIntensity;
	public float screenShakeAttenuation;
	
	//AI
	public string targetTag;
	public GameObject target;
	public Transform playerTrans;
	public Transform targetTrans;
	public PlayerController linktoPlayerController;

	//Black/Rock Collision
	public bool blackCollision;
	public ParticleSystem blackCollisionParticle;
	public Transform blackCollisionSound;
	public bool blackCollisionDestroy;
	
	//Speed Damage
	public bool speedDamage;
	public float speedMin;
	public float speedDamageAmount;

	//Particle
	public string particlePool;
	public ParticleSystem deadParticle;
	public ParticleSystem hitParticle;
	public ParticleSystem hitNoDamageParticle;
	
	//Sounds
	public Transform hitSound;
	public Transform deadSound;
	public Transform hitNoDamageSound;
	
	public Transform thisTransform;
	public Rigidbody2D thisRigidbody;
	public Renderer[] enemyMesh;
	/// <summary>
	/// Indexed in step with enemyMesh, so it needs at least as many entries as enemyMesh to restore
	/// every renderer after a flash.
	/// </summary>
	public Material[] baseMaterial;
	public Material noDamageMaterial;
	public Material damageMaterial;
	
	public float spawnEnergyPercentage;
	public int spawnEnergyNumber;
	public Vector2 spawnEnergyOffset;
	public Vector2 spawnEnergyQuad;
	public ParticleSystem spawnEnergyPrefab;
	
	public float spawnOnDiePercentage;
	public int spawnOnDieNumber;
	public Vector2 spawnOnDieQuad;
	public string spawnOnDiePool;
	public Transform spawnOnDiePrefab;
	
	/// <summary>
	/// Position stored when the kill starts, so death effects and drops appear where the enemy died
	/// even if it moves during deadDelay.
	/// </summary>
	public Vector3 killPosition;
	
	/// <summary>
	/// Arguments saved by StartDOT and replayed by DoDOT on each repeat, since InvokeRepeating
	/// cannot pass arguments.
	/// </summary>
	float dotDamage;
	Vector3 dotPosition;
	bool dotStun;
	float dotStunTime;
	bool dotFling;
	float dotFlingForce;
	int dotType;
	
	/// <summary>
	/// Both target lookups search by object name, not by tag: targetTag is used as a name, and the
	/// player must be an object named Player that has a PlayerController.
	/// </summary>
	public virtual void Awake () {
		target = GameObject.Find(targetTag);
		if(target) {
			targetTrans = target.transform;
			playerTrans = target.transform;
		}
		linktoPlayerController = GameObject.Find("Player").GetComponent("PlayerController") as PlayerController;
		
		// An empty pool name falls back to the shared particle pool used for hit and death
		// particles.
		if(particlePool == string.Empty) particlePool = "EssentialParticlePool";
		
		if(thisRigidbody) thisRigidbody.Sleep();
		healthCurrent=health;
		killed = false;
		
		spawnPoint = thisTransform.position;
		targetPoint = thisTransform.position;
	}
	
	/// <summary>
	/// Start repeats the health reset from Awake.
	/// </summary>
	public virtual void Start () {
		healthCurrent=health;
		killed = false;
	}
	
	/// <summary>
	/// Non-pooled enemies with startActive are activated here on each enable, and velocity is
	/// cleared so a re-enabled body does not keep old momentum.
	/// </summary>
	public virtual void OnEnable () {
		if(startActive && !pooled) {
			SendMessage("Activate",SendMessageOptions.DontRequireReceiver);
			isactive = true;
		}
		if(thisRigidbody) thisRigidbody.velocity=new Vector3(0,0,0);
		healthCurrent=health;
		killed = false;
	}
	
    /// <summary>
    /// Pooled counterpart of OnEnable. It also re-captures the spawn point at the new position and
    /// points the target back at the player. Velocity is only cleared for non-kinematic bodies.
    /// </summary>
    public virtual void OnSpawned(){
		if(startActive && pooled) {
			SendMessage("Activate",SendMessageOptions.DontRequireReceiver);
			isactive = true;
		}
        if(thisRigidbody && !thisRigidbody.isKinematic) thisRigidbody.velocity=new Vector3(0,0,0);
		healthCurrent=health;
		killed = false;
		
		spawnPoint = thisTransform.position;
		targetPoint = thisTransform.position;
		targetTrans = playerTrans;
    }
    
    public virtual void ReSpawned(){
		if(startActive && pooled) {
			SendMessage("Activate",SendMessageOptions.DontRequireReceiver);
			isactive = true;
		}
        if(thisRigidbody) thisRigidbody.velocity=new Vector3(0,0,0);
		healthCurrent=health;
		killed = false;
		
		spawnPoint = thisTransform.position;
		targetPoint = thisTransform.position;
		targetTrans = playerTrans;
	}
	
	/// <summary>
	/// Only pooled startActive enemies are deactivated here, mirroring the activation in OnSpawned.
	/// </summary>
	public virtual void OnDespawned () {
		if(startActive && pooled) {
			SendMessage("Deactivate",SendMessageOptions.DontRequireReceiver);
			isactive = false;
		}
    }

	
	
	//Functions
	public virtual float CheckDistancePlayer () {
		return Vector3.Distance(playerTrans.position, thisTransform.position);
	}
	
	public virtual float CheckDistance () {
		return Vector3.Distance(targetTrans.position, thisTransform.position);
	}
	
	public virtual Vector3 CheckDirection () {
		return targetTrans.position-thisTransform.position;
	}
	
	public virtual float CheckDistancePoint (Transform trans) {
		return Vector3.Distance(targetTrans.position, trans.position);
	}
	
	public virtual Vector3 CheckDirectionPoint (Transform trans) {
		return targetTrans.position-trans.position;
	}
	
	/// <summary>
	/// With reset false, the new target point is a random point in a box of plus or minus varx and
	/// vary around spawnPoint. For example, spawn (4,2), varx 1 and vary 0.5 give x in 3..5 and y
	/// in 1.5..2.5, with z kept. With reset true, it returns to spawnPoint exactly.
	/// </summary>
	public virtual void ChangeTargetPoint (float varx, float vary, bool reset) {
		if(!reset) {
			targetPoint = new Vector3(spawnPoint.x+Random.Range(-varx,varx),spawnPoint.y+Random.Range(-vary,vary),spawnPoint.z);
		} else {
			targetPoint = spawnPoint;
		}
	}
	
	public virtual void ChangeTarget (Transform trg) {
		targetTrans = trg;
	}
	
	public virtual void TargetPlayer () {
		targetTrans = playerTrans;
	}
	
	/// <summary>
	/// Written as a coroutine so a kill can wait killDelay. Once a branch yields, every later check
	/// in this method runs only after that delay has passed.
	/// </summary>
	public virtual IEnumerator OnCollisionEnter2D (Collision2D collision) {
		if(collision.collider.CompareTag("Player")) {
			linktoPlayerController.DoDamage(playerDamage, thisTransform.position, playerStun, playerStunTime, playerFling, playerFlingForce);
			if(screenShakeIntensity > 0) linktoPlayerController.CameraShake(screenShakeIntensity, screenShakeAttenuation, true);
			SendMessage("PlayerHit",SendMessageOptions.DontRequireReceiver);
			// killed is set before waiting so collisions during the delay cannot schedule a second
			// kill.
			if(killOnCollisionPlayer && !killed) {
				killed = true;
				yield return new WaitForSeconds(killDelay);
				StartCoroutine(KillFunction());
			}
		}
		
		if(blackCollision)
		if(collision.collider.CompareTag("Black") || collision.collider.CompareTag("Rock")) {
			ContactPoint2D contact = collision.contacts[0];
			Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
			Vector3 pos = contact.point;
			var spawnRotation = rot;
			var spawnPoint = new Vector3(pos.x, pos.y, -9.5f);
			if(blackCollisionParticle) PoolManager.Pools["EssentialParticlePool"].Spawn(blackCollisionParticle, spawnPoint, spawnRotation);
			if(blackCollisionSound) PoolManager.Pools["PlayerPool"].Spawn(blackCollisionSound, spawnPoint, spawnRotation);
			if(blackCollisionDestroy && !killed) {
				killed = true;
				yield return new WaitForSeconds(killDelay);
				StartCoroutine(KillFunction());
			}
		}
		
		// With scatterFromPlayer, the damage is sourced from the current target's position rather
		// than this enemy's, so the other enemy's stun direction and fling point away from the
		// target.
		if(damageEnemy && collision.collider.GetComponent(typeof(EnemyScript)) as EnemyScript) {
			if(scatterFromPlayer)
				(collision.collider.GetComponent(typeof(EnemyScript)) as EnemyScript).DoDamage(playerDamage,targetTrans.position,playerStun,playerStunTime,playerFling,playerFlingForce,damageType);
			else
				(collision.collider.GetComponent(typeof(EnemyScript)) as EnemyScript).DoDamage(playerDamage,thisTransform.position,playerStun,playerStunTime,playerFling,playerFlingForce,damageType);
		}
		
		if(speedDamage) {
			// Speed damage uses the relative speed of both bodies at impact, so a slow enemy hit
			// by a fast object also takes it.
			if(collision.relativeVelocity.magnitude >= speedMin) {
				DoDamage(speedDamageAmount,collision.contacts[0].point,false,0,false,0,0);
			}
		}
		
		if(killOnCollision && !killed) {
			killed = true;
			yield return new WaitForSeconds(killDelay);
			StartCoroutine(KillFunction());
		}
	}
	
	/// <summary>
	/// A shortcut damage path with no type rules, modifiers, stun or fling, used by Blast for
	/// non-player colliders. The hit particle plays even on the killing blow, but the hit sound
	/// only plays while health stays above zero.
	/// </summary>
	public virtual void DoDamageFast (float damage) {
		if(!killed) {
			healthCurrent-=damage;
			if(hitParticle) PoolManager.Pools[particlePool].Spawn(hitParticle, new Vector3(thisTransform.position.x, thisTransform.position.y, -9), thisTransform.rotation);
			if(hitSound && healthCurrent > 0) PoolManager.Pools["EnemySound"].Spawn(hitSound, new Vector3(thisTransform.position.x, thisTransform.position.y, 0), thisTransform.rotation);
			if(healthCurrent<=0 && !immortal) {
				Debug.Log("HIT");
				// StartCoroutine runs KillFunction up to its first yield at once, so killed is
				// already true before this method returns.
				StartCoroutine(KillFunction());
			}
		}
	}
	
	/// <summary>
	/// Applies the modifiers in a fixed order: noDamage first, then the directional check, then the
	/// fling and stun overrides, then the rules for the given type. It then applies the damage,
	/// stun, fling, feedback and a possible kill. The overrides replace the caller's force and time
	/// outright; they do not scale them.
	/// </summary>
	public virtual void DoDamage (float damage, Vector3 position, bool stun, float stuntime, bool fling, float flingForce, int type) {
		if(!killed) {
			if(noDamage) {
				damage = 0;
				stun = false;
				fling = false;
			}
			if(damagePos) {
				if(!GetDamagePosition(position)) damage = 0;
			}
			if(flingModifier != 0) {
				flingForce = flingModifier;
			}
			if(stuntModifier != 0) {
				stuntime = stuntModifier;
			}
			//Physics
			if(type == 0) {
				if(physicsDamageOff) damage = 0;
				// Types 0, 1 and 2 may go negative here and are clamped to zero below. For
				// example, damage 10 with a reduction of 12 gives -2, which becomes 0 and takes
				// the no-damage feedback path.
				if(physicsDamageReduction != 0) damage-=physicsDamageReduction;
				// A set Stun or Fling flag for a type suppresses that effect for hits of that
				// type.
				if(physicsDamageStun) stun = false;
				if(physicsDamageFling) fling = false;
			}
			
			//Energy
			if(type == 1) {
				if(energyDamageOff) damage = 0;
				if(energyDamageReduction != 0) damage-=energyDamageReduction;
				if(energyDamageStun) stun = false;
				if(energyDamageFling) fling = false;
			}
			
			//Explosion
			if(type == 2) {
				if(explosionDamageOff) damage = 0;
				if(explosionDamageReduction != 0) damage-=explosionDamageReduction;
				if(explosionDamageStun) stun = false;
				if(explosionDamageFling) fling = false;
			}
			
			//Fire
			if(type == 5) {
				if(fireDamageOff) damage = 0;
				// Fire and special hits clamp inline. For example, damage 10 with a
				// fireDamageReduction of 3 leaves 7.
				if(fireDamageReduction != 0) {
					damage-=fireDamageReduction;
					if(damage < 0) damage = 0;
				}
				if(fireDamageStun) stun = false;
				if(fireDamageFling) fling = false;
			}
			
			//Special
			if(type == 10) {
				if(specialDamageOff) damage = 0;
				if(specialDamageReduction != 0) {
					damage-=specialDamageReduction;
					if(damage < 0) damage = 0;
				}
				if(specialDamageStun) stun = false;
				if(specialDamageFling) fling = false;
			}

			// Hit is sent even when the final damage is zero.
			SendMessage("Hit",SendMessageOptions.DontRequireReceiver);
			// Points from the hit position to the enemy, so a fling pushes the enemy away from
			// where the hit came from.
			stunDirection = thisTransform.position-position;
			stunDirectionNormalized = stunDirection.normalized;
			if(damage < 0) damage = 0;
			healthCurrent-=damage;
			
			if(stun) {
				stunned = true;
				SendMessage("Stunned",SendMessageOptions.DontRequireReceiver);
				StartCoroutine(EndStun(stuntime));
			}
			if(fling) {
				if(thisRigidbody) {
					thisRigidbody.AddForce(new Vector2(flingForce*stunDirectionNormalized.x,flingForce*stunDirectionNormalized.y));
				}
			}
			// Hit effects only play while the enemy survives. A hit with damage above zero uses
			// the normal hit effects, and a hit reduced to exactly zero uses the no-damage ones.
			if(hitParticle && healthCurrent > 0 && damage > 0) PoolManager.Pools["EssentialParticlePool"].Spawn(hitParticle, new Vector3(thisTransform.position.x, thisTransform.position.y, -9), thisTransform.rotation);
			if(hitSound && healthCurrent > 0 && damage > 0) PoolManager.Pools["EnemySound"].Spawn(hitSound, new Vector3(thisTransform.position.x, thisTransform.position.y, 0), thisTransform.rotation);
			if(hitNoDamageParticle && healthCurrent > 0 && damage == 0) PoolManager.Pools["EssentialParticlePool"].Spawn(hitNoDamageParticle, new Vector3(thisTransform.position.x, thisTransform.position.y, -9), thisTransform.rotation);
			if(hitNoDamageSound && healthCurrent > 0 && damage == 0) PoolManager.Pools["EnemySound"].Spawn(hitNoDamageSound, new Vector3(thisTransform.position.x, thisTransform.position.y, 0), thisTransform.rotation);
			if(damage == 0)
				StartCoroutine(NoDamageMesh());
			else
				StartCoroutine(DamageMesh());
			if(healthCurrent<=0 && !immortal) {
				Debug.Log("HIT");
				StartCoroutine(KillFunction());
			}
		}
    }
	
	/// <summary>
	/// Turbo hits use type 10, so the special rules apply, and each hit stuns for 0.1 seconds with
	/// no fling.
	/// </summary>
	public virtual void TurboHit () {
		if(turboDamage != 0)
			DoDamage(turboDamage,playerTrans.position,true,0.1f,false,0,10);
	}
	
	/// <summary>
	/// The first DoDOT runs at once, then repeats every timer seconds until CancelDOT. Calling
	/// StartDOT again adds another repeating invoke, and every repeat reads the newly stored
	/// arguments.
	/// </summary>
	public virtual void StartDOT (float damage, Vector3 position, bool stun, float stuntime, bool fling, float flingForce, int type,float timer) {
		dotDamage = damage;
		dotPosition = position;
		dotStun = stun;
		dotStunTime = stuntime;
		dotFling = fling;
		dotFlingForce = flingForce;
		dotType = type;
		InvokeRepeating("DoDOT",0,timer);
	}
	
	public virtual void DoDOT () {
		DoDamage(dotDamage, dotPosition, dotStun, dotStunTime, dotFling, dotFlingForce, dotType);
	}
	
	/// <summary>
	/// CancelInvoke by name stops every pending DoDOT on this component.
	/// </summary>
	public virtual void CancelDOT () {
		dotDamage = 0;
		dotPosition = new Vector3(0,0,0);
		dotStun = false;
		dotStunTime = 0;
		dotFling = false;
		dotFlingForce = 0;
		dotType = 0;
		CancelInvoke("DoDOT");
	}
	
    public virtual IEnumerator EndStun (float time) {
		yield return new WaitForSeconds(time);
		SendMessage("DeStunned",SendMessageOptions.DontRequireReceiver);
		stunned = false;
    } 
	
	//Water
	public virtual void OnWaterEnter () {
		if(waterInteraction) {
			isUnderWater = true;
			thisRigidbody.mass = underWaterMass;
			thisRigidbody.drag = underWaterDrag;
		}
	}
	
	public virtual void OnWaterExit () {
		if(waterInteraction) {
			isUnderWater = false;
			thisRigidbody.mass = startMass;
			thisRigidbody.drag = startDrag;
		}
	}
	
    /// <summary>
    /// While running, DoDamage zeroes damage and drops stun and fling.
    /// </summary>
    public virtual IEnumerator makeInvulnerable (float time) {
		noDamage = true;
		yield return new WaitForSeconds(time);
		noDamage = false;
    } 
	
    public virtual IEnumerator KillFast (float time) {
		yield return new WaitForSeconds(time);
		StartCoroutine (KillFunction());
    } 
	
	/// <summary>
	/// Waits timeToDestruction and then kills the enemy. Nothing here starts this coroutine; it has
	/// to be started from elsewhere.
	/// </summary>
	public virtual IEnumerator Killme () {
		yield return new WaitForSeconds(timeToDestruction);
		StartCoroutine (KillFunction());
	}
	
	/// <summary>
	/// Flashes every renderer to damageMaterial for 0.05 seconds, then restores each renderer from
	/// baseMaterial at the same index.
	/// </summary>
	public virtual IEnumerator DamageMesh () {
		if(enemyMesh.Length > 0) {
			for(var i = 0; i < enemyMesh.Length; i++) {
				if(enemyMesh[i]) enemyMesh[i].material = damageMaterial;
			}
		}
		yield return new WaitForSeconds(0.05f);
		if(enemyMesh.Length > 0) {
			for(var i = 0; i < enemyMesh.Length; i++) {
				if(enemyMesh[i]) enemyMesh[i].material = baseMaterial[i];
			}
		}
	}
	
	/// <summary>
	/// Same flash with noDamageMaterial, but it swaps the shared material slot rather than
	/// material.
	/// </summary>
	public virtual IEnumerator NoDamageMesh () {
		if(enemyMesh.Length > 0) {
			for(var i = 0; i < enemyMesh.Length; i++) {
				if(enemyMesh[i]) enemyMesh[i].sharedMaterial = noDamageMaterial;
			}
		}
		yield return new WaitForSeconds(0.05f);
		if(enemyMesh.Length > 0) {
			for(var i = 0; i < enemyMesh.Length; i++) {
				if(enemyMesh[i]) enemyMesh[i].sharedMaterial = baseMaterial[i];
			}
		}
	}
	
	/// <summary>
	/// Restores base materials before a despawn or destroy so a pooled enemy does not come back
	/// stuck in a flash material.
	/// </summary>
	public virtual void ResetMeshMaterials () {
		if(enemyMesh.Length > 0) {
			for(var i = 0; i < enemyMesh.Length; i++) {
				if(enemyMesh[i]) enemyMesh[i].sharedMaterial = baseMaterial[i];
			}
		}
	}
	
	/// <summary>
	/// Sends Killed and sets killed before waiting deadDelay. Effects, drops and removal follow
	/// after the wait. With dontDestroy set, the object stays in the scene with killed still true,
	/// so further damage is ignored.
	/// </summary>
	public virtual IEnumerator KillFunction () {
		killPosition = thisTransform.position;
		SendMessage("Killed",SendMessageOptions.DontRequireReceiver);
		killed = true;
		if(waterInteraction) {
			isUnderWater = false;
			thisRigidbody.mass = startMass;
			thisRigidbody.drag = startDrag;
		}
		yield return new WaitForSeconds(deadDelay);
		if(deadParticle) PoolManager.Pools[particlePool].Spawn(deadParticle, new Vector3(killPosition.x, killPosition.y, 0), thisTransform.rotation);
		if(deadSound) PoolManager.Pools["EnemySound"].Spawn(deadSound, new Vector3(killPosition.x, killPosition.y, 0), thisTransform.rotation);
		if(spawnEnergyPercentage > 0) SpawnEnergy();
		if(spawnOnDiePercentage > 0) SpawnOnDie();
		if(!dontDestroy) {
			ResetMeshMaterials();
			if(!pooled)
				Destroy(gameObject);
			else if (pooled)
				PoolManager.Pools[pool].Despawn(transform);
		}
	}
	
	/// <summary>
	/// Random.Range with integers excludes the upper bound, so this rolls 0 to 100. A percentage of
	/// 30 passes on 31 of the 101 values. Each of spawnOnDieNumber drops gets its own random offset
	/// within spawnOnDieQuad around killPosition.
	/// </summary>
	public virtual void SpawnOnDie () {
		if(Random.Range(0,101) <= spawnOnDiePercentage) {
			if(spawnOnDiePrefab) {
				for(var i = 0; i < spawnOnDieNumber; i++) {
					PoolManager.Pools[spawnOnDiePool].Spawn(spawnOnDiePrefab, new Vector3(killPosition.x+Random.Range(-spawnOnDieQuad.x,spawnOnDieQuad.x), killPosition.y+Random.Range(-spawnOnDieQuad.y,spawnOnDieQuad.y), 0), Quaternion.identity);
				}
			}
		}
	}
	
	/// <summary>
	/// This roll covers 0 to 99. The offset is in local space: TransformPoint converts
	/// spawnEnergyOffset plus the random spread through the enemy's position, rotation and scale.
	/// </summary>
	public virtual void SpawnEnergy () {
		if(Random.Range(0,100) <= spawnEnergyPercentage) {
			if(spawnEnergyPrefab) {
				for(var i = 0; i < spawnEnergyNumber; i++) {
					PoolManager.Pools["EssentialParticlePool"].Spawn(spawnEnergyPrefab, thisTransform.TransformPoint(spawnEnergyOffset.x+Random.Range(-spawnEnergyQuad.x,spawnEnergyQuad.x), spawnEnergyOffset.y+Random.Range(-spawnEnergyQuad.y,spawnEnergyQuad.y), 0), Quaternion.identity);
				}
			}
		}
	}
	
	/// <summary>
	/// Trigger activation only fires once while the enemy is inactive. Deactivation additionally
	/// requires alsoDeactivate.
	/// </summary>
	public virtual void Act () {
		if(triggerActivated && !isactive) {
			SendMessage("Activate",SendMessageOptions.DontRequireReceiver);
			isactive = true;
		}
	}
	
	public virtual void Deact () {
		if(triggerActivated && alsoDeactivate) {
			SendMessage("Deactivate",SendMessageOptions.DontRequireReceiver);
			isactive = false;
		}
	}
	
	/// <summary>
	/// Visibility activation has no isactive guard, so Activate is sent each time the renderer
	/// becomes visible.
	/// </summary>
	public virtual void OnBecameVisible () {
		if(visibleActivated) {
			SendMessage("Activate",SendMessageOptions.DontRequireReceiver);
			isactive = true;
		}
	}
	
	public virtual void OnBecameInvisible () {
		if(visibleActivated && alsoDeactivate) {
			SendMessage("Deactivate",SendMessageOptions.DontRequireReceiver);
			isactive = false;
		}
	}
	
	/// <summary>
	/// Returns true if the hit comes from any one allowed side of the offset lines. For example, an
	/// enemy at y 2 with damagePosY 0.5 and damageUp set accepts a hit at y 3, since 3 is above
	/// 2.5. With no side flags set, every hit is rejected.
	/// </summary>
	public virtual bool GetDamagePosition (Vector3 pos) {
		if(damageUp && thisTransform.position.y+damagePosY < pos.y) return(true);
		if(damageDown && thisTransform.position.y+damagePosY > pos.y) return(true);
		if(damageLeft && thisTransform.position.x+damagePosX > pos.x) return(true);
		if(damageRight && thisTransform.position.x+damagePosX < pos.x) return(true);
		return(false);
	}
	
	/// <summary>
	/// Finds colliders within dist on the coll layers, skipping colliders on this enemy's own
	/// transform. The player is damaged through its controller with the full stun and fling
	/// arguments. Any other collider only receives DoDamageFast with the damage amount, so stun,
	/// fling and type do not apply to enemies.
	/// </summary>
	public virtual void Blast (float dist,LayerMask coll, bool playerDmg,bool enemyDmg,float damage, bool stun, float stuntime, bool fling, float flingForce, int type) {
	 	var hitColliders = Physics2D.OverlapCircleAll(thisTransform.position, dist, coll);
		foreach (var col in hitColliders) {
			if(col) {
				if(col && col.transform != thisTransform) { 
					if(col.CompareTag("Player") && playerDmg==true) {
						linktoPlayerController.DoDamage (damage,thisTransform.position,stun,stuntime,fling,flingForce);
					} else if(enemyDmg && !col.CompareTag("Player")) {
						(col.GetComponent(typeof(Collider2D)) as Collider2D).gameObject.SendMessage("DoDamageFast",damage,SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
	}
}
