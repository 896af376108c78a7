/// <summary>
/// Runs a boss fight whose stage lives in status: 0 while caged, 1 to 3 while ropes remain, 4 while
/// gliding back to the spawn point, and 5 when it is ready to be finished. Each ChangeDirection
/// call advances the stage, either waking the boss or cutting one rope, while FixedUpdate steers
/// and pushes the shared EnemyScript body. Bursts of Fly calls through InvokeRepeating alternate
/// with homing volleys from ShotHoming and WaitForShot, and the two hand off through canShoot and
/// boostTemp. At status 5, Hit stops the music and plays the death animation.
/// </summary>
[System.Serializable]
public class FrankenForma : UnityEngine.MonoBehaviour
{
	public string pool = null;
	private float zLimit = 0f;
	public float vel = 0f;
	private int live = 0;
	private UnityEngine.Quaternion targetRot = new UnityEngine.Quaternion();
	private UnityEngine.Color defaultNodeColor = new UnityEngine.Color();
	private UnityEngine.Color lerpedColor = new UnityEngine.Color();
	public float flyTime = 0f;
	public UnityEngine.Vector3 forceDirection = new UnityEngine.Vector3();
	public UnityEngine.Vector3 forceDirectionNormalized = new UnityEngine.Vector3();
	public float constantSpeed = 0f;
	public float varx = 0f;
	public float vary = 0f;
	public float sidestepDistance = 0f;
	public float valZ = 0f;
	public float valZtemp = 0f;
	public float variation = 0f;
	public float minDistance = 0f;
	public float maxDistance = 0f;
	public float rotSpeed = 0f;
	public float colorFadeTime = 0f;
	public UnityEngine.Vector3 relativeForce = new UnityEngine.Vector3();
	public UnityEngine.GameObject linktoBaseRopes = null;
	public UnityEngine.Transform enemyEye = null;
	public UnityEngine.GameObject barrier = null;
	public UnityEngine.ParticleSystem blobParticle = null;
	public LaserShooterTimedBlock[] linkToLasers = null;
	public RopeScript[] linkToRope = null;
	public UnityEngine.Renderer[] linkToNode = null;
	public UnityEngine.Color[] linkToNodeColor = null;
	public UnityEngine.Renderer[] linkToShield = null;
	public UnityEngine.Rigidbody[] ropeRigid = null;
	public UnityEngine.GameObject cage = null;
	public UnityEngine.GameObject cageCollider = null;
	public UnityEngine.Renderer cageRenderer = null;
	public UnityEngine.Material cageMat = null;
	public UnityEngine.Material cageDmg = null;
	public UnityEngine.Material deactiveNode = null;
	public UnityEngine.ParticleSystem cageExplosion = null;
	public UnityEngine.GameObject bombRepulsor = null;
	public UnityEngine.Transform projectile = null;
	public UnityEngine.Transform projectileHome = null;
	public UnityEngine.Transform spitSound = null;
	public UnityEngine.ParticleSystem repulseParticle = null;
	public UnityEngine.ParticleSystem spawnShotParticle = null;
	public UnityEngine.ParticleSystem flower = null;
	public UnityEngine.Transform[] spawnHome = null;
	public int combatPhase = 0;
	public int movePhase = 0;
	public bool isTurbo = false;
	public EnemyScript linktoEnemyScript = null;
	public UnityEngine.CircleCollider2D col = null;
	/// <summary>
	/// Only WakeUp, RopeOff and EndPhase change this, and each change raises it.
	/// </summary>
	public int status = 0;
	public UnityEngine.GameObject formaDead = null;
	public UnityEngine.GameObject[] doorsObj = null;
	public UnityEngine.GameObject bossStartCollider = null;
	public UnityEngine.GameObject cageObj = null;
	public UnityEngine.Animation bossAnim = null;
	public UnityEngine.GameObject bossMusic = null;
	public UnityEngine.ParticleSystem[] ropeCutParticle = null;
	public UnityEngine.AudioSource[] ropeCutAudio = null;
	public UnityEngine.Transform[] ropeCutSpawn = null;
	public UnityEngine.AudioSource shotSound = null;
	public UnityEngine.AudioSource boostSound = null;
	public UnityEngine.ParticleSystem frankenformaDeadParticle = null;
	public UnityEngine.AudioSource frankenformaDeadSound = null;
	public UnityEngine.Transform bossTransform = null;
	public UnityEngine.Vector3 endPositionBoss = new UnityEngine.Vector3();
	public float timeToStartPosition = 0f;
	public float timerLastPosition = 0f;
	public bool isDeath = false;
	public float colorTime = 0f;
	/// <summary>
	/// Counts Fly calls in the current burst; when it equals boostNumber the repeating Fly stops
	/// and a shooting window opens.
	/// </summary>
	public int boostTemp = 0;
	public int boostNumber = 0;
	public bool canShoot = false;
	/// <summary>
	/// Seconds that WaitForShot pauses between one homing volley and the next.
	/// </summary>
	public float nextAttackTime = 0f;

