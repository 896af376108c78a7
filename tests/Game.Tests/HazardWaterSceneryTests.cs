/*
 * Builds hazards, water and moving scenery around the player rig from World.InLevel, runs frames
 * through Engine.Step and checks player energy, component fields or transforms against the values
 * each build sets. Every test starts with Level(), which also clears the static under-water flag.
 * Objects are made inside Engine.Build, and every test ends with NoErrors, which scans Engine.Log.
 * StepTo turns a target time into a frame count at 60 frames a second, so most timings read as
 * seconds after a Time.time taken once the build is done. Laser, Bolt, Rock and Water fill in the
 * fields their components read, so each test only sets the values it checks.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Props;

// J21 hazards, J22 water, J23 moving scenery: level objects built as a level would hold them, next to the player rig.
public class HazardWaterSceneryTests
{
	// ---- helpers: level art as the scene holds it ----
	/// <summary>A level with the player at (0,0), the rig as the start builds it.</summary>
	static PlayerController Level()
	{
		PlayerController p = World.InLevel();
		GameClass.underWater = false; // a static: no test leaves the next one under water
		return p;
	}

	/// <summary>
	/// Shift binds tighter than |, so this is bit 0 (the Default layer) OR the player's layer bit;
	/// lasers and jets given this mask see walls and the player but not objects moved to other
	/// layers.
	/// </summary>
	const int Mask = 1 | 1 << LevelScene.PlayerLayer; // Default (walls, bombs) and the player

	/// <summary>
	/// Passes only if no log line starts with "Exception" or "[error]"; each test calls it last so
	/// errors from any frame before it are caught.
	/// </summary>
	static void NoErrors() { Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception") || l.StartsWith("[error]")); }

	/// <summary>
	/// Adds a Lightning child with its own LineRenderer and a length of 4; callers set its target
	/// and whether it works in world space.
	/// </summary>
	static Lightning Bolt(GameObject owner)
	{
		Lightning l = Child<Lightning>(owner, "Lightning");
		l.lineRenderer = l.gameObject.AddComponent<LineRenderer>();
		l.length = 4;
		return l;
	}

	/// <summary>
	/// A laser at (x, y) turned by angle about z. With angle 0 the beam points up: the shooter sits
	/// at y -6 with dist 20, so a beam that hits nothing ends at y 14. alwaysShot picks a beam that
	/// is on at once over one that follows delay, timeShoot and timePause.
	/// </summary>
	static LaserShooterTimed Laser(float x, float y, float angle, bool always)
	{
		GameObject g = Go("Laser", x, y, typeof(AudioSource), typeof(LineRenderer));
		g.transform.eulerAngles = new Vector3(0, 0, angle);
		LaserShooterTimed l = g.AddComponent<LaserShooterTimed>();
		l.line = g.GetComponent<LineRenderer>();
		l.laserparticle = Child<ParticleSystem>(g, "LaserParticle");
		l.linkToLightning = Bolt(g);
		l.linkToLightning.target = l.laserparticle.transform;
		l.linkToLightning.setWorld = true;
		l.targetTag = "Player";
		l.layerToTest = Mask;
		l.dist = 20;
		l.dimension = 1;
		l.playerDamage = 0.5f;
		l.alwaysShot = always;
		return l;
	}

	/// <summary>
	/// A rock that hurts by ColliderDamage, with a 0.4 radius circle collider and the given damage.
	/// </summary>
	static GameObject Rock(string name, float x, float y, float damage)
	{
		GameObject g = Go(name, x, y, typeof(Rigidbody2D), typeof(ColliderDamage));
		g.AddComponent<CircleCollider2D>().radius = 0.4f;
		g.GetComponent<ColliderDamage>().playerDamage = damage;
		return g;
	}

	// ---- J21 ----
	[Fact]
	public void J21_lasers_lava_jets_fire_and_rocks_reach_the_player_and_hurt_as_their_fields_say()
	{
		PlayerController player = Level();
		// e holds the energy after the latest hazard, so each hazard is compared with its own
		// starting value; start keeps the value before any hazard.
		float e = Energy, start = e;
		// each hazard is met at its own place: the player is moved there, the hazard built, frames run, energy compared
		Action<float, Action, int> hurts = (x, build, frames) =>
		{
			player.transform.position = new Vector3(x, 0, 0);
			// Clearing the invulnerability window lets each hazard's damage count even right after
			// the previous hit.
			player.invulnerableUntil = 0;
			Engine.Build(build);
			Engine.Step(frames);
			// The message names the position, so a failure shows which hazard did no damage.
			Assert.True(Energy < e, "energy " + Energy + " at " + x);
			e = Energy;
		};

		// a timed laser turned by LaserRotation: its ray hurts the player once the beam sweeps onto him
		hurts(0, () =>
		{
			// Starts turned 90 degrees, off the player, and LaserRotation turns it back at -90
			// degrees a second; 70 frames is a little over a second, long enough for the beam to
			// reach the player.
			LaserShooterTimed l = Laser(0, -6, 90, true);
			LaserRotation r = l.gameObject.AddComponent<LaserRotation>();
			r.thisTransform = l.transform;
			r.vel = -90;
			l.dist = 8;
		}, 70);
		// Exactly one laser hit of 0.5 is expected over those 70 frames, not one hit per frame.
		Assert.Equal(start - 0.5f, e);

		// lava that burns while the player stays in it
		hurts(30, () =>
		{
			LavaScriptNew l = Go("Lava", 30, -1, typeof(LavaScriptNew)).GetComponent<LavaScriptNew>();
			Box(l.gameObject, 4, 2, true);
			// Set active here so it burns within 5 frames; the lava test below shows that inactive
			// lava does no damage.
			l.activated = true;
			l.playerDamage = 0.1f;
			l.timer = 0.5f;
		}, 5);

		// a lava jet below the player: idle for timeStart, then its column rises to dist and hurts what it reaches
		hurts(60, () =>
		{
			// The jet sits 4 units under the player, and timeStart is 1 second. 130 frames is
			// about 2.2 seconds, which covers the idle time and the half-second rise.
			GameObject g = Go("LavaJet", 60, -4, typeof(AudioSource));
			LavaJetNew j = g.AddComponent<LavaJetNew>();
			j.fatherObj = g.transform;
			j.particleIdleDown = Child<ParticleSystem>(g, "IdleDown");
			j.particleShoot = Child<ParticleSystem>(g, "Shoot");
			j.particleColumn = Child<ParticleSystem>(g, "Column");
			j.particleTop = Child<ParticleSystem>(g, "Top");
			j.particleLavaUnder = Child<ParticleSystem>(g, "Under");
			j.lavaSound = g.GetComponent<AudioSource>();
			j.waveGenerator = Engine.MakePrefab(new GameObject("Wave")).transform;
			j.layerToTest = Mask;
			j.dimensions = 1;
			j.dist = 2;
			j.timeStart = 1;
			j.timeUp = j.timeDown = j.timeIdleUp = j.timeIdleDown = 0.5f;
			j.playerDamage = 0.1f;
		}, 130);

		// a fire explosion spawned from the lava pool: its damage trigger is on for a frame
		hurts(90, () =>
		{
			// Built at the origin but only used as a prefab: the copy spawned from the pool at
			// (91, 0) is one unit from the player at 90, inside the trigger's radius of 2.
			GameObject fx = Go("FireExplosion", 0, 0, typeof(FireExplosion), typeof(ParticleSystem));
			FireExplosion f = fx.GetComponent<FireExplosion>();
			f.explosionParticle = fx.GetComponent<ParticleSystem>();
			TriggerDamage d = Child<TriggerDamage>(fx, "Damage");
			d.playerDamage = 0.1f;
			CircleCollider2D c = d.gameObject.AddComponent<CircleCollider2D>();
			c.isTrigger = true;
			c.radius = 2;
			f.explosionDamage = d.gameObject;
			// The damage trigger starts inactive; the spawned FireExplosion has to switch it on
			// for any damage to land.
			d.gameObject.SetActive(false);
			PoolManager.Pools["LavaPool"].Spawn(Engine.MakePrefab(fx).transform, new Vector3(91, 0, 0), Quaternion.identity);
		}, 10);

		// rocks falling from a spline ceiling through it, one picked from the rock prefabs
		hurts(120, () =>
		{
			GameObject ceiling = Go("Ceiling", 120, 4, typeof(RageSpline));
			RageSpline s = ceiling.GetComponent<RageSpline>();
			// Four points making a 2 by 1 rectangle from y 0 to 1 above the ceiling's origin; the
			// non-trigger box's 0.5 offset lines it up with them.
			s.points.AddRange(new[] { new Vector3(-1, 0, 0), new Vector3(1, 0, 0), new Vector3(1, 1, 0), new Vector3(-1, 1, 0) });
			Box(ceiling, 2, 1, false).offset = new Vector2(0, 0.5f);
			RockFallManager m = Go("RockFall", 120, 4, typeof(RockFallManager)).GetComponent<RockFallManager>();
			m.spline = s;
			// Start and end sit 0.2 either side of the player's x, so wherever along that span the
			// rock spawns, it falls onto him.
			m.posStart = Go("Start", 119.8f, 4).transform;
			m.posEnd = Go("End", 120.2f, 4).transform;
			GameObject rock = Rock("Rock", 0, 0, 0.1f);
			rock.AddComponent<RockFall>().thisRigidbody = rock.GetComponent<Rigidbody2D>();
			rock.GetComponent<RockFall>().thisCollider = rock.GetComponent<CircleCollider2D>();
			// The prefab's collider starts disabled, and RockFall holds both the collider and the
			// rigidbody through its fields.
			rock.GetComponent<CircleCollider2D>().enabled = false;
			m.rockTransform = new[] { Engine.MakePrefab(rock).transform };
			m.rockParticle = Engine.MakePrefab(new GameObject("Dust", typeof(ParticleSystem))).GetComponent<ParticleSystem>();
			m.fallOnStart = true;
			m.spawnTiming = 10;
		}, 60);

		// a moving rock pushed down by its constant force
		hurts(150, () =>
		{
			GameObject rock = Rock("MovingRock", 150, 3, 0.1f);
			// With gravity off, only the constant force moves the rock; forceDown of -40 brings it
			// the 3 units down onto the player within the 40 frames.
			rock.GetComponent<Rigidbody2D>().gravityScale = 0;
			MovingRock m = rock.AddComponent<MovingRock>();
			m.cnstForce = rock.AddComponent<ConstantForce2D>();
			m.forceDown = new Vector2(0, -40);
			m.forceUp = new Vector2(0, 40);
			m.waitTimeFall = m.waitTimeUp = 1;
			m.startActive = true;
		}, 40);
		Application.LoadLevel("1_1"); // leaving the level: the always-on laser's OnDisable comes before any destroy
		// Steps a few frames after the level change so errors raised on unload end up in the log
		// before NoErrors reads it.
		Engine.Step(3);
		NoErrors();
	}

	[Fact]
	public void J21_an_always_on_laser_lights_its_bolt_and_a_lava_drop_goes_back_to_its_pool_once_its_timer_ends()
	{
		Level();
		LaserShooterTimed timed = null;
		Transform drop = null;
		Engine.Build(() =>
		{
			// Points up from (-10, -6), well away from the player at the origin, so this only
			// checks that an always-on laser fires and lights its bolt.
			timed = Laser(-10, -6, 0, true);
			GameObject lava = Go("LavaDrop", 0, 0, typeof(ParticleSystem), typeof(LavaParticleCollider));
			LavaParticleCollider c = lava.GetComponent<LavaParticleCollider>();
			// After half a second the drop should return to the LavaPool and spawn the LavaSplash
			// burst at its place.
			c.timer = 0.5f;
			c.poolName = "LavaPool";
			c.spawnEffect = Burst("LavaSplash").transform;
			drop = Engine.MakePrefab(lava).transform;
		});
		// Spawned outside Build from the prefab, and drop is replaced by the spawned copy so the
		// checks read the live instance.
		drop = PoolManager.Pools["LavaPool"].Spawn(drop, new Vector3(20, 0, 0), Quaternion.identity);
		Engine.Step(3);
		Assert.True(timed.isShooting && timed.linkToLightning.lightningActive && timed.linkToLightning.enabled);
		Assert.True(drop.gameObject.activeSelf);
		// With the 3 earlier frames this makes 33 frames, past the 0.5 second timer (30 frames).
		Engine.Step(30);
		Assert.False(drop.gameObject.activeSelf);
		Assert.Contains(Engine.All<ParticleSystem>(), p => p.name.StartsWith("LavaSplash") && p.gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void Timed_lasers_fire_on_their_timings_light_their_bolt_stop_at_walls_and_stop_hurting_once_the_beam_leaves()
	{
		PlayerController player = Level();
		LaserShooterTimed l = null;
		Engine.Build(() =>
		{
			// Not always on, so it follows delay 0.5, shoot 1 and pause 2 seconds, from the
			// Time.time read after the build.
			l = Laser(0, -6, 0, false);
			l.delay = 0.5f;
			l.timeShoot = 1;
			l.timePause = 2;
			l.playerDamage = 0.1f;
			l.chargeParticle = Child<ParticleSystem>(l.gameObject, "Charge");
			l.chargeParticle.playOnAwake = false;
		});
		float t = Time.time, e = Energy;
		// 20 frames is about 0.33 seconds, still inside the 0.5 second delay: no beam and no
		// damage.
		Engine.Step(20);
		Assert.False(l.isShooting);
		Assert.Equal(e, Energy);
		// Past the delay, the beam is on and one 0.1 hit has landed on the player at the origin.
		StepTo(t + 0.6f);
		Assert.True(l.isShooting && l.linkToLightning.lightningActive);
		Assert.Equal(e - 0.1f, Energy, 4);
		// The beam stops at y -0.5 where it meets the player, not at full range.
		Assert.Equal(new Vector3(0, -0.5f, -9), l.line.GetPosition(1));
		// The bolt's fourth point is at the same height as the beam's end, so the bolt follows the
		// beam's length.
		Assert.Equal(l.line.GetPosition(1).y, l.linkToLightning.lineRenderer.GetPosition(3).y, 3);
		// the player leaves the beam: nothing else in reach, so nothing is hurt
		player.transform.position = new Vector3(5, 0, 0);
		player.invulnerableUntil = 0;
		Engine.Step(5);
		Assert.Equal(e - 0.1f, Energy, 4);
		// With nothing in reach the beam runs its full distance: -6 + 20 = 14.
		Assert.Equal(14f, l.line.GetPosition(1).y, 3);
		// 0.5 delay + 1 shooting = 1.5, so at 1.6 the beam and the bolt are off.
		StepTo(t + 1.6f);
		Assert.False(l.isShooting || l.linkToLightning.lightningActive);
		// At 2.8 the pause has not ended (0.5 + 1 + 2 = 3.5), but the charge particle is already
		// playing ahead of the next shot.
		StepTo(t + 2.8f);
		Assert.True(l.chargeParticle.isPlaying && !l.isShooting);
		// back in the beam, behind a wall: the beam ends at the wall
		player.transform.position = Vector3.zero;
		// A 4 by 1 wall centred at y -3, so its lower face is at -3.5, between the shooter and the
		// player.
		Engine.Build(() => Box(Go("Wall", 0, -3), 4, 1, false));
		// After 3.5 the second shot is on, and the beam stops at the wall's lower face; energy
		// stays at one hit because the wall blocks the beam.
		StepTo(t + 3.6f);
		Assert.True(l.isShooting);
		Assert.Equal(-3.5f, l.line.GetPosition(1).y, 3);
		Assert.Equal(e - 0.1f, Energy, 4);
		NoErrors();
	}

	[Fact]
	public void Block_lasers_stretch_their_damage_trigger_from_the_shooter_to_what_the_beam_hits()
	{
		PlayerController player = Level();
		// The player starts 3 units to the side, out of the upward beam, so the first measure runs
		// to the wall.
		player.transform.position = new Vector3(3, 0, 0);
		LaserShooterTimedBlock l = null;
		Engine.Build(() =>
		{
			GameObject g = Go("BlockLaser", 0, -6, typeof(AudioSource), typeof(LineRenderer));
			l = g.AddComponent<LaserShooterTimedBlock>();
			l.line = g.GetComponent<LineRenderer>();
			l.laserparticle = Child<ParticleSystem>(g, "Particle");
			l.laserparticleBegin = Child<ParticleSystem>(g, "Begin");
			l.linkToLightning = Bolt(g);
			l.linkToLightning.target = player.transform;
			l.targetTag = "Player";
			l.layerToTest = Mask;
			l.dist = 20;
			l.alwaysShot = true;
			// collSize becomes the width of the stretched damage box; its length is the beam's
			// length.
			l.collSize = 0.5f;
			GameObject beam = Go("Beam", 0, 0, typeof(TriggerDamage));
			beam.layer = 9; // out of the beam's own mask
			beam.GetComponent<TriggerDamage>().playerDamage = 0.1f;
			l.colliderOneColl = Box(beam, 1, 1, true);
			l.colliderOne = beam.transform;
			// A 4 by 1 wall centred at y 4, lower face at 3.5, which ends the beam while the
			// player is out of it.
			Box(Go("Wall", 0, 4), 4, 1, false);
		});
		Engine.Step(3);
		Assert.True(l.linkToLightning.lightningActive && l.linkToLightning.enabled);
		// Length 3.5 - (-6) = 9.5 from the shooter to the wall.
		Assert.Equal(new Vector2(0.5f, 9.5f), l.colliderOneColl.size);
		// The box sits half way along the beam: (-6 + 3.5) / 2 = -1.25.
		Assert.Equal(new Vector3(0, -1.25f, 0), l.colliderOne.position);
		Assert.Equal(180f, l.colliderOne.eulerAngles.z, 2);
		float e = Energy;
		// With the player in the beam it ends at him (y -0.5), so the box shrinks to -0.5 - (-6) =
		// 5.5 and its trigger hurts him once.
		player.transform.position = Vector3.zero;
		Engine.Step(3);
		Assert.Equal(e - 0.1f, Energy, 4);
		Assert.Equal(5.5f, l.colliderOneColl.size.y, 3);
		NoErrors();
	}

	[Fact]
	public void Lava_burns_only_once_activated_again_and_again_while_the_player_stays_and_no_more_once_he_leaves()
	{
		PlayerController player = Level();
		LavaScriptNew lava = null;
		Engine.Build(() =>
		{
			lava = Go("Lava", 0, -10, typeof(LavaScriptNew)).GetComponent<LavaScriptNew>();
			// A 4 by 2 trigger around (0, -10); left inactive so the first visit shows no damage.
			Box(lava.gameObject, 4, 2, true);
			lava.playerDamage = 0.1f;
			lava.timer = 0.5f;
		});
		float e = Energy;
		// Moves the player and runs 3 frames so trigger enter and exit events take effect.
		Action<float> go = y => { player.transform.position = new Vector3(0, y, 0); Engine.Step(3); };
		go(-10);
		Assert.Equal(e, Energy);
		go(0);
		// Only sent while the player is outside, so his next entry is what starts the burning.
		lava.SendMessage("Activate"); // as a Switch or a temple trigger does
		go(-10);
		Assert.Equal(e - 0.1f, Energy, 4);
		// After about another second in the lava the total loss is 0.2.
		Engine.Step(62);
		Assert.Equal(e - 0.2f, Energy, 4);
		// Once he is out, two more seconds add no damage.
		go(0);
		Engine.Step(120);
		Assert.Equal(e - 0.2f, Energy, 4);
		NoErrors();
	}

	[Fact]
	public void Moving_rocks_push_down_then_up_on_their_timings_and_push_areas_lift_what_is_inside_for_a_second()
	{
		PlayerController player = Level();
		MovingRock m = null;
		GameObject area = null;
		Engine.Build(() =>
		{
			// The rock is far off at x 20 and only its force is checked; the push area is centred
			// on the player.
			m = Go("MovingRock", 20, 0, typeof(Rigidbody2D), typeof(MovingRock)).GetComponent<MovingRock>();
			m.cnstForce = m.gameObject.AddComponent<ConstantForce2D>();
			m.forceDown = new Vector2(0, -5);
			m.forceUp = new Vector2(0, 5);
			// Held with no force for startTime, then it alternates between forceDown and forceUp
			// on the wait times.
			m.startTime = 0.5f;
			m.waitTimeFall = 1;
			m.waitTimeUp = 2;
			m.startActive = true;
			area = Go("PushArea", 0, 0, typeof(EnterArea));
			Box(area, 4, 4, true);
		});
		float t = Time.time;
		// Six frames in the force is still zero, and the push area has already given the player an
		// upward velocity.
		Engine.Step(6);
		Assert.Equal(Vector2.zero, m.cnstForce.force);
		Assert.True(player.GetComponent<Rigidbody2D>().velocity.y > 0);
		StepTo(t + 1);
		Assert.Equal(m.forceDown, m.cnstForce.force);
		StepTo(t + 2);
		Assert.Equal(m.forceUp, m.cnstForce.force);
		// Unity's bool test on a destroyed object is false, so this checks that the push area has
		// removed itself by this time.
		Assert.False(area);
		StepTo(t + 3.6f);
		Assert.Equal(m.forceDown, m.cnstForce.force);
		NoErrors();
	}

	[Fact]
	public void Gravity_zones_push_3D_rocks_away_and_old_3D_lava_makes_them_heavy_while_inside()
	{
		Level();
		RockScript rock = null;
		Engine.Build(() =>
		{
			// A 6-unit trigger cube centred at (0, 20); allDir pushes outward from its centre in
			// every direction.
			GameObject zone = Go("Repel", 0, 20, typeof(GravityChange));
			zone.AddComponent<BoxCollider>().size = new Vector3(6, 6, 6);
			zone.GetComponent<BoxCollider>().isTrigger = true;
			zone.GetComponent<GravityChange>().force = 10;
			zone.GetComponent<GravityChange>().allDir = true;
			GameObject lava = Go("OldLava", 20, 20, typeof(BoxCollider), typeof(LavaScript));
			lava.GetComponent<BoxCollider>().isTrigger = true;
			lava.GetComponent<LavaScript>().lavaParticle = Engine.MakePrefab(new GameObject("LavaDrop", typeof(ParticleSystem))).GetComponent<ParticleSystem>();
			// The rock starts one unit right of the zone's centre, with gravity off so only the
			// zone moves it.
			rock = Go("Rock3D", 1, 20, typeof(Rigidbody), typeof(SphereCollider), typeof(RockScript)).GetComponent<RockScript>();
			rock.GetComponent<Rigidbody>().useGravity = false;
			rock.startMass = 1;
			rock.underWaterMass = 3;
			rock.underWaterDrag = 5;
		});
		Engine.Step(6);
		Assert.True(rock.thisRigidbody.velocity.x > 0); // repelled from the zone's centre
		// Moved into the old lava trigger at (20, 20), where mass and drag take the underWater
		// values.
		rock.transform.position = new Vector3(20, 20, 0);
		rock.thisRigidbody.velocity = Vector3.zero;
		Engine.Step(3);
		Assert.Equal(3f, rock.thisRigidbody.mass);
		Assert.Equal(5f, rock.thisRigidbody.drag);
		// Out of the lava, mass goes back to startMass and drag to 0.
		rock.transform.position = new Vector3(40, 20, 0);
		Engine.Step(3);
		Assert.Equal(1f, rock.thisRigidbody.mass);
		Assert.Equal(0f, rock.thisRigidbody.drag);
		NoErrors();
	}

	// ---- J22 ----
	static Water2D Water(float top, float depth)
	{
		// Centred half a depth below the top, so the 40-wide trigger spans from top - depth up to
		// top; Water(-10, 10) runs from y -20 to -10.
		GameObject w = Go("Water", 0, top - depth / 2, typeof(Water2D), typeof(WaterParticlesScript));
		BoxCollider2D box = Box(w, 40, depth, true);
		Water2D water = w.GetComponent<Water2D>();
		water.currentWaterLevel = top;
		WaterParticlesScript splash = w.GetComponent<WaterParticlesScript>();
		splash.myCollider = box;
		splash.coll2D = box;
		splash.waterPool = "EssentialParticlePool";
		// The splash prefab is a RippleEffect whose refraction starts at startValue and fades over
		// rippleTime.
		RippleEffect ripple = Engine.MakePrefab(new GameObject("Splash", typeof(MeshRenderer), typeof(RippleEffect))).GetComponent<RippleEffect>();
		ripple.obj = ripple.GetComponent<MeshRenderer>();
		ripple.rippleTime = 1;
		ripple.startValue = 0.4f;
		splash.waterParticle = ripple.transform;
		splash.waterSoundEffectIn = new[] { Engine.MakePrefab(new GameObject("SplashIn")).transform };
		splash.waterSoundEffectOut = new[] { Engine.MakePrefab(new GameObject("SplashOut")).transform };
		return water;
	}

	[Fact]
	public void J22_a_water_level_switch_raises_the_water_to_its_target_height_and_the_player_is_then_under_water()
	{
		PlayerController player = Level();
		Water2D water = null;
		TimedSwitch hit = null;
		Engine.Build(() =>
		{
			// Water from y -9 to -5, below the player at the origin.
			water = Water(-5, 4);
			ChangeWaterLevel level = Go("WaterLevel", 0, 0, typeof(ChangeWaterLevel)).GetComponent<ChangeWaterLevel>();
			level.linkToWaterScript = water;
			level.waterObject = water.gameObject;
			hit = Go("Switch", 5, 0, typeof(TimedSwitch)).GetComponent<TimedSwitch>();
			hit.doorCollection = new[] { level.transform };
			// The switch lists the level changer among its doorCollection, and val is set to 2.
			hit.val = 2;
		});
		Engine.Step(2);
		Assert.False(GameClass.underWater);
		hit.SendMessage("DoDamage", 2); // what a bomb's explosion sends to what it reaches
		// 600 frames is 10 seconds; half way from -5 to the target 2 is -1.5, and the range allows
		// for the smooth step.
		Engine.Step(600);
		Assert.InRange(water.currentWaterLevel, -2f, -1f); // half way after 10 of its 20 seconds (smooth step)
		Assert.False(GameClass.underWater);
		// About 20.2 seconds in total: the surface is at 2, above the player at 0, so he is under
		// water and has the under-water drag.
		Engine.Step(610);
		Assert.Equal(2f, water.currentWaterLevel, 3);
		Assert.True(GameClass.underWater);
		Assert.Equal(player.underWaterDrag, player.GetComponent<Rigidbody2D>().drag);
		NoErrors();
	}

	/// <summary>
	/// Active transforms whose names start with the prefix, used to count pooled splashes and
	/// sounds.
	/// </summary>
	static Transform[] Spawned(string prefix) { return Engine.All<Transform>().Where(t => t.name.StartsWith(prefix) && t.gameObject.activeSelf).ToArray(); }

	[Fact]
	public void Entering_and_leaving_water_sets_the_under_water_state_and_splashes_rippling_at_the_surface()
	{
		PlayerController player = Level();
		Engine.Build(() => Water(-10, 10));
		Engine.Step(3);
		Assert.Empty(Spawned("Splash"));
		// Two units under the surface at -10.
		player.transform.position = new Vector3(3, -12, 0);
		Engine.Step(3);
		Assert.True(GameClass.underWater);
		Assert.Equal(4f, player.GetComponent<Rigidbody2D>().drag);
		Transform splash = Assert.Single(Spawned("Splash0")); // the player's own, not his wide sensor's
		// The splash is at the player's x, at the surface height, and at z -2.
		Assert.Equal(new Vector3(3, -10, -2), splash.position);
		Assert.Single(Spawned("SplashIn"));
		RippleEffect ripple = splash.GetComponent<RippleEffect>();
		// 30 frames in total is half of rippleTime 1, so refraction is half of the 0.4 start
		// value.
		Engine.Step(27);
		Assert.Equal(0.2f, ripple.obj.material.GetFloat("_RefractionIntensity"), 1);
		// 60 frames in total ends the ripple at zero.
		Engine.Step(30);
		Assert.Equal(0f, ripple.obj.material.GetFloat("_RefractionIntensity"));
		player.transform.position = new Vector3(3, 0, 0);
		Engine.Step(3);
		Assert.False(GameClass.underWater);
		Assert.Equal(2f, player.GetComponent<Rigidbody2D>().drag);
		// Leaving the water spawns one exit sound and sets the drag back to 2.
		Assert.Single(Spawned("SplashOut"));
		NoErrors();
	}

	[Fact]
	public void Under_water_sprites_launch_at_the_player_only_when_he_is_under_water_and_die_out_of_the_water()
	{
		PlayerController player = Level();
		// Above the water, which spans y -10 to 0.
		player.transform.position = new Vector3(0, 3, 0);
		EnemyScript[] sprites = new EnemyScript[2];
		Engine.Build(() =>
		{
			Water(0, 10);
			for (int i = 0; i < 2; i++)
			{
				// Kinematic sprites at x 2 and x 4, both 2 units under the surface.
				GameObject g = Go("Sprite" + i, 2 * i + 2, -2, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(EnemyScript));
				g.GetComponent<Rigidbody2D>().isKinematic = true;
				EnemyScript en = sprites[i] = g.GetComponent<EnemyScript>();
				en.thisTransform = g.transform;
				en.thisRigidbody = g.GetComponent<Rigidbody2D>();
				en.targetTag = "Player";
				en.isactive = true;
				en.enemyMesh = new Renderer[0];
				// One of each sprite script, both 8 units of attack distance and speed 4.
				if (i == 0) { UnderWaterSpriteMain u = g.AddComponent<UnderWaterSpriteMain>(); u.linktoEnemyScript = en; u.attackDist = 8; u.constantSpeed = 4; }
				else { UnderWaterSpriteMainDamage u = g.AddComponent<UnderWaterSpriteMainDamage>(); u.linktoEnemyScript = en; u.attackDist = 8; u.constantSpeed = 4; }
			}
		});
		Engine.Step(30);
		// While the player is out of the water, neither sprite moves.
		Assert.All(sprites, s => Assert.Equal(-2f, s.transform.position.y));
		player.transform.position = new Vector3(0, -4, 0);
		Engine.Step(10);
		// Once he is under water, within 8 units of both, each sprite has moved down and toward
		// his x of 0 from its own start (2 and 4).
		Assert.All(sprites, s => Assert.True(s.transform.position.y < -2 && s.transform.position.x < 2 * Array.IndexOf(sprites, s) + 2));
		player.transform.position = new Vector3(0, 10, 0);
		Engine.Step(90);
		// With the player back out, both sprites are destroyed within 90 frames.
		Assert.All(sprites, s => Assert.False(s));
		NoErrors();
	}

	// ---- J23 ----
	static void Same(Color want, Color got)
	{
		Assert.Equal(want.r, got.r, 2);
		Assert.Equal(want.g, got.g, 2);
		Assert.Equal(want.b, got.b, 2);
	}

	/// <summary>
	/// Rounds to whole frames at 60 a second; the time is absolute, so callers pass their base time
	/// plus an offset.
	/// </summary>
	static void StepTo(float time) { Engine.Step(Mathf.RoundToInt((time - Time.time) * 60)); }

	[Fact]
	public void J23_rotating_scrolling_and_colour_cycling_props_change_over_frames_as_their_scripts_say()
	{
		Level();
		Transform rotate = null, rotate1 = null, cloud = null, cage = null, gear = null, follow = null;
		Rigidbody2D magma = null;
		CrepeColor crepe = null;
		TextureScroll scroll = null;
		HeatEffect heat = null;
		RageSpline spline = null;
		RotatingObject wheel = null;
		Engine.Build(() =>
		{
			rotate = Go("Rotate", 0, 5, typeof(Rotate)).transform;
			rotate1 = Go("Rotate1", 2, 5, typeof(Rotate1)).transform;
			cloud = Go("Cloud", 4, 5, typeof(CloudRotate)).transform;
			cloud.GetComponent<CloudRotate>().thisTransform = cloud;
			cloud.GetComponent<CloudRotate>().speed = 20;
			cage = Go("Cage", 6, 5, typeof(CageRotation)).transform;
			cage.GetComponent<CageRotation>().thisTransform = cage;
			cage.GetComponent<CageRotation>().rotSpeed = new Vector3(0, 0, -30);
			gear = Go("Gear", 6, 7, typeof(RotateGears)).transform;
			gear.GetComponent<RotateGears>().target = cage;
			follow = Go("Follower", 9, 9, typeof(PlayerFollow)).transform;
			follow.GetComponent<PlayerFollow>().targetTag = "Player";
			follow.GetComponent<PlayerFollow>().thisTransform = follow;
			MagmaGhandi m = Go("Magma", 8, 5, typeof(Rigidbody2D), typeof(MagmaGhandi)).GetComponent<MagmaGhandi>();
			magma = m.rb2D = m.GetComponent<Rigidbody2D>();
			magma.isKinematic = true;
			m.speed = 45;
			crepe = Go("Crepe", 10, 5, typeof(MeshRenderer), typeof(CrepeColor)).GetComponent<CrepeColor>();
			crepe.rend = crepe.GetComponent<MeshRenderer>();
			crepe.colorStart = Color.black;
			crepe.colorEnd = Color.white;
			crepe.duration = 2;
			scroll = Go("Scroll", 12, 5, typeof(MeshRenderer), typeof(TextureScroll)).GetComponent<TextureScroll>();
			scroll.rend = scroll.GetComponent<MeshRenderer>();
			scroll.scrollSpeed = new Vector2(0.5f, 0);
			heat = Go("Heat", 14, 5, typeof(MeshRenderer), typeof(HeatEffect)).GetComponent<HeatEffect>();
			heat.mat = heat.GetComponent<MeshRenderer>();
			heat.scrollSpeed = 0.25f;
			SplineColorChange c = Go("Spline", 16, 5, typeof(RageSpline), typeof(SplineColorChange)).GetComponent<SplineColorChange>();
			spline = c.spline = c.GetComponent<RageSpline>();
			c.colorTime_1 = 2;
			c.color1_Start = Color.red;
			c.color1_End = Color.blue;
			wheel = Go("Wheel", 18, 5, typeof(Rigidbody2D), typeof(AudioSource), typeof(ParticleSystem), typeof(RotatingObject)).GetComponent<RotatingObject>();
			wheel.particles = new[] { wheel.GetComponent<ParticleSystem>() };
			wheel.audioPlay = true;
			wheel.soundVolume = 0.01f;
			wheel.GetComponent<Rigidbody2D>().isKinematic = true;
			wheel.GetComponent<Rigidbody2D>().angularVelocity = -90; // spinning clockwise
		});
		// One second at 60 frames a second, so each expected angle is its speed per second.
		Engine.Step(60);
		// Rotate: 5 degrees a second about its own right axis and about the world's up axis
		float s5 = Mathf.Sin(5 * Mathf.Deg2Rad);
		Assert.Equal(-s5, rotate.forward.y, 3);
		Assert.Equal(-s5, rotate.right.z, 3);
		Assert.Equal(0f, rotate.right.y, 4);
		Assert.Equal(10f, rotate1.eulerAngles.z, 1);
		Assert.Equal(20f, cloud.eulerAngles.y, 1);
		// -30 degrees a second about z reads back as 360 - 30 = 330.
		Assert.Equal(330f, cage.eulerAngles.z, 1);
		Assert.Equal(30f, gear.eulerAngles.z, 1); // a gear turns the other way from the one it follows
		Assert.Equal(World.Player.transform.position, follow.position);
		Assert.InRange(magma.rotation, 44f, 46f);
		// RotatingObject: its particles and its sound follow the spin, whichever way it turns
		Assert.True(wheel.particlesActive);
		Assert.Equal(0.9f, wheel.GetComponent<AudioSource>().volume, 3);
		// scrolling by the clock: offset = time x speed (TextureScroll's vertical speed is varied by up to 0.3 at wake)
		Vector2 offset = scroll.rend.material.GetTextureOffset("_Texture");
		Assert.Equal(Time.time * 0.5f, offset.x, 4);
		Assert.InRange(offset.y / Time.time, -0.3f, 0.3f);
		Assert.Equal(Time.time * 0.25f, heat.mat.material.GetTextureOffset("_Refraction").y, 4);

		// CrepeColor and SplineColorChange ping-pong from their start colour to their end colour and back over their time
		StepTo(3);
		Assert.Equal(0.5f, crepe.rend.material.color.r, 2);
		Assert.Equal(0.5f, spline.fillColor1.b, 2);
		StepTo(4);
		Same(Color.black, crepe.rend.material.color);
		Same(Color.red, spline.fillColor1);
		StepTo(6);
		Same(Color.white, crepe.rend.material.color);
		Same(Color.blue, spline.fillColor1);
		NoErrors();
	}

	[Fact]
	public void Blinking_lights_switch_all_their_children_together_and_fans_spin_each_blade_at_its_own_speed()
	{
		Level();
		BlinkEffect blink = null;
		Ventole fans = null;
		Engine.Build(() =>
		{
			blink = Go("Lights", 0, 5, typeof(BlinkEffect)).GetComponent<BlinkEffect>();
			// Six lights and six blades are added as children below.
			blink.timing = 4;
			fans = Go("Fans", 5, 5, typeof(Ventole)).GetComponent<Ventole>();
			fans.maxSpeed = 30;
			for (int i = 0; i < 6; i++) { Child<Transform>(blink.gameObject, "Light" + i); Child<Transform>(fans.gameObject, "Blade" + i); }
		});
		int off = 0;
		// 1200 frames is 20 seconds; on every frame all six lights must be on or all off.
		for (int f = 0; f < 1200; f++)
		{
			Engine.Step();
			int lit = blink.objCollection.Count(o => o.activeSelf);
			Assert.True(lit == 0 || lit == 6);
			if (lit == 0) off++;
		}
		// The lights are off at least once and for no more than 1000 of the 1200 frames.
		Assert.InRange(off, 1, 1000);
		Assert.All(fans.objSpeed, v => Assert.Contains(v, new[] { 30f, 90f, -30f }));
		for (int i = 0; i < 6; i++)
			Assert.Equal(Mathf.Repeat(fans.objSpeed[i] * 20, 360), fans.objCollection[i].eulerAngles.z, 0);
		NoErrors();
	}

	[Fact]
	public void Smoke_grows_a_point_each_update_up_to_its_number_of_points_rising_from_its_source()
	{
		Level();
		LineRenderer[] lines = new LineRenderer[2];
		Engine.Build(() =>
		{
			SmokeEffect a = Go("Smoke", 0, 5, typeof(LineRenderer), typeof(SmokeEffect)).GetComponent<SmokeEffect>();
			SmokeTrails b = Go("Trail", 5, 5, typeof(LineRenderer), typeof(SmokeTrails)).GetComponent<SmokeTrails>();
			// Both effects cap their lines at six points.
			a.numberOfPoints = b.numberOfPoints = 6;
			lines[0] = a.GetComponent<LineRenderer>();
			lines[1] = b.GetComponent<LineRenderer>();
		});
		// After 46 frames each line has 5 points; after 120 more it has reached its cap of 6.
		Engine.Step(46);
		Assert.All(lines, l => Assert.Equal(5, l.positionCount));
		Engine.Step(120);
		Assert.All(lines, l => Assert.Equal(6, l.positionCount));
		// Later points rise above earlier ones, and all of them are above the source's y of 5.
		Assert.All(lines, l => Assert.True(l.GetPosition(5).y > l.GetPosition(1).y && l.GetPosition(1).y > 5));
		Assert.All(lines, l => Assert.Equal(l.transform.position, l.GetPosition(0)));
		NoErrors();
	}
}
