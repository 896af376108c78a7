/*
 * Builds enemies, missiles and triggers in code, steps a simulated engine and checks how the
 * enemies wake, move, shoot, take damage, die and return to their pools. The helpers at the top
 * assemble objects the way a level holds them. Set writes public fields by name, and Add attaches
 * a script and gives its open particle, audio, animation and renderer links parts of their own.
 * Enemy builds the body every test starts from, and Missile and BombPrefab turn pooled shots into
 * prefabs. Walkers, Others, Swimmers, Lurkers and Jelly lay enemies out along x, so placing the
 * player at an x wakes only the ones there. Each test gets the player from World.InLevel, builds
 * inside Engine.Build, then moves the player, presses commands, steps and asserts, and most end
 * with NoErrors.
 */
using System.Linq;
using System.Reflection;
using PicoGames.VLS2D;
using UnityEngine;
using Xunit;
using static Props;

/// <summary>
/// The tests share static game state such as GameClass energy and flags, PoolManager pools and
/// SaveClass keys, so each one starts from World.InLevel and sets the flags it needs.
/// </summary>
public class EnemyTests
{
	// ---- enemies as a level holds them ----
	/// <summary>Sets public fields by name, as the inspector does.</summary>
	static T Set<T>(T o, params object[] f) { for (int i = 0; i < f.Length; i += 2) o.GetType().GetField((string)f[i])?.SetValue(o, f[i + 1]); return o; }