	public virtual void  Start()
	{
		// Ratio FixedUpdate uses to shrink the look target's z as the player gets closer; with
		// valZ 10 and minDistance 5 it is 2, so at distance 3 the z becomes 6.
		variation = valZ / minDistance;
		// A stored Turbo flag of 1 skips the fight: the doors are told they already changed, and
		// the cage, the start trigger and this object are switched off.
		if (SaveClass.GetInt("Turbo") == 1)
		{
			for (int i = 0; i < doorsObj.Length; i++)
			{
				doorsObj[i].SendMessage("AlreadyChanged");
			}
			cageObj.SetActive(false);
			bossStartCollider.SetActive(false);
			gameObject.SetActive(false);
		}
		else
		{
			colorFadeTime = 0.1f;
			formaDead.SetActive(false);
			barrier.SetActive(false);
			isTurbo = false;
			isDeath = false;
			timerLastPosition = 0;
			colorTime = 0.5f;
			// Caches each node's starting colour so ColorChange can fade from it when that rope is
			// cut; linkToNodeColor must be at least as long as linkToNode.
			for (int i = 0; i < linkToNode.Length; i++)
			{
				linkToNodeColor[i] = linkToNode[i].material.color;
			}
			// Needs at least two nodes, since index 1 is read.
			defaultNodeColor = linkToNodeColor[1];
			boostTemp = 0;
			// With boostNumber 5, a normal burst is five Fly calls.
			boostNumber = 5;
			nextAttackTime = 8;
		}
	}
	
	public virtual void  OnSpawned()
	{
	}
	
	public virtual void  OnDespawned()
	{
	}
	
	public virtual void  ChangeDirection()
	{
		// Stops every repeating invoke, including Fly and CheckIfNear, before the stage changes.
		CancelInvoke();
		if (status == 0)
		{
			// WakeUp runs here only up to its first 0.1 second wait, so status is still 0 for the
			// checks below and no rope is cut on the waking call; the next call cuts rope 0.
			StartCoroutine_Auto(WakeUp());
		}
		// The rope index is status minus one, so stages 1, 2 and 3 cut ropes 0, 1 and 2; calls at
		// status 4 or 5 do nothing more.
		if (status == 1)
		{
			RopeOff(0);
		}
		else
		{
			if (status == 2)
			{
				RopeOff(1);
			}
			else
			{
				if (status == 3)
				{
					RopeOff(2);
				}
			}
		}
	}
	
	public virtual void  RopeOff(int val)
	{
		// Frees the rope's rigidbody to fall, fades its node to the deactivated material's colour
		// over colorTime, hides its shield and plays the cut effects.
		ropeRigid[val].isKinematic = false;
		ropeRigid[val].useGravity = true;
		StartCoroutine_Auto(ColorChange(val, linkToNodeColor[val], deactiveNode.color, colorTime));
		linkToShield[val].enabled = false;
		linkToRope[val].CutRope();
		ropeCutParticle[val].Play();
		ropeCutAudio[val].Play();
		SpawnFlowers(ropeCutSpawn[val]);
		// During a Fly burst the count restarts; during a shooting window the window closes, so
		// ShotHoming skips its remaining spawns.
		if (!canShoot)
		{
			boostTemp = 0;
		}
		else
		{
			canShoot = false;
		}
		status++;
		// After the third rope the current position is saved as the start of the EndPhase glide,
		// and the collider and bomb repulsor are turned off; otherwise Fly bursts resume after a
		// random 1 to 3 seconds, repeating every flyTime.
		if (status == 4)
		{
			endPositionBoss = linktoEnemyScript.thisTransform.position;
			col.GetComponent<UnityEngine.Collider2D>().enabled = false;
			bombRepulsor.SetActive(false);
		}
		else
		{
			InvokeRepeating("Fly", UnityEngine.Random.Range(1f, 3f), flyTime);
		}
	}
	
	public virtual void  CloseDoors()
	{
		StartCoroutine_Auto(ActivateBarriers());
		// Marks every rope active; the barrier appears half a second after the blob particle
		// starts.
		for (int i = 0; i < linkToRope.Length; i++)
		{
			linkToRope[i].ropeActive = true;
		}
	}
	
	public virtual System.Collections.IEnumerator ActivateBarriers()
	{
		blobParticle.Play();
		yield return new UnityEngine.WaitForSeconds(0.5f);
		barrier.SetActive(true);
	}
	
	public virtual System.Collections.IEnumerator StartLasers()
	{
		int i = 0;
		// Turns the lasers on one at a time, 0.3 seconds apart; StopLasers turns them off in the
		// same order.
		while (i < linkToLasers.Length)
		{
			linkToLasers[i].isShooting = true;
			yield return new UnityEngine.WaitForSeconds(0.3f);
			i++;
		}
	}
	
	public virtual System.Collections.IEnumerator StopLasers()
	{
		int i = 0;
		while (i < linkToLasers.Length)
		{
			linkToLasers[i].isShooting = false;
			yield return new UnityEngine.WaitForSeconds(0.3f);
			i++;
		}
	}
	
	public virtual System.Collections.IEnumerator WakeUp()
	{
		// Flashes the damaged cage material for 0.1 seconds, then breaks the cage open, enables
		// the collider, sets status 1, and starts flying and the boss music.
		cageRenderer.material = cageDmg;
		yield return new UnityEngine.WaitForSeconds(0.1f);
		cageRenderer.material = cageMat;
		cageExplosion.Play();
		cageCollider.SetActive(false);
		cage.SetActive(false);
		col.GetComponent<UnityEngine.Collider2D>().enabled = true;
		status = 1;
		linktoEnemyScript.isactive = true;
		WakeFly();
		bossMusic.SendMessage("PlayMusicBoss");
		// Shooting starts two seconds after waking, and from then on ShotHoming reschedules itself
		// through WaitForShot.
		yield return new UnityEngine.WaitForSeconds(2f);
		canShoot = true;
		StartCoroutine_Auto(ShotHoming());
	}
	
	public virtual void  Deactivate()
	{
		// Sends the enemy toward its spawn point and stops Fly and every other repeating invoke;
		// Stunned does the same.
		linktoEnemyScript.targetSpawnPoint = true;
		CancelInvoke();
	}
	
	public virtual void  Stunned()
	{
		linktoEnemyScript.targetSpawnPoint = true;
		CancelInvoke();
	}
	
	public virtual void  DeStunned()
	{
		// Restarts Fly only outside a shooting window, then resumes chasing.
		CancelInvoke();
		ReFly();
		linktoEnemyScript.targetSpawnPoint = false;
	}
	
	public virtual void  OnWaterEnter()
	{
		// Stops the body and sends it to its spawn point, checking every 3 seconds whether it may
		// resume.
		linktoEnemyScript.thisRigidbody.velocity = new UnityEngine.Vector2(0f, 0f);
		linktoEnemyScript.targetSpawnPoint = true;
		InvokeRepeating("CheckIfNear", 3f, 3f);
	}
	
	public virtual void  CheckIfNear()
	{
		// Retargets to the point (varx, vary) and resumes chasing once the distance drops below
		// 15.
		linktoEnemyScript.ChangeTargetPoint(varx, vary, false);
		float dist = linktoEnemyScript.CheckDistance();
		if (!(dist >= 15))
		{
			linktoEnemyScript.targetSpawnPoint = false;
			CancelInvoke("CheckIfNear");
		}
	}
	
	public virtual void  Rotation()
	{
	}
	