	/// <summary>Adds a script with its fields set; the particle, audio, animation and renderer links left open get parts of their own.</summary>
	static T Add<T>(GameObject g, params object[] f) where T : Component { return (T)Add(g, typeof(T), f); }
	/// <summary>
	/// Does the work for Add&lt;T&gt;; the generic form only casts the returned component.
	/// </summary>
	static Component Add(GameObject g, System.Type type, params object[] f)
	{
		// The caller's fields are set before the loop below, which skips any non-null field, so a
		// link passed in is never replaced by a made-up part.
		Component c = Set(g.AddComponent(type), f);
		// DeclaredOnly limits the filling to fields declared on the script's own type; inherited
		// fields stay as Set left them.
		foreach (FieldInfo fi in type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
		{
			// An array field is judged by its element type, so a ParticleSystem[] link is filled
			// in the same way as a single ParticleSystem.
			System.Type t = fi.FieldType.IsArray ? fi.FieldType.GetElementType() : fi.FieldType;
			// Only null links of these five types get a part; for example, an unset AudioSource
			// field gets one, while a float or a Transform field is left alone.
			if (fi.GetValue(c) != null || !new[] { typeof(ParticleSystem), typeof(AudioSource), typeof(Animation), typeof(Animator), typeof(Renderer) }.Contains(t)) continue;
			// A one-element array serves both cases: an array field takes the whole array, a
			// single field takes its only element.
			System.Array one = System.Array.CreateInstance(t, 1);
			// Renderer is abstract, so a MeshRenderer is made in its place; the part is named
			// after the field it fills.
			one.SetValue(Part(g, t == typeof(Renderer) ? typeof(MeshRenderer) : t, fi.Name), 0);
			fi.SetValue(c, fi.FieldType.IsArray ? one : one.GetValue(0));
		}
		return c;
	}

	/// <summary>An enemy: tagged body and collider, EnemyScript with its links, arrays and pool names set (pool "": not pooled), woken by the player's trigger.</summary>
	static EnemyScript Enemy(string name, Vector3 at, float health = 2, string pool = "", string tag = "Enemy", params System.Type[] body)
	{
		// With no body types given, the enemy gets Rigidbody2D and CircleCollider2D; the layer is
		// set here because blast masks and layer tests below select objects by
		// LevelScene.EnemyLayer.
		GameObject go = new GameObject(name, body.Length > 0 ? body : new[] { typeof(Rigidbody2D), typeof(CircleCollider2D) }) { tag = tag, layer = LevelScene.EnemyLayer };
		go.transform.position = at;
		// pooled follows from the pool name: "" gives false. The empty mesh and material arrays
		// keep those links non-null, and triggerActivated makes the player's trigger wake the
		// enemy unless a caller turns it off, as the wake test does.
		EnemyScript e = Set(go.AddComponent<EnemyScript>(), "thisTransform", go.transform, "thisRigidbody", go.GetComponent<Rigidbody2D>(), "targetTag", "Player",
			"health", health, "pooled", pool != "", "pool", pool, "particlePool", "", "spawnOnDiePool", "", "triggerActivated", true, "alsoDeactivate", true,
			"enemyMesh", new Renderer[0], "baseMaterial", new Material[0]);
		// Bodies built from 3D types, such as RealBat and GasBomb, or the bare Punch collider,
		// have no Rigidbody2D, so this is skipped; otherwise gravity is zeroed, and callers such
		// as Walkers set it back to 1 for enemies that must fall.
		if (e.thisRigidbody) e.thisRigidbody.gravityScale = 0;
		return e;
	}

	/// <summary>An enemy missile: a small body flying at vel, hurting the player, going back to its pool after 2 s.</summary>
	static Transform Missile<T>(string name, string pool, bool trigger = false) where T : MonoBehaviour
	{
		// T is the missile script; trigger makes the collider a trigger, as the guardian shot and
		// the ceiling shooter's missile use.
		GameObject go = new GameObject(name, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(ParticleSystem));
		go.GetComponent<Rigidbody2D>().gravityScale = 0;
		go.GetComponent<CircleCollider2D>().radius = 0.2f;
		go.GetComponent<CircleCollider2D>().isTrigger = trigger;
		// Every missile flies at 8, dies after a killTime of 2, costs the player 0.05 and can be
		// reverted; the explosion and sound pools stay empty, and only the pool name differs
		// between callers.
		Add<T>(go, "pool", pool, "explosionPool", "", "soundPool", "", "vel", 8f, "killTime", 2f, "playerDamage", 0.05f,
			"targetTag", "Player", "reversable", true, "pauseOnRevert", 0.1f, "thisTransform", go.transform, "missilerigid", go.GetComponent<Rigidbody2D>());
		// The built object becomes a prefab, which is what the pools spawn copies of.
		return Engine.MakePrefab(go).transform;
	}

	static Transform BombPrefab()
	{
		// The PlayerBomb tag and the LineRenderer and VLSObstructor components are set here
		// because the PlayerBomb fields below take them.
		GameObject go = new GameObject("PlayerBomb", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(LineRenderer), typeof(VLSObstructor)) { tag = "PlayerBomb" };
		go.GetComponent<Rigidbody2D>().gravityScale = 0;
		go.GetComponent<CircleCollider2D>().radius = 0.3f;
		// layerBomb -1 selects every layer, so the blast of range 3 reaches anything near it.
		Add<PlayerBomb>(go, "VLSObstructor", go.GetComponent<VLSObstructor>(), "aimLine", go.GetComponent<LineRenderer>(), "bombTimer", 1f, "bombRange", 3f,
			"layerBomb", (LayerMask)(-1), "playerBombExplosion", Burst("BombExplosion"), "playerBombExplosionAudio", Asset("BombSound").transform,
			"effectColliderBig", Asset("EffectCollider").transform);
		return Engine.MakePrefab(go).transform;
	}

	/// <summary>
	/// A box collider of size w by h centred at (x, y); for example, Ground at (0, -2) with size
	/// 1000 by 1 has its top at y -1.5. The tag lets a block act as a marker, as "ChangeDirection"
	/// does for BlankaMenta.
	/// </summary>
	static GameObject Block(string name, float x, float y, float w, float h, string tag = "Untagged")
	{
		GameObject go = new GameObject(name, typeof(BoxCollider2D)) { tag = tag };
		go.transform.position = V(x, y);
		go.GetComponent<BoxCollider2D>().size = new Vector2(w, h);
		return go;
	}

	/// <summary>
	/// An empty transform, used as a spawn point or a navigation point.
	/// </summary>
	static Transform At(string name, float x, float y) { Transform t = new GameObject(name).transform; t.position = V(x, y); return t; }
	/// <summary>
	/// Velocity is zeroed along with the move, so the player carries no speed from before into the
	/// next steps.
	/// </summary>
	static void Place(PlayerController p, float x, float y) { p.transform.position = V(x, y); p.thisRigidbody.velocity = Vector2.zero; }
	/// <summary>
	/// The hit comes from one unit below the enemy, with type 2 unless given; the damage-position
	/// test relies on that side.
	/// </summary>
	static void Hit(EnemyScript e, float damage, int type = 2) { e.DoDamage(damage, e.thisTransform.position + Vector3.down, false, 0, false, 0, type); }
	/// <summary>
	/// Fails if any logged line mentions an exception or error.
	/// </summary>
	static void NoErrors() { Assert.DoesNotContain(Engine.Log, l => l.Contains("Exception") || l.Contains("Error")); }
	static Transform Tr(GameObject g, string name) { return Part<Transform>(g, name); }
	/// <summary>
	/// Matches by name prefix and activeSelf, so numbered pool copies such as Fly0 or Missile0
	/// count, while despawned ones do not.
	/// </summary>
	static bool Spawned(string name) { return Engine.All<Transform>().Any(t => t.name.StartsWith(name) && t.gameObject.activeSelf); }

	[Fact]
	public void J24_the_player_near_wakes_a_nest_bomb_and_turbo_kill_it_it_drops_and_goes_back_to_its_pool()
	{
		// The player is taken from here because later lines move it, set its facing and read its
		// state.
		PlayerController p = World.InLevel();
		// Both flags are set before the Circle and Square presses further down, which the test
		// expects to hurt and then kill the nest.
		GameClass.bomb = GameClass.turbo = true;
		Transform nestPrefab = null;
		Engine.Build(() =>
		{
			p.bombPrefab = BombPrefab();
			// Health 3 in EnemyPool. Energy and seed spawns are set to 100 percent, so the kill is
			// expected to give exactly two Energy bursts and one Seed.
			EnemyScript e = Set(Enemy("Nest", Vector3.zero, 3, "EnemyPool"), "turboDamage", 1f, "explosionDamageFling", true, "deadParticle", Burst("NestDead"),
				"spawnEnergyPercentage", 100f, "spawnEnergyNumber", 2, "spawnEnergyPrefab", Burst("Energy"), "spawnOnDiePercentage", 100f, "spawnOnDieNumber", 1,
				"spawnOnDiePool", "EnemyPool", "spawnOnDiePrefab", Asset("Seed").transform);
			// The nest also spawns flyers from EnemyPool, within spawnDistance 10 of the player.
			Add<EnemySpawner>(e.gameObject, "linktoEnemyScript", e, "spawnPool", "EnemyPool", "flyerPrefab", Asset("Fly").transform, "spawnTime", 10f,
				"spawnDistance", 10f, "canSpawnOverWater", true, "petali", new GameObject[0], "spawnArray", new Transform[0]);
			// The prefab is made inside Build and spawned after it, so the nest under test comes
			// out of the pool.
			nestPrefab = Engine.MakePrefab(e.gameObject).transform;
		});
		// Spawned at (0, 20); the next steps leave it asleep because the player is not yet near.
		EnemyScript nest = PoolManager.Pools["EnemyPool"].Spawn(nestPrefab, V(0, 20), Quaternion.identity).GetComponent<EnemyScript>();
		Engine.Step(5);
		Assert.False(nest.isactive);
		// Five units below the nest, the player wakes it and it spawns its first flyer, named Fly0
		// by the pool.
		Place(p, 0, 15);
		Engine.Step(5);
		Assert.True(nest.isactive);
		Assert.True(Spawned("Fly0"));
		// Back at the origin, 20 units off, the nest goes to sleep again.
		Place(p, 0, 0);
		Engine.Step(5);
		Assert.False(nest.isactive);

		// Two units below, the bomb from Circle costs the nest 2 of its 3 health and wakes it.
		Place(p, 0, 18);
		Commands.Press("Circle");
		Engine.Step(60);
		Assert.Equal(1, nest.healthCurrent);
		Assert.True(nest.isactive);
		// The player is four units below, facing up at the nest, for the Square press.
		Place(p, 0, 16);
		p.direction = Vector2.up;
		Commands.Press("Square");
		Engine.Step(10);
		Assert.True(nest.killed);
		// A pooled enemy ends up inactive rather than destroyed once killed.
		Assert.False(nest.gameObject.activeSelf);
		Assert.True(Spawned("NestDead") && Spawned("Seed"));
		Assert.Equal(2, Engine.All<ParticleSystem>().Count(x => x.name.StartsWith("Energy")));
		NoErrors();
	}

	[Fact]
	public void J24_a_blast_hurts_only_what_it_is_told_to_a_fast_hit_costs_its_damage_once_and_an_enemy_dies_once()
	{
		PlayerController p = World.InLevel();
		EnemyScript blaster = null, near = null, ram = null, rock = null;
		Engine.Build(() =>
		{
			// Blaster, Near (1.5 to its right, health 3) and the player (1.5 to its left) sit
			// within the blast radius of 3 used below.
			blaster = Enemy("Blaster", V(0, -40));
			near = Enemy("Near", V(1.5f, -40), 3);
			// The wall at x 10 spans y -60 to -40, so Ram at y -45 and Rock at y -55 both run into
			// it when sent right.
			Block("Wall", 10, -50, 1, 20);
			// Ram takes 1 whenever it hits something faster than speedMin 2; its health 3 lets the
			// test count how often that happened.
			ram = Set(Enemy("Ram", V(7, -45), 3), "speedDamage", true, "speedMin", 2f, "speedDamageAmount", 1f);
			// Rock has health 1 and killOnCollision, with kill and dead delays, and is kept rather
			// than destroyed, so its RockDead particle can be counted.
			rock = Set(Enemy("Rock", V(7, -55), 1), "speedDamage", true, "speedMin", 2f, "speedDamageAmount", 1f, "killOnCollision", true,
				"killDelay", 0.1f, "deadDelay", 0.2f, "dontDestroy", true, "deadParticle", Burst("RockDead"));
		});
		Place(p, -1.5f, -40);
		Engine.Step(2);
		// Both layers are in the mask, so the flags passed to Blast alone decide who is hurt.
		LayerMask mask = (1 << LevelScene.EnemyLayer) | (1 << LevelScene.PlayerLayer);
		float energy = GameClass.energyActual;
		// With the third flag false and the fourth true, Near goes from 3 to 2 and the player's
		// energy is unchanged.
		blaster.Blast(3, mask, false, true, 1, false, 0, false, 0, 2);
		Assert.Equal(2, near.healthCurrent);
		Assert.Equal(energy, GameClass.energyActual);
		// With the flags swapped and a damage of 0.1, the player loses 0.1 and Near stays at 2.
		blaster.Blast(3, mask, true, false, 0.1f, false, 0, false, 0, 2);
		Assert.Equal(2, near.healthCurrent);
		Assert.Equal(energy - 0.1f, GameClass.energyActual, 3);

		// At speed 10, well over speedMin 2, both hit the wall; Ram is expected to lose only 1
		// although it may touch the wall over several steps.
		ram.thisRigidbody.velocity = rock.thisRigidbody.velocity = new Vector2(10, 0);
		int dead = 0;
		// Keeps the highest number of active RockDead particles seen in any step, so a second
		// death of Rock would show up as 2.
		for (int i = 0; i < 60; i++) { Engine.Step(); dead = System.Math.Max(dead, Engine.All<ParticleSystem>().Count(x => x.name.StartsWith("RockDead") && x.gameObject.activeSelf)); }
		Assert.Equal(2, ram.healthCurrent);
		Assert.True(rock.killed);
		Assert.Equal(1, dead);
		NoErrors();
	}

	[Fact]
	public void J24_a_spawn_trigger_set_to_spawn_at_start_spawns_its_enemies_at_once()
	{
		World.InLevel();
		Engine.Build(() =>
		{
			// The guard prefab comes from EnemyPool, the pool the trigger spawns from.
			Transform guard = Engine.MakePrefab(Enemy("Guard", Vector3.zero, 1, "EnemyPool").gameObject).transform;
			GameObject g = Block("SpawnTrigger", 60, -40, 2, 2);
			g.GetComponent<BoxCollider2D>().isTrigger = true;
			// One slot in objCollection for the one spawn point; spawnAtStart spawns without the
			// player entering the trigger at (60, -40).
			Set(g.AddComponent<EnemySpawnTrigger>(), "objCollection", new Transform[1], "objSpawnPoint", new[] { At("A", 65, -40) }, "objTarget", new GameObject[0],
				"objSpawnPools", new[] { "EnemyPool" }, "objSpawnPrefab", new[] { guard }, "spawnAtStart", true, "spawnOnce", true);
		});
		Engine.Step(2);
		Assert.Equal(1, Engine.All<EnemyScript>().Count(e => e.name.StartsWith("Guard") && e.gameObject.activeSelf));
		NoErrors();
	}

	[Fact]
	public void J25_bats_fly_at_the_player_hurt_it_fly_back_to_their_spawn_and_are_killed()
	{
		PlayerController p = World.InLevel();
		Transform[] prefabs = new Transform[2];
		RealBatMove real = null;
		Engine.Build(() =>
		{
			for (int i = 0; i < 2; i++)
			{
				// Both bats are pooled, tagged "Bat" and cost the player 0.1; they differ only in
				// script and sidestep distance (3 and 10).
				EnemyScript e = Enemy(i == 0 ? "Bat" : "BatFast", Vector3.zero, 1, "EnemyPool", "Bat");
				e.thisRigidbody.drag = 2;
				e.playerDamage = 0.1f;
				Add(e.gameObject, i == 0 ? typeof(BatMove) : typeof(BatFastMove), "linktoEnemyScript", e, "col", e.GetComponent<CircleCollider2D>(),
					"batTransform", Tr(e.gameObject, "BatMesh"), "enemyEye", Tr(e.gameObject, "Eye"), "vel", 300f, "flyTime", 1f,
					"rotSpeed", 5f, "sidestepDistance", i == 0 ? 3f : 10f);
				prefabs[i] = Engine.MakePrefab(e.gameObject).transform;
			}
			// RealBat uses a 3D body with ConstantForce and MeshRenderer, so Enemy finds no
			// Rigidbody2D; it is woken on sight, not by the trigger.
			EnemyScript r = Enemy("RealBat", V(6, -3), 1, "", "Bat", typeof(Rigidbody), typeof(SphereCollider), typeof(ConstantForce), typeof(MeshRenderer), typeof(BatGasMove));
			Set(r.GetComponent<Rigidbody>(), "useGravity", false, "drag", 2f);
			r.visibleActivated = true;
			real = Add<RealBatMove>(r.gameObject, "linktoEnemyScript", r, "constantSpeed", 10f, "batSleeping", true);
		});
		Vector3 realStart = real.transform.position;
		// The two pooled bats start on either side of the player, at x -8 and 8.
		EnemyScript[] bats = { PoolManager.Pools["EnemyPool"].Spawn(prefabs[0], V(-8, 4), Quaternion.identity).GetComponent<EnemyScript>(),
			PoolManager.Pools["EnemyPool"].Spawn(prefabs[1], V(8, 4), Quaternion.identity).GetComponent<EnemyScript>() };
		float[] nearest = { 99, 99 };
		float energy = GameClass.energyActual;
		// Runs until both bats have come within 1 unit of the player and energy has dropped,
		// giving up after 1200 steps; the asserts below then fail if any part did not happen.
		for (int i = 0; i < 1200 && (nearest[0] > 1 || nearest[1] > 1 || GameClass.energyActual == energy); i++)
		{
			Engine.Step();
			// Keeps the closest distance each bat reached, since a bat may already have turned
			// away by the time the loop ends.
			for (int b = 0; b < 2; b++) nearest[b] = Mathf.Min(nearest[b], bats[b].CheckDistancePlayer());
		}
		Assert.All(nearest, d => Assert.True(d <= 1));
		Assert.True(GameClass.energyActual < energy);
		Assert.False(real.batSleeping);
		// RealBat, once awake, has moved more than 2 units closer to the player than its start was
		// from the origin.
		Assert.True(Vector2.Distance(real.transform.position, p.transform.position) < Vector2.Distance(realStart, Vector3.zero) - 2);

		// With the player 60 units away, each pooled bat heads back and ends within 6 of its spawn
		// point.
		Place(p, 60, 0);
		Engine.Step(300);
		foreach (EnemyScript b in bats)
		{
			Assert.True(b.targetSpawnPoint && Vector3.Distance(b.thisTransform.position, b.spawnPoint) < 6);
			Hit(b, 2);
		}
		Hit(real.linktoEnemyScript, 2);
		Engine.Step(3);
		Assert.All(bats, b => Assert.False(b.gameObject.activeSelf));
		// Unity's equality treats a destroyed object as null, so this checks that the non-pooled
		// RealBat was destroyed, while the pooled bats were only deactivated.
		Assert.True(real == null);
		NoErrors();
	}

	[Fact]
	public void J26_flyers_and_shooters_aim_and_fire_their_missiles_fly_home_hurt_are_reflected_and_go_back_to_their_pools()
	{
		PlayerController p = World.InLevel();
		// The shield flag is on for the Cross presses below, which the test expects to send
		// missiles back.
		GameClass.shield = true;
		Transform missile = null, home = null, crystal = null, sent = null, flake = null;
		EnemyScript target = null, sentinel = null, guardian = null;
		WallEnemyScript wall = null;
		DoorScript door = null;
		Engine.Build(() =>
		{
			foreach (System.Type t in new[] { typeof(FlyShooter), typeof(FlyShooterFire), typeof(FlySpawner) })
			{
				// FlyShooter at (-5, 3), FlyShooterFire at (5, 3), FlySpawner at (0, -5).
				EnemyScript e = Enemy(t.Name, t == typeof(FlyShooter) ? V(-5, 3) : t == typeof(FlySpawner) ? V(0, -5) : V(5, 3));
				e.thisRigidbody.drag = 2;
				Transform aim = Tr(e.gameObject, "Aim"), spawn = Tr(aim.gameObject, "ShootSpawn");
				// The shot spawn sits 1.5 ahead along the aim's local z, so shots leave in front
				// of the aim.
				spawn.localPosition = new Vector3(0, 0, 1.5f);
				bool fire = t == typeof(FlyShooterFire);
				Add(e.gameObject, t, "linktoEnemyScript", e, "enemyEye", Tr(e.gameObject, "Eye"), "batTransform", Tr(e.gameObject, "Mesh"),
					"flyTime", 1f, "sidestepDistance", 10f, "minDistance", 4f, "valZ", -3f, "constantSpeed", 5f, "distAggro", 15f, "rotSpeed", 5f, "vel", 100f,
					"aimTransform", aim, "shoot", Missile<EnemyMissileBehaviour>(t.Name + "Shot", fire ? "FlyShooterLava" : "RotaiaPoolManager"),
					"shootSpawn", fire ? new[] { spawn } : (object)spawn);
			}
			// Kept for the reflect check and reused by the 3D shooters later.
			missile = Missile<EnemyMissileBehaviour>("Missile", "EnemyMissile");
			// The target at (0, 9) lies on the path of a missile sent back up from (0, 2).
			target = Enemy("Target", V(0, 9), 1);
		});
		float energy = GameClass.energyActual;
		Engine.Step(300);
		Assert.True(GameClass.energyActual < energy);
		Assert.True(Spawned("FlyShooterShot") || Engine.All<EnemyMissileBehaviour>().Any(m => m.name.StartsWith("FlyShooterShot")));
		Assert.Contains(Engine.All<EnemyMissileBehaviour>(), m => m.name.StartsWith("FlyShooterFireShot"));
		// With the shooters gone, 130 steps are enough for every missile to return to its pool
		// after its killTime.
		foreach (EnemyScript e in Engine.All<EnemyScript>().Where(e => e.name.StartsWith("Fly"))) Object.Destroy(e.gameObject);
		Engine.Step(130);
		Assert.DoesNotContain(Engine.All<EnemyMissileBehaviour>(), m => m.gameObject.activeSelf);
		// Spawned 2 units above the player, heading down at it.
		EnemyMissileBehaviour back = PoolManager.Pools["EnemyMissile"].Spawn(missile, V(0, 2), Quaternion.LookRotation(Vector3.down)).GetComponent<EnemyMissileBehaviour>();
		Commands.Press("Cross");
		// Checked straight after the press, with no step, so reverting happens within the press
		// itself.
		Assert.True(back.reverted);
		Engine.Step(60);
		// The reverted missile travelled up and hurt the target.
		Assert.True(target.healthCurrent < 1);
		Assert.False(back.gameObject.activeSelf);

		// homing, crystal and sentinel missiles, the wall enemies, the guardian and its shot, the snowflake
		Place(p, 0, 0);
		Engine.Build(() =>
		{
			home = Missile<EnemyMissileBehaviourHome>("Home", "EnemyMissile");
			Set(home.GetComponent<EnemyMissileBehaviourHome>(), "rotSpeed", 5f, "maxVelocity", 4f, "killTime", 6f);
			crystal = Missile<CrystalMissileBehaviour>("CrystalShot", "CrystalPool");
			crystal.GetComponent<CrystalMissileBehaviour>().playerBlock = 1;
			sent = Missile<SentinelMissileBehaviour>("SentinelShot", "EnemyMissile");
			// flingTotal 2 bounds the flings counted below; layerNormal and layerReverted are the
			// layers the missile uses before and after being sent back.
			Set(sent.GetComponent<SentinelMissileBehaviour>(), "revertPool", "EssentialParticlePool", "revertParticle", Burst("Revert"), "missileSound", Asset("MissileSound").transform,
				"revertVel", new[] { 8f, 8f, 8f }, "flingTotal", 2, "layerNormal", 11, "layerReverted", 23);
			sentinel = Enemy("Sentinel", V(0, 8), 9);
			// RepelShot on the sentinel is the one difference from the plain enemy in the next
			// test, where the same shot does harm.
			sentinel.gameObject.AddComponent<RepelShot>();
			// The door opens upward by an end distance of 5, so a position above y 4 shows it
			// moved.
			door = Set(new GameObject("Door").AddComponent<DoorScript>(), "vel", 1f, "enddistance", 5f, "openUp", true, "energyColor", new Renderer[0]);
			foreach (bool shoots in new[] { false, true })
			{
				EnemyScript e = Enemy(shoots ? "WallShooter" : "Wall", V(shoots ? -4 : 4, 0), 1);
				// The wall enemies are kinematic and kept after death, so their shock objects can
				// be checked afterwards.
				e.thisRigidbody.isKinematic = e.dontDestroy = true;
				GameObject g = e.gameObject;
				Transform aim = Tr(g, "Aim"), spawn = Tr(aim.gameObject, "ShotSpawn");
				spawn.localPosition = new Vector3(0, 0, 1.5f);
				// Both wall enemies are linked to the door, which opens once they are dead.
				Add(g, shoots ? typeof(WallEnemyScriptShooter) : typeof(WallEnemyScript), "linktoEnemyScript", e, "eye", Tr(g, "Eye"),
					"eyeTransform", Tr(g, "EyeT"), "shockObj", Tr(g, "Shock").gameObject, "animOnDead", "Dead", "minDistance", 8f,
					"attackDistance", 4.5f, "shotAttackTime", 1f, "shot", Missile<EnemyMissileBehaviour>("WallShot", "RotaiaPoolManager"), "shotSpawn", new[] { spawn },
					"aimTransform", aim, "doorObj", door.gameObject);
			}
			// The plain wall enemy is looked up once and its shock object checked before and after
			// the kill.
			wall = Engine.All<WallEnemyScript>().Single();
			guardian = Enemy("Guardian", V(0, -4), 1);
			guardian.dontDestroy = guardian.thisRigidbody.isKinematic = true;
			GameObject gg = guardian.gameObject;
			Transform gshot = Missile<GuardianShot>("GuardianShot", "GuardianPool", true);
			// The shot's clip runs the "DeSpawnShot" event, and the guardian's attack clip runs
			// "DoAttack" below.
			gshot.GetComponent<GuardianShot>().anim = Anim(gshot.gameObject, false, EventClip("GuardianShotStop", 1, true), EventClip("GuardianShot", 0.3f, false, 0.3f, "DeSpawnShot"));
			// The StateSaver key "Guardian" is what the saved value checked after the guardian's
			// death is stored under.
			Add<Guardian>(gg, "linktoEnemyScript", guardian, "linkToStateSaver", Set(gg.AddComponent<StateSaver>(), "keyName", "Guardian"),
				"core", Tr(gg, "Core").gameObject, "coll", gg.GetComponent<Collider2D>(), "enemyEye", Tr(gg, "Eye"),
				"guardianShoot", gshot, "shootSpawn", new[] { Tr(gg, "Beak") }, "flyTime", 1f, "distAggro", 15f,
				"anim", Anim(gg, false, EventClip("GuardianAttack", 0.5f, false, 0.25f, "DoAttack")));
			// The snowflake is a 3D body on the enemy layer; endScale 2 lets its collider grow, as
			// checked below.
			flake = Asset("SnowFlake", typeof(Rigidbody), typeof(SphereCollider), typeof(ParticleSystem)).transform;
			flake.GetComponent<Rigidbody>().useGravity = false;
			flake.gameObject.layer = LevelScene.EnemyLayer;
			Set(flake.gameObject.AddComponent<SnowFlake>(), "endScale", 2f, "time", 1f);
		});
		energy = GameClass.energyActual;
		Engine.Step(30);
		Assert.True(wall.shockObj.activeSelf && Engine.All<WallEnemyScriptShooter>().Single().shockObj.activeSelf);
		// A crystal shot falls from 3 units above the player; playerBlock 1 sets the player's
		// block timer when it hits.
		PoolManager.Pools["CrystalPool"].Spawn(crystal, V(0, 3), Quaternion.LookRotation(Vector3.down));
		SnowFlake snow = PoolManager.Pools["IcePool"].Spawn(flake, V(0, 0), Quaternion.identity).GetComponent<SnowFlake>();
		Engine.Step(60);
		Assert.True(p.blockTimer > 0 && Spawned("GuardianShot"));
		Assert.True(snow.col.radius > 1);
		Engine.Step(30);
		// The sentinel shot is spawned above the player with the sentinel as its origin, then sent
		// back by Cross.
		SentinelMissileBehaviour repelled = PoolManager.Pools["EnemyMissile"].Spawn(sent, V(0, 2), Quaternion.LookRotation(Vector3.down)).GetComponent<SentinelMissileBehaviour>();
		repelled.AssignOrigin(sentinel.thisTransform);
		Commands.Press("Cross");
		Engine.Step(150);
		// The shot was flung the full flingTotal of 2 times, yet the sentinel kept all 9 health.
		Assert.Equal(2, repelled.flingNumber);
		Assert.Equal(9, sentinel.healthCurrent);
		Assert.Contains(Engine.All<EnemyMissileBehaviour>(), m => m.name.StartsWith("WallShot"));
		// One hit of 2 kills each health-1 wall enemy and the guardian.
		foreach (EnemyScript e in Engine.All<EnemyScript>().Where(e => e.name.StartsWith("Wall") || e == guardian)) Hit(e, 2);
		Engine.Step(60);
		Assert.True(GameClass.energyActual < energy);
		Assert.True(door.opening && door.transform.position.y > 4);
		Assert.False(wall.shockObj.activeSelf);
		// The guardian's death wrote 1 under its saved key.
		Assert.Equal(1, SaveClass.GetInt("1_0Guardian"));
		Assert.False(guardian.GetComponent<Guardian>().core.activeSelf);
		// The homing missile starts 6 right and 6 below the player, aimed right, and is gone after
		// 240 steps.
		Transform homing = PoolManager.Pools["EnemyMissile"].Spawn(home, p.transform.position + V(6, -6), Quaternion.LookRotation(Vector3.right));
		Engine.Step(240);
		Assert.False(homing.gameObject.activeSelf);
		// Spawned is used as the predicate: none of these four prefixes still has an active
		// object.
		Assert.DoesNotContain(new[] { "CrystalShot", "SentinelShot", "GuardianShot", "Snow" }, Spawned);

		// the old 3D ones, woken on sight: a spawner of flyers, a follower, an aiming shooter, a homing launcher; a ceiling shooter
		Place(p, 0, 0);
		Follower follower = null;
		AimingShooterEnemy aiming = null;
		Engine.Build(() =>
		{
			// An "Explosion" object with a ParticleEmitter is made up front for the 3D enemies
			// built below.
			new GameObject("Explosion", typeof(ParticleEmitter));
			System.Type[] body = { typeof(Rigidbody), typeof(SphereCollider), typeof(MeshRenderer) };
			GameObject flyer = Asset("Flyer", body), homeMissile = Asset("HomeMissile", body);
			Set(flyer.AddComponent<Flyer>(), "targetTag", "Player", "vel", 300f, "timeFlyOn", 20f, "life", 1f, "bloodObject", Burst("Blood"));
			Set(homeMissile.AddComponent<EnemyHomeMissileBehaviour>(), "targetTag", "Player", "rotSpeed", 5f, "maxVelocity", 4f, "trail", Tr(homeMissile, "Trail").gameObject);
			GameObject spawner = new GameObject("FlyerSpawner", typeof(MeshRenderer));
			spawner.transform.position = V(5, 3);
			// The spawner draws 2 flyers from the pool named "PoolManager", every 0.5.
			Add<Flyer_Spawner>(spawner, "pool", "PoolManager", "flyerPrefab", flyer.transform, "spawnNumber", 2, "spawnTime", 0.5f);
			spawner.AddComponent<ParticleSystem>();
			follower = Set(new GameObject("Follower", body).AddComponent<Follower>(), "targetTag", "Player", "rotSpeed", 5f, "maxVelocity", 3f, "life", 1f);
			follower.transform.position = V(-5, 4);
			aiming = Set(new GameObject("Aiming", body).AddComponent<AimingShooterEnemy>(), "rotSpeed", 5f, "enemymissileprefab", missile);
			aiming.transform.position = V(0, 6);
			Set(new GameObject("Homing", typeof(MeshRenderer)).AddComponent<HomingMissileEnemy>(), "startfire", 0.2f, "firerate", 30f, "enemymissileprefab", homeMissile.transform).transform.position = V(10, 0);
			EnemyScript e = Enemy("CeilingShooter", V(3, -4));
			Add<EnemyShooter>(e.gameObject, "linkToEnemyScript", e, "enemymissileprefab", missile, "layerToTest", (LayerMask)(-1));
			// Gravity is turned off for every 3D body, including the two prefab bodies, so nothing
			// falls during the steps.
			foreach (Rigidbody r in Engine.All<Rigidbody>().Concat(new[] { flyer.GetComponent<Rigidbody>(), homeMissile.GetComponent<Rigidbody>() })) r.useGravity = false;
		});
		Engine.Step(60);
		// Called by message; after it the shooter is expected to face the player within a dot
		// product of 0.9.
		aiming.SendMessage("Shot");
		Vector3 toPlayer = (p.transform.position - aiming.transform.position).normalized;
		Assert.True(Vector3.Dot(aiming.transform.forward, toPlayer) > 0.9f);
		// Exactly two flyers are active and have left the spawner's spot at (5, 3).
		Assert.Equal(2, Engine.All<Flyer>().Count(f => f.isactive && f.transform.position != V(5, 3)));
		Assert.All(Engine.All<Flyer>(), f => Assert.True(f.transform.position.x < 5)); // pushed towards the player, at its left
		// The follower is awake and at least 1 unit closer to the player than where it started.
		Assert.True(follower.isactive && Vector3.Distance(follower.transform.position, p.transform.position) < Vector3.Distance(V(-5, 4), p.transform.position) - 1);
		Assert.True(Engine.All<EnemyHomeMissileBehaviour>().Any() && Spawned("Missile0"));
		// Damage of 1 equals each life of 1, so every flyer and the follower die here.
		foreach (Flyer f in Engine.All<Flyer>()) f.DoDamage(1);
		follower.DoDamage(1);
		Assert.True(Spawned("Blood"));
		Engine.Step(900);
		Assert.True(follower == null);
		// After 900 steps neither flyers nor launched homing missiles remain active.
		Assert.DoesNotContain(new[] { "Flyer0", "HomeMissile" }, Spawned);
		NoErrors();
	}

	[Fact]
	public void J26_a_sentinel_shot_sent_back_at_an_enemy_without_a_repel_shield_hurts_it()
	{
		World.InLevel();
		GameClass.shield = true;
		Transform sent = null;
		EnemyScript plain = null;
		Engine.Build(() =>
		{
			sent = Missile<SentinelMissileBehaviour>("SentinelShot", "EnemyMissile");
			Set(sent.GetComponent<SentinelMissileBehaviour>(), "revertPool", "EssentialParticlePool", "revertParticle", Burst("Revert"), "missileSound", Asset("MissileSound").transform,
				"revertVel", new[] { 8f, 8f, 8f }, "flingTotal", 2, "layerNormal", 11, "layerReverted", 23);
			// A plain enemy with 9 health on the shot's way back up.
			plain = Enemy("Plain", V(0, 8), 9);
		});
		Engine.Step(3);
		SentinelMissileBehaviour shot = PoolManager.Pools["EnemyMissile"].Spawn(sent, V(0, 2), Quaternion.LookRotation(Vector3.down)).GetComponent<SentinelMissileBehaviour>();
		shot.AssignOrigin(plain.thisTransform);
		Commands.Press("Cross");
		Assert.True(shot.reverted);
		Engine.Step(90);
		Assert.True(plain.healthCurrent < 9);
		Assert.False(shot.gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void J27_a_jelly_the_player_leaves_while_it_pushes_off_the_ground_stays_still()
	{
		PlayerController p = World.InLevel();
		JellyMove jelly = null;
		Engine.Build(() =>
		{
			Block("Ground", 20, -2, 20, 1);
			jelly = Jelly(Enemy("Jelly", V(20, -0.9f)));
			// layerToTest 1 selects only layer 0, the layer of the ground block.
			jelly.underWaterGravity = 1;
			jelly.layerToTest = 1;
		});
		Place(p, 20, 3);
		// Steps until the jelly starts to push off (canCast goes false), at most 60 steps.
		for (int i = 0; i < 60 && jelly.canCast; i++) Engine.Step();
		Assert.False(jelly.canCast);
		// Forty units away the jelly goes to sleep in the middle of its push.
		Place(p, 60, 3);
		Engine.Step(5);
		Assert.False(jelly.linktoEnemyScript.isactive);
		Vector3 at = jelly.transform.position;
		bool shocked = false;
		// Over 300 steps it must neither shock nor charge, and must not move at all.
		for (int i = 0; i < 300; i++) { Engine.Step(); shocked |= jelly.shockObj.activeSelf || jelly.chargeShock.isPlaying; }
		Assert.False(shocked);
		Assert.Equal(at, jelly.transform.position);
		NoErrors();
	}

	[Fact]
	public void J26_a_ceiling_shooter_fires_after_its_start_delay_at_its_own_rate()
	{
		PlayerController p = World.InLevel();
		Engine.Build(() =>
		{
			EnemyScript e = Enemy("CeilingShooter", V(0, -44));
			// The missile is a trigger and the test layer holds only the player layer; startfire 1
			// is the delay before the first shot and firerate 0.5 the spacing after it.
			Add<EnemyShooter>(e.gameObject, "linkToEnemyScript", e, "enemymissileprefab", Missile<EnemyMissileBehaviour>("Missile", "EnemyPool", true),
				"layerToTest", (LayerMask)(1 << LevelScene.PlayerLayer), "startfire", 1f, "firerate", 0.5f);
		});
		Place(p, 0, -40);
		Engine.Step(30);
		// Thirty steps in, still inside the start delay, no missile exists.
		Assert.False(Spawned("Missile"));
		Engine.Step(62);
		// After 62 more steps, exactly two missiles are active.
		Assert.Equal(2, Engine.All<EnemyMissileBehaviour>().Count(m => m.gameObject.activeSelf));
		NoErrors();
	}

	[Fact]
	public void J26_homing_missiles_and_followers_below_their_top_speed_are_not_driven_up_to_it()
	{
		World.InLevel();
		Transform home = null, launched = null;
		Follower follower = null;
		Engine.Build(() =>
		{
			new GameObject("Explosion", typeof(ParticleEmitter));
			home = Missile<EnemyMissileBehaviourHome>("Home", "EnemyMissile");
			// The starting speed of 2 is far below maxVelocity 20; the asserts check that the
			// speed stays near 2 rather than being pushed up to the cap.
			Set(home.GetComponent<EnemyMissileBehaviourHome>(), "rotSpeed", 5f, "maxVelocity", 20f, "vel", 2f, "killTime", 6f);
			System.Type[] body = { typeof(Rigidbody), typeof(SphereCollider), typeof(MeshRenderer) };
			launched = Asset("HomeMissile", body).transform;
			// maxVelocity 100 on the launched missile, yet its speed is expected to stay between 1
			// and 20.
			Set(launched.gameObject.AddComponent<EnemyHomeMissileBehaviour>(), "targetTag", "Player", "rotSpeed", 5f, "maxVelocity", 100f, "trail", Tr(launched.gameObject, "Trail").gameObject);
			follower = Set(new GameObject("Follower", body).AddComponent<Follower>(), "targetTag", "Player", "rotSpeed", 5f, "maxVelocity", 20f, "life", 1f);
			follower.transform.position = V(-5, 4);
			// A drag of 20 keeps the follower well under its cap of 20; its speed must stay
			// between 1 and 15.
			follower.GetComponent<Rigidbody>().drag = 20; // slowed by its drag below its top speed
			foreach (Rigidbody r in new[] { launched.GetComponent<Rigidbody>(), follower.GetComponent<Rigidbody>() }) r.useGravity = false;
		});
		Rigidbody2D homing = PoolManager.Pools["EnemyMissile"].Spawn(home, V(6, -6), Quaternion.LookRotation(Vector3.right)).GetComponent<Rigidbody2D>();
		Rigidbody missile = PoolManager.Pools["EnemyHomeMissile"].Spawn(launched, V(10, 0), Quaternion.LookRotation(Vector3.left)).GetComponent<Rigidbody>();
		Engine.Step(2);
		Assert.InRange(homing.velocity.magnitude, 1, 5);
		Assert.InRange(missile.velocity.magnitude, 1, 20);
		Engine.Step(30);
		Assert.True(follower.isactive);
		Assert.InRange(follower.GetComponent<Rigidbody>().velocity.magnitude, 1, 15);
		NoErrors();
	}

	/// <summary>
	/// Matches the exact name and returns null when none is found, so pool copies and "(Clone)"
	/// objects never match, and Assert.Null(E(...)) checks for a destroyed enemy.
	/// </summary>
	static EnemyScript E(string name) { return Engine.All<EnemyScript>().FirstOrDefault(e => e.name == name); }

	[Fact]
	public void J27_walkers_jumpers_and_others_move_as_their_scripts_say_hurt_and_die()
	{
		PlayerController p = World.InLevel();
		Engine.Build(() =>
		{
			// Ground 1000 wide with its top at y -1.5, under every enemy laid out below.
			Block("Ground", 0, -2, 1000, 1);
			Walkers();
			Others();
			Swimmers();
			Lurkers();
		});
		// The two 2D jumpers start at x -3 and 3, y -1; the 3D Jumper is dropped from (0, 5).
		EnemyScript jm = E("JumperMove"), jn = E("JumperNew");
		Jumper jumper = Engine.All<Jumper>().Single();
		float[] top = { -9, -9 };
		bool fx = false;
		// Tracks the highest y each 2D jumper reached over 240 steps, and whether a jump particle
		// ever appeared.
		for (int i = 0; i < 240; i++) { Engine.Step(); top[0] = Mathf.Max(top[0], jm.thisTransform.position.y); top[1] = Mathf.Max(top[1], jn.thisTransform.position.y); fx |= Spawned("JumpFx"); }
		// A peak above -0.8 means each jumper left its start at -1.
		Assert.All(top, y => Assert.True(y > -0.8f));
		Assert.True(fx);
		Assert.NotEqual(Vector3.zero, jumper.GetComponent<Rigidbody>().velocity);
		jumper.DoDamage(2);
		Hit(jm, 2);
		Hit(jn, 2);
		Engine.Step(2);
		// All three are destroyed, as none of them is pooled.
		Assert.True(jm == null && jn == null && jumper == null);

		// BlankaMenta at x 40 walks right into the ChangeDirection trigger at 45 and turns to face
		// left.
		Place(p, 40, 5);
		EnemyScript blanka = E("BlankaMenta");
		BlankaMenta walker = blanka.GetComponent<BlankaMenta>();
		Engine.Step(330);
		Assert.True(walker.faceLeft && Spawned("LavaColliderSmall"));

		Place(p, 70, -1);
		// The tank at x 85 moves left past 82, turns at the TurnTank trigger at 77 (dir 1) and
		// fires.
		MiniTank tank = Engine.All<MiniTank>().Single();
		Engine.Step(200);
		Assert.True(tank.transform.position.x < 82);
		Engine.Step(150);
		Assert.Equal(1, tank.dir);
		Assert.Contains(Engine.All<EnemyMissileBehaviour>(), m => m.name.StartsWith("TankShot"));

		Place(p, 120, 0);
		// Energy is set to 1.5 before each group that hurts the player, so the expected losses can
		// be read directly.
		GameClass.energyActual = 1.5f;
		Engine.Step(3);
		// The Bouncer moves at exactly its speed of 5.
		Assert.Equal(5, E("Bouncer").thisRigidbody.velocity.magnitude, 2);
		float angle = E("Rotator").thisRigidbody.rotation;
		Engine.Step(120);
		Assert.NotEqual(angle, E("Rotator").thisRigidbody.rotation);
		Assert.True(Engine.All<ClawBot>().Single().closed);
		Place(p, 140, 0);
		GameClass.energyActual = 1.5f;
		// Steps until Roccosigfried's explosion takes energy below 1.4; it should leave exactly 1.
		for (int i = 0; i < 180 && GameClass.energyActual > 1.4f; i++) Engine.Step();
		Assert.Equal(1, GameClass.energyActual, 2);
		Engine.Build(() =>
		{
			for (int i = 0; i < 2; i++)
			{
				// The two gas bombs are built here, at x 126 and 127.5, after the other enemies.
				EnemyScript gas = Enemy("GasBomb", V(126 + i * 1.5f, 3), 1, "", "Enemy", typeof(Rigidbody), typeof(SphereCollider), typeof(ConstantForce));
				gas.GetComponent<Rigidbody>().useGravity = false;
				Add<GasBombScript>(gas.gameObject, "linkToEnemyScript", gas, "gasEmitter", Burst("Gas"));
			}
		});
		// The run-time copy is named "GasBomb(Clone)", so E below still finds a bomb from Build.
		Object.Instantiate(E("GasBomb").gameObject, V(126, 5), Quaternion.identity); // one made at run time: GasBomb(Clone)
		Engine.Step(2);
		// One bomb is hit, yet after 60 steps no GasBombScript is left, and the gas has spawned.
		Hit(E("GasBomb"), 2);
		Engine.Step(60);
		Assert.Empty(Engine.All<GasBombScript>());
		Assert.True(Spawned("Gas0"));

		Place(p, 160, 0);
		GameClass.energyActual = 1.5f;
		Engine.Step(240);
		// The jelly at (160, 2.5) costs the player 0.1, once, through its shock trigger.
		Assert.Equal(1.4f, GameClass.energyActual, 2);
		E("Jelly").SendMessage("OnWaterExit");
		// Near Sasha at x 200, which eats the Food placed 2.5 away inside its suck radius of 4.
		Place(p, 194, 0);
		Engine.Step(180);
		Assert.True(Engine.All<Sasha>().Single().dead);
		Assert.Null(E("Food"));
		Place(p, 240, 0);
		GameClass.energyActual = 1.5f;
		Engine.Step(120);
		Assert.True(Engine.All<MrBeezon>().Single().isAttacking);
		Engine.Step(40);
		// MrBeezon's punch leaves the player at 0.8.
		Assert.Equal(0.8f, GameClass.energyActual, 2);
		Place(p, 280, 3);
		Engine.Step(10);
		Filippodon fish = Engine.All<Filippodon>().Single();
		// At start the fish is on dry ground; the water-enter message lets it swim.
		Assert.True(fish.inSecca);
		fish.SendMessage("OnWaterEnter");
		Engine.Step(130);
		Assert.True(fish.canSwim && !fish.inSecca && fish.linktoEnemyScript.isUnderWater);
		// By this point the jelly is gone.
		Assert.Null(E("Jelly"));

		Place(p, 320, 3);
		EnemyScript screamer = E("Screamer");
		Engine.Step(30);
		// The screamer launched and rose above y 0, under the ceiling at y 8 on the layer it
		// tests.
		Assert.True(screamer.GetComponent<ScreamerEnemy>().launched && screamer.thisTransform.position.y > 0);
		Hit(screamer, 2);
		Place(p, 355, 0);
		EnemyScript beast = E("CrystalBeast");
		Hit(beast, 2);
		Engine.Step(90);
		// The first hit of 2 leaves the crystal beast at full health 2; it wakes and shoots
		// crystal shots.
		Assert.True(beast.healthCurrent == 2 && beast.GetComponent<CrystalBeast>().awake && Engine.All<CrystalMissileBehaviour>().Any());
		beast.SendMessage("TurboHit");
		// After the turbo hit, the same hit of 2 kills it, shown as destroyed below.
		Hit(beast, 2);
		Place(p, 400, 10);
		FormaCube cube = Engine.All<FormaCube>().Single();
		Engine.Step(150);
		// Patrolling between its two nav points, the cube has moved on from point 0.
		Assert.NotEqual(0, cube.navPointNumber);
		cube.Hit();
		Place(p, 400, 5);
		Engine.Step(60);
		// After Hit, the cube is alerted and closes within 5 of the player.
		Assert.True(cube.alerted && cube.linktoEnemyScript.CheckDistancePlayer() < 5);
		CubeTrail trail = Engine.All<CubeTrail>().Single();
		// The trail sits exactly at the cube's position.
		Assert.Equal(cube.transform.position, trail.transform.position);
		cube.TrailDisable();
		Engine.Step(40);
		Assert.False(trail.gameObject.activeSelf);
		Engine.Step(2);
		Assert.True(screamer == null && beast == null);
		// BlankaMenta stayed left of x 43 after turning at 45.
		Assert.True(blanka.thisTransform.position.x < 43);
		walker.ExplosionHit(1);
		Assert.True(walker.isDead);
		NoErrors();
	}

	[Fact]
	public void J27_sent_to_sleep_and_woken_again_they_carry_on_and_a_cube_is_alerted_only_by_what_it_sees()
	{
		PlayerController p = World.InLevel();
		Engine.Build(() =>
		{
			Block("Ground", 0, -2, 1000, 1);
			Swimmers();
			Lurkers();
		});
		// Sasha, left before its first suck, stays closed while asleep and eats once woken again
		Sasha sasha = Engine.All<Sasha>().Single();
		// Sasha at x 200 wakes with the player six units away, then the player leaves to 188
		// before its first suck.
		Place(p, 194, 0);
		Engine.Step(5);
		Place(p, 188, 0);
		Engine.Step(60);
		// Asleep, its suck effector is off and the Food is still there.
		Assert.True(!sasha.canEat && !sasha.suckEffector.enabled && E("Food"));
		Place(p, 194, 0);
		Engine.Step(180);
		Assert.True(sasha.dead);

		// the crystal beast, turned upside down, left and woken again, still turns back up
		CrystalBeast beast = Engine.All<CrystalBeast>().Single();
		Place(p, 355, 0);
		Engine.Step(5);
		beast.SendMessage("TurboHit");
		// The beast is turned by the turbo hit, then left asleep at 345 and woken again at 355.
		Place(p, 345, 0);
		Engine.Step(5);
		Place(p, 355, 0);
		Engine.Step(150);
		// timeToTurnBackUp of 2 still brings it upright after waking.
		Assert.False(beast.upsideDown);

		// the cube: the player in reach of its wide look but off its line of sight is not seen; on it, he is
		FormaCube cube = Engine.All<FormaCube>().Single();
		// Twenty units above, the player is too far for the cube, which goes on patrolling for 60
		// steps.
		Place(p, 400, 20);
		Engine.Step(60);
		for (int i = 0; i < 10; i++)
		{
			// f is the cube's forward in the xy plane; (-f.y, f.x) is f turned 90 degrees, so the
			// player sits 3 units to the cube's side; it is moved again each step as the cube
			// moves and turns.
			Vector2 f = ((Vector2)cube.formaTransform.forward).normalized, c = cube.transform.position;
			Place(p, c.x - f.y * 3, c.y + f.x * 3);
			Engine.Step();
		}
		Assert.False(cube.alerted);
		// Three units straight ahead along the same forward; one step is enough to be seen.
		Vector2 ahead = (Vector2)cube.transform.position + ((Vector2)cube.formaTransform.forward).normalized * 3;
		Place(p, ahead.x, ahead.y);
		Engine.Step();
		Assert.True(cube.alerted);
		NoErrors();
	}

	static void Walkers()
	{
		foreach (bool isNew in new[] { false, true })
		{
			EnemyScript e = Enemy(isNew ? "JumperNew" : "JumperMove", V(isNew ? 3 : -3, -1));
			// Enemy zeroed gravity; jumpers need it back to fall and land.
			e.thisRigidbody.gravityScale = 1;
			GameObject g = e.gameObject;
			Add(g, isNew ? typeof(JumperNew) : typeof(JumperMove), "linktoEnemyScript", e, "layerToTest", (LayerMask)(-1), "jumpForce", 10f, "jumpStart", 0.5f,
				"jumpTime", 1f, "jumpParticle", Burst("JumpFx"), "hitParticle", Burst("JumperHit"), "jumperMesh", Tr(g, "Mesh"),
				"jumperAnim", g.AddComponent<Animation>(), "evilVersion", true, "idleVel", 0.5f);
		}
		// A 3D Jumper with its own body, dropped onto the ground from (0, 5).
		Set(new GameObject("Jumper", typeof(Rigidbody), typeof(SphereCollider), typeof(MeshRenderer)).AddComponent<Jumper>(), "targetTag", "Player",
			"jumpForce", 5f, "jumpStart", 0.1f, "jumpTime", 1f, "bloodObject", Burst("Blood")).transform.position = V(0, 5);

		EnemyScript b = Enemy("BlankaMenta", V(40, -1), 3);
		BlankaMenta bm = Add<BlankaMenta>(b.gameObject, "anim", Animated(b.gameObject, new[] { EventClip("Idle", 1, true, 1f, "NewAction"),
			EventClip("Walk", 1.5f, true, 0f, "StartWalking", 0.4f, "StepOne", 1f, "StepTwo", 1.5f, "WalkAgain"), EventClip("IdleSpecial", 1, false),
			EventClip("KingKong", 1.5f, false) }, "Idle>Walk:WalkTrigger", "Idle>IdleSpecial:IdleSpecial", "Idle>KingKong:KingKong", "Walk>Idle:Idle",
			"IdleSpecial>Idle", "KingKong>Idle"), "thisRigidbody", b.thisRigidbody, "thisTransform", b.transform, "startVelocity", 3f, "duration", 3f,
			"walkCurve", new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1)), "canFall", true);
		// Receiver and walker link to each other; the receiver spawns the small lava collider seen
		// later.
		bm.linkToBlankaReceiver = Add<BlankaMentaReceiver>(b.gameObject, "linkToBlankaMenta", bm, "lavaColliderSmall", Asset("LavaColliderSmall").transform);
		// A trigger tagged "ChangeDirection" at x 45 in front of BlankaMenta's walk.
		Block("Turn", 45, -1, 1, 2, "ChangeDirection").GetComponent<BoxCollider2D>().isTrigger = true;

		EnemyScript t = Enemy("MiniTank", V(85, -1));
		// Kinematic and awake from the start, not woken by the trigger; it moves along the spline
		// rather than by physics.
		t.thisRigidbody.isKinematic = t.startActive = true;
		t.triggerActivated = false;
		t.gameObject.AddComponent<AudioSource>();
		RageSpline spline = new GameObject("TankGround").AddComponent<RageSpline>();
		spline.transform.position = V(80, 0);
		spline.points.AddRange(new[] { V(-10, -2), V(10, -2), V(10, -3), V(-10, -3) });
		Transform turret = Tr(t.gameObject, "Turret"), shoter = Tr(turret.gameObject, "Shoter");
		// The shooter point lies 1.2 ahead along the turret's local z, so shots leave in front of
		// the turret.
		shoter.localPosition = new Vector3(0, 0, 1.2f);
		Add<MiniTank>(t.gameObject, "linkToEnemyScript", t, "pool", "EnemyMissile", "spline", spline, "speed", 3f, "splineDistance", 1f, "layerToTest", (LayerMask)(1 << LevelScene.PlayerLayer),
			"projectile", Missile<EnemyMissileBehaviour>("TankShot", "EnemyMissile"), "damping", 5f, "waitForShoot", 1f, "turret", turret, "shoterTrans", shoter);
		// The ChangeDirection script on this trigger at x 77 turns the tank back.
		GameObject turn = Block("TurnTank", 77, -1, 1, 2);
		turn.GetComponent<BoxCollider2D>().isTrigger = true;
		turn.AddComponent<ChangeDirection>();
	}

	static void Others()
	{
		// Rotator at 115, Bouncer at (120, 4), ClawBot at 130, Roccosigfried at 143, beside the
		// gas bombs added later at 126.
		EnemyScript claw = Enemy("ClawBot", V(130, 0)), rot = Enemy("Rotator", V(115, -1)), bounce = Enemy("Bouncer", V(120, 4)),
			rocco = Enemy("Roccosigfried", V(143, -1));
		Anim(rocco.gameObject, true, EventClip("RoccoPulse", 3, true, 0f, "Loop", 2.5f, "Explosion"));
		claw.thisRigidbody.drag = 2;
		// Only the Rotator falls; the others float with gravity 0.
		rot.thisRigidbody.gravityScale = 1;
		Add<ClawBot>(claw.gameObject, "linktoEnemyScript", claw, "rotSpeed", 5f);
		Add<Rotator>(rot.gameObject, "linktoEnemyScript", rot, "startSpeed", 90f, "checkTime", 1f, "distanceWalk", 10f);
		Add<BouncerEnemy>(bounce.gameObject, "linktoEnemyScript", bounce, "speed", 5f);
		// layerExplosion covers every layer except the enemy layer, so Rocco's blast reaches the
		// player but not other enemies.
		Add<RoccosigfriedReceiver>(rocco.gameObject, "linktoRocco", Add<Roccosigfried>(rocco.gameObject, "linkToEnemyScript", rocco, "thisRigidbody", rocco.thisRigidbody,
			"maxVelocity", 5f), "thisTransform", rocco.transform, "explosionRange", 4f, "layerExplosion", (LayerMask)~(1 << LevelScene.EnemyLayer), "rippleTime", 0.5f);
	}

	static void Swimmers()
	{
		// Jelly at 160, Sasha at 200, MrBeezon at 243, Filippodon at 280; Punch has only a
		// collider, so its EnemyScript has no Rigidbody2D.
		EnemyScript j = Enemy("Jelly", V(160, 2.5f)), sa = Enemy("Sasha", V(200, 0)), bz = Enemy("MrBeezon", V(243, 0)),
			fi = Enemy("Filippodon", V(280, -1)), punch = Enemy("Punch", V(243, 0), 1, "", "Enemy", typeof(CircleCollider2D));
		Jelly(j);

		sa.thisRigidbody.isKinematic = true;
		// The suck trigger has radius 4; a PointEffector2D with negative force pulls bodies in,
		// here towards the Food 2.5 away.
		CircleCollider2D suck = Set(Part<CircleCollider2D>(sa.gameObject, "Suck"), "isTrigger", true, "radius", 4f);
		Add<Sasha>(sa.gameObject, "linktoEnemyScript", sa, "suckEffector", Set(suck.gameObject.AddComponent<PointEffector2D>(), "forceMagnitude", -20f),
			"suckTime", 3f, "suckWait", 0.2f, "enemyToEat", 1);
		Enemy("Food", V(202.5f, 0));

		bz.thisRigidbody.drag = 2;
		// Punch moves with MrBeezon as its child and is passed as its punch enemy.
		punch.transform.SetParent(bz.transform);
		Add<MrBeezonReceiver>(bz.gameObject, "linkToMrBeezon", Add<MrBeezon>(bz.gameObject, "anim", Animated(bz.gameObject, new[] { EventClip("Idle", 1, true),
			EventClip("Attack", 0.8f, false, 0.3f, "Punch") }, "Any>Attack:Attack", "Attack>Idle"), "linktoEnemyScript", bz, "linktoEnemyScriptPunch", punch,
			"batTransform", Tr(bz.gameObject, "Mesh"), "punchVel", 600f, "avoidVel", 100f, "attackDistance", 2f, "aggroDist", 10f, "flyTime", 1f,
			"sidestepDistance", 2f, "movSpeed", 5f, "rotSpeed", 5f));

		fi.thisRigidbody.gravityScale = 1;
		fi.waterInteraction = true;
		// Starts out of water on gravity 1, with the same mass under water and at start.
		fi.underWaterMass = fi.startMass = 1;
		Add<FilippodonReceiver>(fi.gameObject, "linkToFilippodon", Add<Filippodon>(fi.gameObject, "linktoEnemyScript", fi, "layerToTest", (LayerMask)(-1),
			"moveVel", 5f, "vel", 100f, "flyTime", 1f, "sidestepDistance", 3f, "rotSpeed", 5f, "rotLook", -3f, "overWaterGravity", 1f));
	}

	/// <summary>A jelly: its shock trigger and three lightning bolts with their ends.</summary>
	static JellyMove Jelly(EnemyScript j)
	{
		// Each of the three bolts gets a Lightning on its own LineRenderer part and a separate end
		// transform it points at.
		GameObject g = j.gameObject;
		Transform[] bolts = new Transform[3], ends = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			LineRenderer line = Part<LineRenderer>(g, "Bolt" + i);
			// ends[i] is assigned inside the argument list, so the bolt's target and the array
			// hold the same transform.
			bolts[i] = Set(line.gameObject.AddComponent<Lightning>(), "lineRenderer", line, "length", 4, "target", ends[i] = Part<Transform>(g, "BoltEnd" + i)).transform;
		}
		// The shock is a trigger of radius 4, matching shockDistance 4 below.
		CircleCollider2D shock = Set(Part<CircleCollider2D>(g, "Shock"), "isTrigger", true, "radius", 4f);
		// TriggerDamage costs the player 0.1 on touch, which the big test reads as the jelly's
		// cost.
		Set(shock.gameObject.AddComponent<TriggerDamage>(), "playerDamage", 0.1f, "linktoLightning", bolts[0].GetComponent<Lightning>());
		// Returned so the jelly test can read canCast, shockObj and chargeShock.
		return Add<JellyMove>(g, "linktoEnemyScript", j, "shockObj", shock.gameObject, "lightningOne", bolts[0], "lightningTwo", bolts[1], "lightningThree", bolts[2],
			"lightningTargetOne", ends[0], "lightningTargetTwo", ends[1], "lightningTargetThree", ends[2], "moveDistance", 10f, "shockDistance", 4f, "vel", 3f,
			"flyTime", 1f, "timeCast", 1f, "shockCharge", 0.2f, "shockDuration", 0.5f);
	}

	static void Lurkers()
	{
		// Screamer at 320, CrystalBeast at 360, FormaCube at 400.
		EnemyScript sc = Enemy("Screamer", V(320, -1)), cb = Enemy("CrystalBeast", V(360, -1)), fc = Enemy("FormaCube", V(400, 0));
		GameObject g = sc.gameObject;
		g.AddComponent<AudioSource>();
		// The screamer's own collider is off; it is found through the beam trigger, whose
		// activator is linked to it.
		g.GetComponent<CircleCollider2D>().enabled = false;
		// Layer 9 is the one the screamer's layerToTest selects, so the ceiling 8 units up is what
		// its ray finds.
		Block("Ceiling", 320, 8, 10, 1).layer = 9;
		BoxCollider2D beam = Set(Part<BoxCollider2D>(g, "Beam"), "isTrigger", true);
		Transform origin = Tr(g, "RayOrigin");
		origin.localPosition = V(0, 0.6f);
		Add<ScreamerActivator>(beam.gameObject, "linkToScreamer", Add<ScreamerEnemy>(g, "linktoEnemyScript", sc, "layerToTest", (LayerMask)(1 << 9), "rayOrigin", origin,
			"collSize", 1f, "colliderOne", beam.transform, "colliderOneColl", beam, "coll", g.GetComponent<CircleCollider2D>()));

		g = cb.gameObject;
		// Kinematic, and explosionDamageOff keeps blasts from hurting it.
		cb.explosionDamageOff = cb.thisRigidbody.isKinematic = true;
		Transform point = Tr(g, "ShootPoint");
		// The shoot point faces left and a little up, at local (-1.5, 0.3).
		point.rotation = Quaternion.LookRotation(V(-1, 0.2f));
		point.localPosition = V(-1.5f, 0.3f);
		Add<CrystalBeast>(g, "linktoEnemyScript", cb, "attackCollider", Tr(g, "Attack").gameObject, "shotObj", Missile<CrystalMissileBehaviour>("CrystalShot", "CrystalPool"),
			"shootPoint", new[] { point }, "thisCollider", g.GetComponent<Collider2D>(), "spline", Block("CrystalGround", 360, -2, 20, 1).AddComponent<RageSpline>(),
			"waitToBlast", 0.2f, "attackTime", 1f, "timeToTurnBackUp", 2f);

		g = fc.gameObject;
		fc.thisRigidbody.drag = 1;
		GameObject trail = Asset("CubeTrail");
		Add<CubeTrail>(trail, "thisTransform", trail.transform, "poolName", "CubePool", "timeToCancel", 0.5f);
		// pingPong sends the cube back and forth between nav points at x 395 and 405; both player
		// masks hold only the player layer.
		Add<FormaCube>(g, "linktoEnemyScript", fc, "navPoints", new[] { At("Nav0", 395, 0), At("Nav1", 405, 0) }, "cubeTrails", trail.transform, "pingPong", true,
			"attackCollider", Tr(g, "Attack").gameObject, "evilEyeMat", new Material((Shader)null), "followEyeMat", new Material((Shader)null),
			"formaTransform", Tr(g, "Forma"), "thisCollider", g.GetComponent<Collider2D>(), "otherFormas", new FormaCube[0], "navPointDistance", 1.5f,
			"layerToTestPlayerOnly", (LayerMask)(1 << LevelScene.PlayerLayer), "layerToTestPlayer", (LayerMask)(1 << LevelScene.PlayerLayer), "normalSpeed", 5f, "maxNormalSpeed", 3f, "followSpeed", 10f,
			"maxFollowSpeed", 5f, "rotSpeed", 5f, "playerDistanceFlee", 30f, "playerDistanceAttack", 3f, "playerDistanceAttackWait", 1f);
	}