	public virtual void  FixedUpdate()
	{
		// In stages 1 to 3, while the enemy is active, it turns toward the player or the spawn
		// point and is pushed along its facing.
		if (status < 4)
		{
			if (linktoEnemyScript.isactive)
			{
				if (!linktoEnemyScript.targetSpawnPoint)
				{
					// Inside minDistance the look target's z scales with distance; at or beyond
					// minDistance the fixed valZ is used.
					if (!(linktoEnemyScript.CheckDistance() >= minDistance))
					{
						valZtemp = linktoEnemyScript.CheckDistance() * variation;
					}
					else
					{
						valZtemp = valZ;
					}
					// Slerp covers a fraction deltaTime times rotSpeed of the remaining turn each
					// step, so the body turns smoothly instead of snapping.
					targetRot = UnityEngine.Quaternion.LookRotation(new UnityEngine.Vector3(linktoEnemyScript.targetTrans.position.x, linktoEnemyScript.targetTrans.position.y, valZtemp) - linktoEnemyScript.thisTransform.position);
					linktoEnemyScript.thisTransform.rotation = UnityEngine.Quaternion.Slerp(linktoEnemyScript.thisTransform.rotation, targetRot, UnityEngine.Time.deltaTime * rotSpeed);
				}
				else
				{
					targetRot = UnityEngine.Quaternion.LookRotation(new UnityEngine.Vector3(linktoEnemyScript.targetPoint.x, linktoEnemyScript.targetPoint.y, valZ) - linktoEnemyScript.thisTransform.position);
					linktoEnemyScript.thisTransform.rotation = UnityEngine.Quaternion.Slerp(linktoEnemyScript.thisTransform.rotation, targetRot, UnityEngine.Time.deltaTime * rotSpeed);
				}
				relativeForce = linktoEnemyScript.thisTransform.TransformDirection(UnityEngine.Vector3.forward);
				// Closer than minDistance the force points backward, between minDistance and
				// maxDistance it is zero, and beyond maxDistance it pushes forward; only x and y
				// reach the 2D rigidbody.
				if (!(linktoEnemyScript.CheckDistance() >= minDistance))
				{
					relativeForce = -relativeForce;
				}
				else
				{
					if (linktoEnemyScript.CheckDistance() <= maxDistance)
					{
						relativeForce = UnityEngine.Vector3.zero;
					}
				}
				linktoEnemyScript.thisRigidbody.AddForce(new UnityEngine.Vector2(relativeForce.x * constantSpeed, relativeForce.y * constantSpeed));
			}
		}
		else
		{
			if (status == 4)
			{
				// In stage 4 the boss keeps facing the player while EndPhase moves it; in stage 5
				// it faces the player until isDeath is set.
				targetRot = UnityEngine.Quaternion.LookRotation(new UnityEngine.Vector3(linktoEnemyScript.targetTrans.position.x, linktoEnemyScript.targetTrans.position.y, valZtemp) - linktoEnemyScript.thisTransform.position);
				linktoEnemyScript.thisTransform.rotation = UnityEngine.Quaternion.Slerp(linktoEnemyScript.thisTransform.rotation, targetRot, UnityEngine.Time.deltaTime * rotSpeed);
				EndPhase();
			}
			else
			{
				if (!isDeath)
				{
					targetRot = UnityEngine.Quaternion.LookRotation(new UnityEngine.Vector3(linktoEnemyScript.targetTrans.position.x, linktoEnemyScript.targetTrans.position.y, valZtemp) - linktoEnemyScript.thisTransform.position);
					linktoEnemyScript.thisTransform.rotation = UnityEngine.Quaternion.Slerp(linktoEnemyScript.thisTransform.rotation, targetRot, UnityEngine.Time.deltaTime * rotSpeed);
				}
			}
		}
	}
	
	public virtual void  Fly()
	{
		boostSound.Play();
		float dist = linktoEnemyScript.CheckDistance();
		// Integer Range excludes its upper bound, so roll is 0 to 4; inside sidestepDistance an
		// attack happens on 3 or 4, two chances in five, and otherwise it backs off at 0.7 times
		// vel.
		int roll = UnityEngine.Random.Range(0, 5);
		relativeForce = linktoEnemyScript.thisTransform.TransformDirection(UnityEngine.Vector3.forward);
		if (!(dist >= sidestepDistance))
		{
			if (roll >= 3)
			{
				StartCoroutine_Auto(Attack());
			}
			if (roll < 3)
			{
				linktoEnemyScript.thisRigidbody.AddForce(new UnityEngine.Vector2(relativeForce.x * vel * -0.7f, relativeForce.y * vel * -0.7f));
			}
		}
		else
		{
			// Beyond sidestepDistance it always attacks before stage 5; at exactly
			// sidestepDistance it neither attacks nor backs off.
			if (!(dist <= sidestepDistance))
			{
				if (status < 5)
				{
					StartCoroutine_Auto(Attack());
				}
			}
		}
		boostTemp++;
		// The burst ends after boostNumber calls and opens a shooting window for ShotHoming.
		if (boostTemp == boostNumber)
		{
			CancelInvoke("Fly");
			boostTemp = 0;
			if (!canShoot)
			{
				canShoot = true;
			}
		}
	}
	