	// ---- the rules EnemyScript rests on ----
	[Fact]
	public void EnemyScript_damage_honours_no_damage_hit_position_type_reductions_stun_fling_damage_over_time_and_immortality()
	{
		// Health 10, placed at y 20 away from the player.
		World.InLevel();
		EnemyScript e = null;
		Engine.Build(() => e = Set(Enemy("Target", V(0, 20), 10), "hitNoDamageParticle", Burst("NoDamage"), "physicsDamageReduction", 1f,
			"fireDamageReduction", 5f, "energyDamageStun", true, "damageUp", true));
		Engine.Step(2);
		e.noDamage = true;
		Hit(e, 5);
		// noDamage blocks the full hit and shows the no-damage particle instead.
		Assert.True(e.healthCurrent == 10 && Spawned("NoDamage"));
		e.noDamage = false;
		e.damagePos = true;
		Hit(e, 5);
		// With damageUp and damagePos on, the hit of 5 from below is ignored and the hit of 3 from
		// above lands: 10 - 3 = 7.
		e.DoDamage(3, e.thisTransform.position + Vector3.up, false, 0, false, 0, 2);
		Assert.Equal(7, e.healthCurrent);
		e.damagePos = false;
		// Types 0 and 5 meet reductions of 1 and 5; the two hits of 3 cost only 2 in total, 7 to
		// 5.
		Hit(e, 3, 0);
		Hit(e, 3, 5);
		Assert.Equal(5, e.healthCurrent);
		// Type 1 with stun set does not stun, while the fling of 100 sends the enemy upward.
		e.DoDamage(0, Vector3.zero, true, 0.2f, true, 100, 1);
		Engine.Step();
		Assert.True(!e.stunned && e.thisRigidbody.velocity.y > 0);
		// The same stun with type 2 does stun, for 0.2; after 15 steps it has worn off.
		e.DoDamage(0, Vector3.zero, true, 0.2f, false, 0, 2);
		Assert.True(e.stunned);
		Engine.Step(15);
		Assert.False(e.stunned);
		// Damage over time of 1 every 0.5; by the cancel, three ticks have taken health from 5 to
		// 2, and none come after it.
		e.StartDOT(1, Vector3.zero, false, 0, false, 0, 2, 0.5f);
		Engine.Step(62);
		e.CancelDOT();
		Engine.Step(60);
		Assert.Equal(2, e.healthCurrent);
		// Immortal with 2 health, a hit of 5 still does not kill.
		e.immortal = true;
		Hit(e, 5);
		Engine.Step(2);
		Assert.False(e.killed);
		NoErrors();
	}

	[Fact]
	public void EnemyScript_wakes_at_level_start_on_sight_or_from_its_pool_sleeps_again_and_hurts_the_player_it_touches()
	{
		PlayerController p = World.InLevel();
		Transform pooled = null;
		Engine.Build(() =>
		{
			foreach (string n in new[] { "AtStart", "OnSight", "Pooled", "Biter" })
			{
				// AtStart at x -12 wakes at level start, OnSight at 12 on sight, Pooled when
				// spawned, Biter at 0.9 touches the player and dies of it.
				EnemyScript e = Set(Enemy(n, V(n == "OnSight" ? 12 : n == "Biter" ? 0.9f : -12, 0), 1, n == "Pooled" ? "EnemyPool" : ""),
					"triggerActivated", false, "startActive", n != "OnSight", "visibleActivated", n == "OnSight", "playerDamage", 0.3f, "killOnCollisionPlayer", true);
				// Being woken on sight needs a renderer to be seen.
				if (n == "OnSight") e.gameObject.AddComponent<MeshRenderer>();
				Add<BouncerEnemy>(e.gameObject, "linktoEnemyScript", e, "speed", 3f);
				if (n == "Pooled") pooled = Engine.MakePrefab(e.gameObject).transform;
			}
		});
		EnemyScript atStart = E("AtStart"), onSight = E("OnSight");
		// Awake means isactive plus a playing eye particle; that particle is the part Add made for
		// BouncerEnemy's open link.
		System.Func<EnemyScript, bool> awake = e => e.isactive && e.GetComponent<BouncerEnemy>().eyeParticle.isPlaying;
		Assert.True(awake(atStart));
		float energy = GameClass.energyActual;
		Engine.Step(3);
		Assert.True(awake(onSight) && onSight.thisRigidbody.velocity.magnitude > 2.9f);
		// Biter cost exactly its playerDamage of 0.3 and was destroyed by killOnCollisionPlayer.
		Assert.Equal(energy - 0.3f, GameClass.energyActual, 2);
		Assert.Null(E("Biter"));
		// Moved out of sight, OnSight should fall asleep.
		onSight.thisTransform.position = V(100, 0);
		EnemyScript fromPool = PoolManager.Pools["EnemyPool"].Spawn(pooled, V(0, -8), Quaternion.identity).GetComponent<EnemyScript>();
		// A pooled enemy is awake as soon as it is spawned, with no step.
		Assert.True(awake(fromPool));
		Engine.Step(2);
		PoolManager.Pools["EnemyPool"].Despawn(fromPool.transform);
		Assert.False(awake(onSight) || awake(fromPool));
		// Asleep, its velocity is zeroed.
		Assert.Equal(Vector2.zero, onSight.thisRigidbody.velocity);
		NoErrors();
	}