	public virtual System.Collections.IEnumerator ShotHoming()
	{
		// Fires one homing projectile from each spawnHome point, 0.7 seconds apart, only while
		// canShoot is true; when it is false the spawns are skipped, not delayed.
		if (status < 4)
		{
			int i = 0;
			while (i < spawnHome.Length)
			{
				if (canShoot)
				{
					shotSound.Play();
					// The shot particle sits at z -5, while the projectile uses the spawn point's
					// own position.
					PoolManager.Pools[pool].Spawn(spawnShotParticle, new UnityEngine.Vector3(spawnHome[i].position.x, spawnHome[i].position.y, -5f), UnityEngine.Quaternion.identity);
					PoolManager.Pools[pool].Spawn(projectileHome, spawnHome[i].position, UnityEngine.Quaternion.identity);
				}
				yield return new UnityEngine.WaitForSeconds(0.7f);
				i++;
			}
			// Schedules the next volley nextAttackTime seconds later; once status reaches 4 the
			// next ShotHoming does nothing, which ends the loop.
			StartCoroutine_Auto(WaitForShot());
			yield return new UnityEngine.WaitForSeconds(2f);
		}
	}
	
	public virtual System.Collections.IEnumerator WaitForShot()
	{
		yield return new UnityEngine.WaitForSeconds(nextAttackTime);
		ShotAgain();
	}
	
	public virtual void  ShotAgain()
	{
		StartCoroutine_Auto(ShotHoming());
	}
	
	public virtual void  CheckAction()
	{
		float dist = linktoEnemyScript.CheckDistance();
		int roll = UnityEngine.Random.Range(0, 5);
		if (combatPhase == 0)
		{
			// Makes the same choice as Fly but backs off at full vel; combatPhase values other
			// than 0 take no action.
			relativeForce = linktoEnemyScript.thisTransform.TransformDirection(UnityEngine.Vector3.forward);
			if (!(dist >= sidestepDistance))
			{
				if (roll >= 3)
				{
					StartCoroutine_Auto(Attack());
				}
				if (roll < 3)
				{
					linktoEnemyScript.thisRigidbody.AddForce(new UnityEngine.Vector2(relativeForce.x * -vel, relativeForce.y * -vel));
				}
			}
			else
			{
				if (!(dist <= sidestepDistance))
				{
					StartCoroutine_Auto(Attack());
				}
			}
		}
		else
		{
			if (combatPhase == 1)
			{
				return;
			}
			if (combatPhase == 2)
			{
			}
		}
	}
	
	public virtual System.Collections.IEnumerator Attack()
	{
		isTurbo = true;
		// Pushes along the relativeForce its caller last computed; isTurbo stays true for one
		// second, and an ExplosionHit in that time stuns the boss.
		linktoEnemyScript.thisRigidbody.AddForce(new UnityEngine.Vector2(relativeForce.x * vel, relativeForce.y * vel));
		yield return new UnityEngine.WaitForSeconds(1f);
		isTurbo = false;
	}
	
	public virtual System.Collections.IEnumerator Shield(int val)
	{
		linktoEnemyScript.isactive = false;
		// Freezes the enemy for half a second.
		linktoEnemyScript.thisRigidbody.velocity = new UnityEngine.Vector2(0f, 0f);
		yield return new UnityEngine.WaitForSeconds(0.5f);
		linktoEnemyScript.isactive = true;
	}
	
	public virtual void  EndPhase()
	{
		// Lerp clamps its factor at 1, so bossTransform reaches spawnPoint after about one second
		// of fixed steps from endPositionBoss.
		if (linktoEnemyScript.thisTransform.position != linktoEnemyScript.spawnPoint)
		{
			bossTransform.position = UnityEngine.Vector3.Lerp(endPositionBoss, linktoEnemyScript.spawnPoint, timerLastPosition);
			timerLastPosition += UnityEngine.Time.fixedDeltaTime;
		}
		else
		{
			// At the spawn point the body becomes kinematic and harmless to the player, and status
			// 5 lets Hit finish the fight.
			col.GetComponent<UnityEngine.Collider2D>().enabled = true;
			linktoEnemyScript.thisRigidbody.isKinematic = true;
			linktoEnemyScript.playerDamage = 0;
			linktoEnemyScript.playerStun = false;
			linktoEnemyScript.playerFling = false;
			status = 5;
		}
	}
	
	public virtual void  Hit()
	{
		// Hits before stage 5 are ignored.
		if (status == 5)
		{
			bossMusic.SendMessage("StopMusic");
			CancelInvoke("Fly");
			bossAnim.Play();
			isDeath = true;
		}
	}
	
	public virtual void  FrankenFormaExplode()
	{
		frankenformaDeadParticle.Play();
		frankenformaDeadSound.Play();
		CancelInvoke();
	}
	
	public virtual void  FrankenFormaDead()
	{
		CancelInvoke();
		// Hides the ropes and boss body, shows the dead form, unlocks trophy 8 and adds 3 to the
		// game percentage.
		linktoBaseRopes.SetActive(false);
		bossTransform.gameObject.SetActive(false);
		col.GetComponent<UnityEngine.Collider2D>().enabled = false;
		formaDead.SetActive(true);
		LanleLia.LanleLiaManager.trophyManagerInstance.UnlockTrophy(8);
		GameClass.AddGamePercentage(3f);
	}
	
	public virtual void  ExplosionHit(int val)
	{
		if (isTurbo)
		{
			StartCoroutine_Auto(StunnedTurbo());
		}
	}
	
	public virtual System.Collections.IEnumerator StunnedTurbo()
	{
		// For 5 seconds the bomb repulsor is off and movePhase is 2; then both are restored.
		bombRepulsor.SetActive(false);
		movePhase = 2;
		yield return new UnityEngine.WaitForSeconds(5f);
		bombRepulsor.SetActive(true);
		movePhase = 0;
	}
	
	public virtual System.Collections.IEnumerator ColorChange(int index, UnityEngine.Color startColor, UnityEngine.Color endColor, float timer)
	{
		// i advances by deltaTime divided by timer, so with colorTime 0.5 the fade takes about
		// half a second; the final colour is set on the step where i reaches 1, since Lerp clamps
		// there.
		float rate = 1f / timer;
		float i = 0f;
		while (i < 1f)
		{
			i += UnityEngine.Time.deltaTime * rate;
			linkToNode[index].material.SetColor("_Color", UnityEngine.Color.Lerp(startColor, endColor, i));
			// Yields only while unfinished, so the coroutine ends on the same frame the end colour
			// is applied.
			if (!(i >= 1f))
			{
				yield return null;
			}
		}
	}
	
	public virtual void  WakeFly()
	{
		// Starting the count at 4 makes the first Fly call reach boostNumber 5, ending the burst
		// after one boost and opening the shooting window.
		boostTemp = 4;
		InvokeRepeating("Fly", 0.1f, 1f);
	}
	
	public virtual void  ReFly()
	{
		// Does not restart bursts while a shooting window is open.
		if (!canShoot)
		{
			InvokeRepeating("Fly", 0.5f, flyTime);
		}
	}
	
	public virtual void  SpawnFlowers(UnityEngine.Transform core)
	{
		// Scatters four flower particles within 2 units of the rope's cut point on x and y, at z
		// 0.
		PoolManager.Pools["EssentialParticlePool"].Spawn(flower, new UnityEngine.Vector3(core.position.x + UnityEngine.Random.Range(-2f, 2f), core.position.y + UnityEngine.Random.Range(-2f, 2f), 0f), UnityEngine.Quaternion.identity);
		PoolManager.Pools["EssentialParticlePool"].Spawn(flower, new UnityEngine.Vector3(core.position.x + UnityEngine.Random.Range(-2f, 2f), core.position.y + UnityEngine.Random.Range(-2f, 2f), 0f), UnityEngine.Quaternion.identity);
		PoolManager.Pools["EssentialParticlePool"].Spawn(flower, new UnityEngine.Vector3(core.position.x + UnityEngine.Random.Range(-2f, 2f), core.position.y + UnityEngine.Random.Range(-2f, 2f), 0f), UnityEngine.Quaternion.identity);
		PoolManager.Pools["EssentialParticlePool"].Spawn(flower, new UnityEngine.Vector3(core.position.x + UnityEngine.Random.Range(-2f, 2f), core.position.y + UnityEngine.Random.Range(-2f, 2f), 0f), UnityEngine.Quaternion.identity);
	}
	
	public virtual void  Main()
	{
	}
}