	[Fact]
	public void Spawn_trigger_spawns_its_enemies_once_and_opens_its_door_when_all_are_gone_an_animation_event_spawns_from_a_nest()
	{
		PlayerController p = World.InLevel();
		EnemySpawnTrigger trigger = null;
		DoorScript door = null;
		Engine.Build(() =>
		{
			Transform guard = Engine.MakePrefab(Enemy("Guard", Vector3.zero, 1, "EnemyPool").gameObject).transform;
			door = Set(new GameObject("Door").AddComponent<DoorScript>(), "vel", 1f, "enddistance", 5f, "openUp", true, "energyColor", new Renderer[0]);
			GameObject g = Block("SpawnTrigger", 20, 0, 2, 2);
			g.GetComponent<BoxCollider2D>().isTrigger = true;
			// Two slots and two spawn points, (25, 5) and (25, -5), with the door as target;
			// checkForEmpty opens the door once every spawned guard is gone.
			trigger = Set(g.AddComponent<EnemySpawnTrigger>(), "objCollection", new Transform[2], "objSpawnPoint", new[] { At("A", 25, 5), At("B", 25, -5) }, "objTarget", new[] { door.gameObject },
				"objSpawnPools", new[] { "EnemyPool", "EnemyPool" }, "objSpawnPrefab", new[] { guard, guard }, "spawnOnce", true, "checkForEmpty", true, "deactivateAtStart", false);
			EnemyScript nest = Enemy("Nest", V(-20, 0));
			// noDistance lets the nest spawn wherever the player is; the spawns are driven by the
			// animation event below.
			Add<EnemySpawner>(nest.gameObject, "linktoEnemyScript", nest, "spawnPool", "EnemyPool", "flyerPrefab", Asset("Hatchling").transform, "noDistance", true,
				"canSpawnOverWater", true, "petali", new GameObject[0], "spawnArray", new Transform[0]);
			GameObject mesh = Tr(nest.gameObject, "NestMesh").gameObject;
			Add<AnimationSpawner>(mesh, "spawner", nest.gameObject);
			// A looping NestPulse clip calls "Spawn" through AnimationSpawner, which hatches from
			// the nest it names.
			Anim(mesh, true, EventClip("NestPulse", 2, true, 1f, "Spawn"));
		});
		Place(p, 20, 0);
		Engine.Step(5);
		Place(p, 0, 0);
		Engine.Step(5);
		// Entering, leaving and entering again still leaves exactly two guards, because of
		// spawnOnce.
		Place(p, 20, 0);
		Engine.Step(5);
		Assert.Equal(2, Engine.All<EnemyScript>().Count(e => e.name.StartsWith("Guard") && e.gameObject.activeSelf));
		Assert.All(trigger.objCollection, t => Assert.True(t.gameObject.activeSelf));
		Hit(trigger.objCollection[0].GetComponent<EnemyScript>(), 2);
		Engine.Step(70);
		// One guard left alive keeps the door shut.
		Assert.False(door.opening);
		Hit(trigger.objCollection[1].GetComponent<EnemyScript>(), 2);
		Engine.Step(70);
		Assert.True(door.opening);
		Assert.True(Spawned("Hatchling"));
		NoErrors();
	}
}
