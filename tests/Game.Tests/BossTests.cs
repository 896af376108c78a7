// Bosses and endings (J28-J34): each boss built in a level as its arena would hold it, with the clips and controllers of its
// art whose events call the boss's receivers.
using System;
using System.Linq;
using System.Reflection;
using LanleLia;
using UnityEngine;
using Xunit;
using static Props;

/// <summary>
/// Each test loads a level, builds its boss inside Engine.Build, drives the game with Engine.Step
/// at 60 steps to a second and checks state between steps; Clean fails the test on any logged
/// exception or error.
/// </summary>
public class BossTests
{
	// ---- the arena's parts ----
	static GameObject Obj(string name, Vector3 pos, GameObject parent = null)
	{
		// The position is set after parenting, so pos is a world position wherever the parent
		// stands.
		GameObject go = new GameObject(name);
		if (parent) go.transform.SetParent(parent.transform, false);
		go.transform.position = pos;
		return go;
	}
	/// <summary>
	/// Wire runs right after AddComponent, so any link the caller sets afterwards replaces what
	/// Wire put there.
	/// </summary>
	static T Add<T>(GameObject go) where T : Component { return Wire(go.AddComponent<T>()); }

	/// <summary>The links a script gets in the inspector: each empty one gets a placeholder of the art (a child with the part,
	/// or a material, clip or curve), an empty array, or the component of that type its own object holds.</summary>
	static T Wire<T>(T c) where T : Component
	{
		// Only public instance fields are visited; private fields and properties are left to the
		// script.
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			object v = f.GetValue(c);
			// A field that already holds a value is kept, so links set before Wire survive; a
			// Unity object that converts to false counts as empty.
			if (v != null && !(v is UnityEngine.Object o && !o)) continue;
			Type t = f.FieldType;
			// Creates a child named after the field at the owner's position, but only when a
			// branch below calls it.
			Func<GameObject> child = () => Obj(f.Name, c.transform.position, c.gameObject);
			object part = null;
			// An array becomes an empty array of its element type, e.g. a Renderer[] field gets
			// new Renderer[0].
			if (t.IsArray) part = Array.CreateInstance(t.GetElementType(), 0);
			else if (t == typeof(Material)) part = new Material((Shader)null) { name = f.Name };
			else if (t == typeof(AudioClip)) part = Clip(f.Name);
			else if (t == typeof(AnimationCurve)) part = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
			else if (t == typeof(GameObject)) part = child();
			else if (t == typeof(Transform)) part = child().transform;
			else if (t == typeof(Renderer) || t == typeof(MeshRenderer)) part = Mesh(child());
			else if (t == typeof(AudioSource)) part = Sound(child());
			else if (t == typeof(ParticleSystem)) { ParticleSystem p = child().AddComponent<ParticleSystem>(); p.playOnAwake = false; part = p; }
			else if (t == typeof(Animation) || t == typeof(Animator) || t == typeof(LineRenderer)) part = child().AddComponent(t);
			else if (typeof(Component).IsAssignableFrom(t)) part = c.GetComponent(t);
			// Numbers, strings, colours and other types fall through every branch and keep their
			// values.
			if (part != null) f.SetValue(c, part);
		}
		return c;
	}
	/// <summary>
	/// 1000 samples at 1000 Hz in one channel make a one-second clip.
	/// </summary>
	static AudioClip Clip(string name) { return AudioClip.Create(name, 1000, 1, 1000, false); }
	/// <summary>
	/// playOnAwake is off, so a wired source stays silent until the game plays it; the tests check
	/// isPlaying on these sources.
	/// </summary>
	static AudioSource Sound(GameObject go) { AudioSource s = go.AddComponent<AudioSource>(); s.playOnAwake = false; s.clip = Clip(go.name); return s; }
	static MeshRenderer Mesh(GameObject go)
	{
		// Three shared materials, so indices 0 to 2 exist; the tests read materials[1] of Roboss's
		// eye and of its fade.
		MeshRenderer r = go.AddComponent<MeshRenderer>();
		r.sharedMaterials = new[] { new Material((Shader)null), new Material((Shader)null), new Material((Shader)null) };
		return r;
	}
	/// <summary>
	/// size is the radius of a circle and the side of a square box, e.g. 2 gives a 2×2 box; T must
	/// be one of these two types.
	/// </summary>
	static T Collider<T>(GameObject go, bool trigger, float size) where T : Collider2D
	{
		T c = go.AddComponent<T>();
		c.isTrigger = trigger;
		if (c is CircleCollider2D circle) circle.radius = size; else (c as BoxCollider2D).size = new Vector2(size, size);
		return c;
	}
	/// <summary>
	/// A 2×2 trigger box at the given point, with T added on it; set configures T as soon as it is
	/// added.
	/// </summary>
	static GameObject Zone<T>(string name, Vector3 at, Action<T> set) where T : Component
	{
		GameObject go = Obj(name, at);
		Collider<BoxCollider2D>(go, true, 2);
		set(go.AddComponent<T>());
		return go;
	}
	static Lightning Bolt(GameObject go, Transform target)
	{
		go.AddComponent<LineRenderer>();
		Lightning l = go.AddComponent<Lightning>();
		l.length = 5;
		l.target = target;
		return l;
	}
	/// <summary>
	/// make gets each index from 0 to n - 1 in order.
	/// </summary>
	static T[] Many<T>(int n, Func<int, T> make) { return Enumerable.Range(0, n).Select(make).ToArray(); }
	/// <summary>
	/// The enemy hunts the object tagged Player, and its rigidbody has no gravity, so it holds its
	/// place unless its script moves it.
	/// </summary>
	static EnemyScript Enemy(GameObject go, float health)
	{
		go.layer = LevelScene.EnemyLayer;
		EnemyScript e = go.AddComponent<EnemyScript>();
		e.targetTag = "Player";
		e.health = health;
		e.thisTransform = go.transform;
		e.thisRigidbody = go.AddComponent<Rigidbody2D>();
		e.thisRigidbody.gravityScale = 0;
		e.enemyMesh = new Renderer[0];
		e.baseMaterial = new Material[0];
		return e;
	}
	// A bomb's blast on an enemy (PlayerBomb)
	static void Bomb(EnemyScript e) { e.DoDamage(2, e.transform.position + Vector3.left, true, 0.5f, true, 1000, 2); }

	// ---- running ----
	static void Go(float x, float y) { World.Player.transform.position = V(x, y); }
	/// <summary>
	/// Rounds to whole steps at 60 a second: Seconds(2.5f) runs 150 steps, and Seconds(1.1f) runs
	/// 66.
	/// </summary>
	static void Seconds(float s) { Engine.Step((int)Math.Round(s * 60)); }
	/// <summary>
	/// Stops as soon as done holds, else after about seconds × 60 steps (126 for 2.1 s); the final
	/// assert fails the test on a timeout.
	/// </summary>
	static void StepUntil(Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds * 60 && !done(); i++) Engine.Step();
		Assert.True(done());
	}
	/// <summary>
	/// Counts the active children of the named pool's object whose names begin with prefab.
	/// </summary>
	static int Spawned(string pool, string prefab) { return PoolManager.Pools[pool].transform.Cast<Transform>().Count(t => t.gameObject.activeSelf && t.name.StartsWith(prefab)); }
	static void Clean()
	{
		// The first log line starting with Exception: or Error: becomes the failure message.
		string bad = Engine.Log.FirstOrDefault(l => l.StartsWith("Exception:") || l.StartsWith("Error:"));
		Assert.True(bad == null, bad);
	}
	static bool Trophy(int id) { return LanleLiaManager.trophyManagerInstance.unlocked.Contains(id); }

	// ---- J28 the plant boss ----
	class Plant { public BossScript boss; public BossHead head; public BossMouth mouth; public BossPlantReceiver receiver; public GameObject trigger; }

	/// <summary>
	/// The plant stands at x 20, its head and sphere at (20, 2), and its mouth sits in the head;
	/// the wake zone is at (3, 0).
	/// </summary>
	static Plant BuildPlant()
	{
		Plant p = new Plant();
		Engine.Build(() =>
		{
			GameObject plant = Obj("BossPlant", V(20, 0)), head = Obj("head", V(20, 2), plant), sphere = Obj("sphere", V(20, 2), head);
			GameObject model = Obj("plantModel", V(20, 0), plant);
			BossScript b = p.boss = plant.AddComponent<BossScript>();
			b.anim = Animated(model, new[] { EventClip("Sleep", 2, true), EventClip("WakeUp", 2, false, 2f, "EndedWakeUp"), EventClip("Move", 1, false),
				EventClip("BackToSleep", 2, false) }, "Sleep>WakeUp:Awake", "WakeUp>Move", "Move>BackToSleep:BackToSleep", "BackToSleep>Sleep");
			b.bossMusic = Add<BossMusic>(Obj("BossMusic", V(20, 0))).gameObject;
			b.bossPhase = 1;
			b.damping = 4;
			b.head = head.transform;
			b.plantHead = head;
			p.head = b.linkToBossHead = head.AddComponent<BossHead>();
			p.head.anim = head.AddComponent<Animation>();
			p.head.linkToBossScript = b;
			p.head.sphereObj = sphere;
			p.head.sphereCheck = Collider<CircleCollider2D>(sphere, true, 4);
			BossCheck check = sphere.AddComponent<BossCheck>();
			check.linkToBossScript = b;
			// Wiring the head only now leaves its animation, boss link, sphere and sphere check as
			// set above, so only its other links are filled.
			check.linkToBossHead = Wire(p.head);
			p.mouth = Collider<CircleCollider2D>(Obj("mouth", V(20, 2), head), false, 0.5f).gameObject.AddComponent<BossMouth>();
			p.mouth.linkToBossHead = p.head;
			// Likewise the boss is wired only after all its links above are set.
			p.mouth.linkToBossScript = Wire(b);
			p.receiver = Add<BossPlantReceiver>(model);
			p.receiver.linkToBossPlant = b;
			p.trigger = Zone<BossTriggerScript>("BossTrigger", V(3, 0), t => t.linkToBossScript = b);
		});
		return p;
	}

	// Once the plant opens its mouth a bat flies into its sphere, then into its mouth.
	static void Feed(Plant p)
	{
		// Waits up to 60 s for the head to start eating before any bat exists.
		StepUntil(() => p.head.eating, 60);
		EnemyScript bat = null;
		Engine.Build(() =>
		{
			// (23, 2) is 3 units from the sphere's centre (20, 2), inside its trigger radius of 4.
			bat = Enemy(Obj("Bat", V(23, 2)), 1);
			bat.tag = "Bat";
			Collider<CircleCollider2D>(bat.gameObject, false, 0.4f);
		});
		Engine.Step(2);
		Assert.True(p.boss.targetBat);
		// (20.5, 2) is 0.5 from the mouth's centre, within the mouth's radius of 0.5 plus the
		// bat's 0.4.
		bat.transform.position = V(20.5f, 2);
		Engine.Step(2);
		Assert.True(bat.killed);
	}

	/// <summary>
	/// Plays the whole fight: asleep until the player enters the zone, then it wakes, aims,
	/// attacks, and three fed bats take it through phases 2 to 4 to its defeat.
	/// </summary>
	[Fact]
	public void J28_the_plant_wakes_tracks_the_player_eats_a_bat_each_phase_and_goes_back_to_sleep_beaten()
	{
		PlayerController player = World.InLevel("1_3");
		Plant p = BuildPlant();
		Engine.Step(3);
		Assert.True(p.boss.sleeping && !p.head.sphereObj.activeSelf);
		Go(3, 0);
		Engine.Step(4);
		// Entering the zone destroys it, so the trigger reference compares false.
		Assert.True(!p.trigger && p.boss.anim.GetCurrentAnimatorStateInfo(0).IsName("WakeUp"));
		Assert.Equal("trackStart", Music.clip.name);
		// The wake must end within 2.1 s; after it the static colliders are off for the fight.
		StepUntil(() => !p.boss.sleeping, 2.1f);
		Assert.False(p.boss.collidersStatic.activeSelf);
		Seconds(2.5f);
		Assert.Equal(100, p.boss.tar);
		// 2.5 s later the head faces the player within 10 degrees.
		Assert.True(Vector3.Angle(p.boss.head.forward, player.transform.position - p.boss.head.position) < 10);
		// The first attack may take up to 40 s; 3 s after it, a fireball or fire particle must be
		// active.
		StepUntil(() => p.boss.attackNumber > 0, 40);
		Seconds(3);
		Assert.True(Spawned("BossManager", "fireBall") + Spawned("BossManager", "particleFire2") > 0);
		for (int phase = 2; phase <= 4; phase++)
		{
			Feed(p);
			Assert.Equal(phase, p.boss.bossPhase);
		}
		// After the third bat the plant is asleep and complete, its static colliders are back,
		// trophy 7 is unlocked and Boss1 is saved as 1.
		Assert.True(p.boss.sleeping && p.boss.complete && p.boss.collidersStatic.activeSelf && Trophy(7));
		Assert.Equal(1, SaveClass.GetInt("Boss1"));
		Engine.Step();
		Assert.Equal("trackEnd", Music.clip.name);
		Assert.True(p.boss.anim.GetCurrentAnimatorStateInfo(0).IsName("BackToSleep"));
		Clean();
	}

	/// <summary>
	/// A bat left in the sphere, never moved to the mouth, makes the plant wait once: over the next
	/// 16 s, 960 steps, one more log line ends with Phase 1 attack 2.
	/// </summary>
	[Fact]
	public void J28_a_bat_lingering_in_the_open_mouths_reach_holds_the_plant_only_for_its_wait()
	{
		World.InLevel("1_3");
		Plant p = BuildPlant();
		Go(3, 0);
		StepUntil(() => p.head.eating, 60);
		Engine.Build(() =>
		{
			EnemyScript bat = Enemy(Obj("Bat", V(23, 2)), 1);
			bat.tag = "Bat";
			Collider<CircleCollider2D>(bat.gameObject, false, 0.4f);
		});
		Engine.Step(2);
		Assert.True(p.boss.targetBat);
		// The lines counted so far are the baseline, so only lines logged during the 16 s count.
		int waits = Engine.Log.Count(l => l.EndsWith("Phase 1 attack 2"));
		Seconds(16);
		Assert.Equal(waits + 1, Engine.Log.Count(l => l.EndsWith("Phase 1 attack 2")));
		Clean();
	}

	/// <summary>
	/// Damage on the mouth wakes the plant without the zone, and the mouth kills the player; a
	/// plant rebuilt with Boss1 saved ignores the zone.
	/// </summary>
	[Fact]
	public void A_bomb_on_its_mouth_wakes_the_plant_whose_mouth_eats_the_player_and_a_beaten_plant_sleeps_on()
	{
		World.InLevel("1_3");
		Plant p = BuildPlant();
		Engine.Step(2);
		p.mouth.SendMessage("DoDamage", 2);
		Assert.True(p.boss.anim.GetBool("Awake"));
		StepUntil(() => !p.boss.sleeping, 2.1f);
		// (19.2, 2) is 0.8 left of the mouth's centre; two steps later the mouth has caught the
		// player and he is dead.
		Go(19.2f, 2);
		Engine.Step(2);
		Assert.True(p.mouth.gnamPlayer && !GameClass.alive);
		Clean();

		StepUntil(() => GameClass.alive, 5);
		// With Boss1 set to 1, the rebuilt plant's zone is still consumed, but Awake stays off.
		SaveClass.SetInt("Boss1", 1);
		p = BuildPlant();
		Go(3, 0);
		Engine.Step(3);
		Assert.True(!p.trigger && !p.boss.anim.GetBool("Awake"));
		Clean();
	}

	// ---- J29 the rail boss ----
	class Rail { public BossRotaia boss; public NodoRotaia[] nodes; public BoostBoss boost; public DoorScript door; }

	// A 4x4 grid of rail nodes 5 units apart from (20, 10); the boss starts on node 5.
	static Rail BuildRail(int moves = 5)
	{
		// Node i sits in column i % 4 and row i / 4: node 5 is at (25, 5), and node 15 is at (35,
		// -5).
		Rail r = new Rail();
		Engine.Build(() =>
		{
			r.nodes = Many(16, i => { GameObject n = Obj("Nodo" + i, V(20 + i % 4 * 5, 10 - i / 4 * 5)); Mesh(n); return n.AddComponent<NodoRotaia>(); });
			GameObject body = Obj("BossRotaia", V(20, 10));
			Mesh(body);
			Collider<CircleCollider2D>(body, false, 1.5f);
			// The win is read back later under 2_HUB_ABossRotaia, the level name followed by this
			// key.
			body.AddComponent<StateSaver>().keyName = "BossRotaia";
			body.AddComponent<AddGamePercent>();
			BossRotaia b = r.boss = body.AddComponent<BossRotaia>();
			b.nodes = r.nodes;
			b.thisTransform = body.transform;
			b.bossMusic = Add<BossMusic>(Obj("RailMusic", V(0, 0))).gameObject;
			b.numberMoves = moves;
			b.timeMove = b.timeWait = b.timeAttack = 2; b.timePreAttack = b.timeInterrupted = b.timeForcedWait = b.timeDamaged = 1;
			b.timeSuperMove = b.timeForce = b.attackOneDelay = b.attackThreeDelay = 0.5f; b.timeSuperWait = 0.3f; b.attackTwoDelay = 0.2f;
			b.dumpingRotation = 0.1f; b.attackTwoRotation = 5; b.numberShots = 8; b.r1 = b.r2 = b.r3 = 2;
			// Wire runs after the timings are set and creates the rail and turret-eye transforms
			// that the next line gives meshes.
			Wire(b);
			foreach (Transform t in new[] { b.rail1, b.rail2, b.rail3, b.rail4, b.rail5, b.rail6, b.rail7, b.rail8, b.turretEye }) Mesh(t.gameObject);
			r.door = Add<DoorScript>(Obj("BossDoor", V(15, 10)));
			r.door.openUp = true; r.door.enddistance = 4; r.door.vel = 10;
			b.doorOpener = Obj("DoorOpener", V(0, 0));
			b.doorOpener.AddComponent<DoorTriggerInvisible>().doorCollection = new[] { r.door.transform };
			r.boost = Obj("BoostBoss", V(20, 10)).AddComponent<BoostBoss>();
			r.boost.turretBase = r.boost.bossBody = body.transform;
			r.boost.bossColl = body.GetComponent<Collider2D>();
			r.boost.linkToStateSaver = body.GetComponent<StateSaver>();
			r.boost.timeDestroy = 1;
			// The boost is wired after its body, collider and saver links, so only its other links
			// get filled.
			b.boostBoss = Wire(r.boost).gameObject;
		});
		return r;
	}

	// The player turbos into the waiting boss from the side opposite a node next to it, pushing it onto that node.
	static void Ram(Rail r, PlayerController player, bool onTrail = true)
	{
		StepUntil(() => r.boss.bossStatus == BossRotaia.Status.Wait, 30);
		// Takes the first of right, left, up and down that has a neighbouring node whose
		// isAvailable() differs from onTrail: an unavailable node when onTrail is true, a free one
		// when false; First throws if none qualifies.
		Vector3 dir = new[] { Vector3.right, Vector3.left, Vector3.up, Vector3.down }.First(d => r.boss.getNodeAlongDirection(d) is NodoRotaia n && n.isAvailable() != onTrail);
		// The player stands 2.2 units from the boss's centre on the far side, faces dir and
		// swipes; within 6 steps the boss must be in ForceMove.
		player.transform.position = r.boss.transform.position - dir * 2.2f;
		player.direction = dir;
		player.SwipeLeft(true);
		Engine.Step(6);
		Assert.Equal(BossRotaia.Status.ForceMove, r.boss.bossStatus);
		// The player then leaves, and 1 s passes before the next check.
		Go(0, 0);
		Seconds(1);
	}

	/// <summary>
	/// The boss wakes at node 5, moves and fires; three rams onto its trail kill it, open the door
	/// and unlock trophy 10, and after a reload it stays disabled and asleep.
	/// </summary>
	[Fact]
	public void J29_the_rail_boss_moves_on_its_nodes_fires_is_rammed_onto_its_trail_three_times_and_stays_dead()
	{
		PlayerController player = World.InLevel("2_HUB_A");
		GameClass.turbo = true;
		Rail r = BuildRail();
		Engine.Step(3);
		Assert.Equal(BossRotaia.Status.Awake, r.boss.bossStatus);
		// Three steps after the build it stands at node 5's place, (25, 5).
		Assert.Equal(new Vector3(25, 5, 6.94f), r.boss.transform.position);
		StepUntil(() => r.boss.bossStatus == BossRotaia.Status.Wait, 30);
		Assert.NotEqual(r.nodes[5], r.boss.actual_node);
		Seconds(1.5f);
		Assert.True(Spawned("RotaiaPoolManager", "firstShot") > 0);
		Ram(r, player);
		// One ram scores one hit and frees every node except the one under the boss.
		Assert.Equal(1, r.boss.damCount);
		Assert.True(r.nodes.All(n => n.isAvailable() || n == r.boss.actual_node));
		Ram(r, player);
		Ram(r, player);
		Engine.Step();
		Assert.True(r.boss.death && r.door.opening && r.boost.inactive && Trophy(10));
		Assert.Equal(1, SaveClass.GetInt("2_HUB_ABossRotaia"));
		Clean();

		Application.LoadLevel("2_HUB_A");
		Engine.Step(3);
		r = BuildRail();
		Engine.Step(3);
		Assert.True(!r.boss.enabled && r.boss.bossStatus == BossRotaia.Status.Sleeping);
		Clean();
	}

	/// <summary>
	/// With one move per cycle, damage only shows the no-damage material, and a ram onto a free
	/// node gives ForcedWait without a hit.
	/// </summary>
	[Fact]
	public void The_rail_boss_shrugs_off_bombs_and_rammed_onto_a_free_node_only_stops()
	{
		PlayerController player = World.InLevel("2_HUB_A");
		GameClass.turbo = true;
		Rail r = BuildRail(1);
		Engine.Step(3);
		r.boss.SendMessage("DoDamage", 2);
		Assert.Same(r.boss.noDamageMaterial, r.boss.GetComponent<MeshRenderer>().sharedMaterial);
		Ram(r, player, false);
		Assert.True(r.boss.bossStatus == BossRotaia.Status.ForcedWait && r.boss.damCount == 0);
		Clean();
	}

	// ---- J30 Roboss and Mech Uridium ----
	// The blast marker both drop on the player: it explodes once its animation has run.
	static Transform TargetPrefab(float damage)
	{
		// Add wires the marker, creating the animation and explosion object that the next lines
		// fill.
		MechUridiumTarget target = Add<MechUridiumTarget>(new GameObject("MechTarget"));
		target.anim.clip = new AnimationClip { name = "target", length = 0.5f };
		target.explosionDamage.AddComponent<TriggerDamage>().playerDamage = damage;
		// The explosion is a trigger circle of radius 1.5 dealing the given damage and starts
		// hidden; the whole object then becomes a prefab.
		Collider<CircleCollider2D>(target.explosionDamage, true, 1.5f);
		target.explosionDamage.SetActive(false);
		return Engine.MakePrefab(target.gameObject).transform;
	}

	/// <summary>
	/// Roboss wakes in its zone and its shields strike the player; the fight clip drives its life
	/// from 2 to 0 and swaps its colliders, the landslide carries the player to (50, -20), and the
	/// Mech walks, stomps and falls to two swipes.
	/// </summary>
	[Fact]
	public void J30_Roboss_wakes_strikes_through_its_shields_follows_its_life_its_landslide_moves_the_player_and_the_Mech_walks_stomps_and_falls()
	{
		PlayerController player = World.InLevel("3_5boss");
		GameClass.shield = GameClass.turbo = true;
		Roboss roboss = null; Roboss_Receiver_CS model = null; ChangeCollider colliders = null; RobossFade fade = null; RobossFrana frana = null;
		Engine.Build(() =>
		{
			GameObject body = Obj("Roboss", V(30, 0));
			GameObject modelObj = Obj("RobossModel", V(30, 0), body);
			roboss = body.AddComponent<Roboss>();
			// the fight's clip lowers the model's life: 2, 1 after 6 s, 0 after 7 s
			AnimationClip fight = EventClip("Fight", 8, false);
			fight.SetCurve("", typeof(Roboss_Receiver_CS), "life", new AnimationCurve(new Keyframe(0, 2), new Keyframe(6, 2), new Keyframe(6, 1), new Keyframe(7, 1), new Keyframe(7, 0)));
			roboss.anim = Animated(modelObj, new[] { EventClip("Sleep", 1, true), EventClip("WakeUp", 3.5f, false, 3.5f, "EndAnim"), fight },
				"Sleep>WakeUp:Awake", "WakeUp>Fight");
			roboss.eyeColor = new Renderer[] { Mesh(Obj("Eye", V(30, 0), body)) };
			roboss.colorOn = Color.red;
			roboss.waitEffects = roboss.waitRumble = 1;
			// Wired only after its eye, colour and wait times are set.
			Wire(roboss);
			model = Add<Roboss_Receiver_CS>(modelObj);
			model.robossHeadTrue.SetActive(false);
			colliders = Add<ChangeCollider>(body);
			colliders.linkToScript = model;
			// The two collider holders made by Add get solid boxes with sides 6 and 4.
			Collider<BoxCollider2D>(colliders.collider1Transf.gameObject, false, 6);
			Collider<BoxCollider2D>(colliders.collider2Transf.gameObject, false, 4);
			fade = Add<RobossFade>(roboss.eyeColor[0].gameObject);
			fade.linkToScript = model;
			fade.defaultMaterial.color = Color.red;
			Zone<RobossWake>("RobossWake", V(3, 0), w => w.linkToRobossScript = roboss);
			RobossShields shields = Add<RobossShields>(Obj("RobossShields", V(12, 0)));
			Collider<CircleCollider2D>(shields.gameObject, true, 2);
			shields.mechUridiumTarget = TargetPrefab(0.2f);
			shields.canFollowAttackInterval = 0.5f;
			frana = Add<RobossFrana>(Obj("RobossFrana", V(30, 0)));
			frana.endPoint.position = V(50, -20);
			frana.doorObj.AddComponent<DoorScript>().energyColor = new Renderer[0];
			frana.neroFrana.SetActive(false);
		});
		Go(3, 0);
		Engine.Step(2);
		Assert.True(roboss.anim.GetCurrentAnimatorStateInfo(0).IsName("WakeUp"));
		// 3.1 s after the wake starts, the eye's second material is red and the wake effects play
		// while the true head is still hidden; 0.5 s more shows it.
		Seconds(3.1f);
		Assert.Equal(Color.red, roboss.eyeColor[0].materials[1].GetColor("_Color"));
		Assert.True(roboss.wakeParticle.isPlaying && roboss.robossAwake.isPlaying && !model.robossHeadTrue.activeSelf);
		Seconds(0.5f);
		Assert.True(model.robossHeadTrue.activeSelf && !model.robossInnerFake.enabled);

		// Standing 3 s in the shields' zone at (12, 0) costs energy and drops at least one target.
		float energy = GameClass.energyActual;
		Go(12, 0);
		Seconds(3);
		Assert.True(GameClass.energyActual < energy && Spawned("MechUridiumPool", "MechTarget") > 0);
		Go(0, 0);
		Seconds(2);
		// Collider one holds while life is 2; collider two takes over when life drops to 1, within
		// 1.5 s.
		GameObject one = colliders.collider1Transf.gameObject, two = colliders.collider2Transf.gameObject;
		Assert.True(one.activeSelf && !two.activeSelf && model.life == 2);
		StepUntil(() => two.activeSelf, 1.5f);
		Assert.True(!one.activeSelf && model.life == 1);
		// At life 0 the fade's second material turns black within 2.5 s.
		StepUntil(() => fade.GetComponent<MeshRenderer>().materials[1].color == Color.black, 2.5f);
		Assert.Equal(0, model.life);

		// Activation saves RobossDead at once; 6.1 s later the player is at the end point (50,
		// -20).
		frana.SendMessage("Activate");
		Assert.Equal(1, SaveClass.GetInt("RobossDead"));
		Seconds(6.1f);
		Assert.Equal(new Vector2(50, -20), (Vector2)player.transform.position);
		Assert.True(frana.neroFrana.activeSelf && !frana.neroNoFrana.activeSelf);
		Seconds(2.1f);
		Clean();

		MechUridium mech = null; MechUridiumReceiver legs = null;
		Engine.Build(() =>
		{
			// The Mech starts at (60, -20), 10 units right of the player at (50, -20) and inside
			// its target distance of 15.
			GameObject body = Obj("MechUridium", V(60, -20));
			Collider<BoxCollider2D>(body, false, 3);
			body.AddComponent<Rigidbody2D>().isKinematic = true;
			GameObject legsObj = Obj("MechModel", V(60, -20), body);
			mech = body.AddComponent<MechUridium>();
			mech.anim = Animated(legsObj, new[] { EventClip("Walk", 1, true, 0.5f, "Stomp"), EventClip("AnimHitFront", 1.5f, false, 1.5f, "CantFall"),
				EventClip("FallFront", 2, false) }, "Walk>AnimHitFront:HitFront", "AnimHitFront>FallFront:FallFront", "AnimHitFront>Walk");
			Wire(mech);
			mech.thisTransform = body.transform;
			mech.faceLeft = true;
			mech.startVelocity = 2; mech.targetDistance = 15; mech.canFollowAttackInterval = 0.5f; mech.canFollowAttackTime = 2;
			mech.mechUridiumTarget = TargetPrefab(0);
			legs = Add<MechUridiumReceiver>(legsObj);
			legs.linkToMechUridium = mech;
		});
		Seconds(1);
		Assert.True(mech.transform.position.x < 59);
		Assert.True(legs.audioStomp.isPlaying && mech.playerInTarget && Spawned("MechUridiumPool", "MechTarget") > 0);
		// The player, 2.5 units left of the Mech and facing right, swipes; 4 steps later it can
		// fall, and a second swipe 1 s on kills it in FallFront.
		player.transform.position = mech.transform.position + Vector3.left * 2.5f;
		player.direction = Vector2.right;
		player.SwipeLeft(true);
		Engine.Step(4);
		Assert.True(mech.canFall);
		Seconds(1);
		player.StartCoroutine(player.SwipeRight(true));
		Engine.Step();
		Assert.True(mech.isDead && mech.anim.GetCurrentAnimatorStateInfo(0).IsName("FallFront"));
		Clean();
	}

	// ---- J31 mini bosses ----
	/// <summary>The mini boss on its ring of eight move points around (0,30).</summary>
	static EnemyScript MiniBoss()
	{
		EnemyScript mini = null;
		Engine.Build(() =>
		{
			// Health 4 and already trigger-activated; the mesh lets the test read its material
			// colour.
			mini = Enemy(Obj("MiniBoss", V(5, 30)), 4);
			mini.triggerActivated = true;
			mini.tag = "Enemy";
			Collider<CircleCollider2D>(mini.gameObject, false, 1);
			Mesh(mini.gameObject);
			MiniBossMove move = Add<MiniBossMove>(mini.gameObject);
			move.pool = "EnemyHomeMissile";
			// Point i lies 5 units from (0, 30) at i × 45 degrees: point 0 at (5, 30), where the
			// boss starts, and point 2 at (0, 35).
			move.movePoints = Many(8, i => Obj("MovePoint", V(0, 30) + Quaternion.Euler(0, 0, i * 45) * Vector3.right * 5).transform);
			move.missileStartingPoint = Many(5, i => Obj("MissilePoint", V(0, 30 + i)).transform);
		});
		return mini;
	}

	/// <summary>A sentinel between a ceiling and a floor (its ropes' layer 14) that sees only the player, with its repulse shot.</summary>
	static SentinelMove Sentinel()
	{
		SentinelMove guard = null;
		Engine.Build(() =>
		{
			GameObject root = Obj("SentinelRoot", V(8, 60));
			// Unit walls at y 68 and 52 on layer 14 have their inner faces at 67.5 and 52.5, where
			// the ropes must end.
			foreach (float y in new[] { 68f, 52f }) Collider<BoxCollider2D>(Obj("Wall", V(8, y)), false, 1).gameObject.layer = 14;
			EnemyScript sentinel = Enemy(Obj("Sentinel", V(8, 60), root), 2);
			guard = Add<SentinelMove>(Collider<CircleCollider2D>(sentinel.gameObject, false, 1).gameObject);
			guard.sentinelRoot = root;
			guard.pool = "EnemyMissile";
			guard.layerToTest = 1 << LevelScene.PlayerLayer;
			guard.ropeLayerToTest = 1 << 14;
			// colliderOne and colliderTwo come from Add's wiring; each gets a box collider here.
			guard.colliderOneColl = guard.colliderOne.gameObject.AddComponent<BoxCollider2D>();
			guard.colliderTwoColl = guard.colliderTwo.gameObject.AddComponent<BoxCollider2D>();
			GameObject missile = new GameObject("repulse");
			missile.AddComponent<Rigidbody2D>().gravityScale = 0;
			SentinelMissileBehaviour shot = missile.AddComponent<SentinelMissileBehaviour>();
			shot.targetTag = "Player";
			shot.pool = "EnemyMissile";
			shot.killTime = 3;
			guard.projectile = Engine.MakePrefab(missile).transform;
		});
		return guard;
	}

	/// <summary>
	/// Three enemies in turn, each cleaned up before the next one: the ice moth, the mini boss and
	/// the sentinel.
	/// </summary>
	[Fact]
	public void J31_the_ice_moth_the_mini_boss_and_the_sentinel_run_their_attacks_and_are_beaten()
	{
		PlayerController player = World.InLevel("2_HUB_B");
		EnemyScript moth = null, mini = null, sentinel = null;
		IceMothMoveMini mothMove = null; SentinelMove guard = null;
		Engine.Build(() =>
		{
			moth = Enemy(Obj("IceMoth", V(3.5f, 0)), 3);
			mothMove = moth.gameObject.AddComponent<IceMothMoveMini>();
			mothMove.pool = "IcePool";
			// Two empty slots, set before Wire, so Wire keeps them.
			mothMove.spawnArray = new Transform[2];
			mothMove.wayPoints = new[] { Obj("MothPoint", V(3, 6)).transform };
			Wire(mothMove);
		});
		Seconds(1);
		Assert.True(moth.isactive && player.blockTimer > 0);
		Assert.Equal(0, moth.transform.forward.y, 2); // level with the player, the moth aims level
		// Exactly two ice spikes are active.
		Assert.Equal(2, Spawned("IcePool", "iceSpike"));
		Seconds(3);
		// 3 s later the moth's target is at x 3, the waypoint's column.
		Assert.Equal(3, mothMove.target.position.x, 2);
		// Two blasts 1.1 s apart destroy the moth, so the reference compares false.
		Bomb(moth);
		Seconds(1.1f);
		Bomb(moth);
		Seconds(1);
		Assert.False(moth);
		Clean();

		mini = MiniBoss();
		Go(0, 30);
		Engine.Step(3);
		Assert.True(mini.isactive);
		// Up to two rounds: wait for damage to be allowed, check the red material, bomb, then wait
		// 1 s; the loop ends early once the boss is gone.
		for (int hits = 0; mini && hits < 2; hits++)
		{
			StepUntil(() => !mini.noDamage, 120);
			Assert.Equal(Color.red, mini.GetComponent<Renderer>().material.color);
			Bomb(mini);
			Seconds(1);
		}
		Assert.True(!mini && Spawned("EnemyHomeMissile", "projectileHome") > 0);
		Clean();

		guard = Sentinel();
		sentinel = guard.linktoEnemyScript;
		// The player at (0, 60) is 8 units left of the sentinel, with nothing between; 30 steps
		// wake it and put out its ropes.
		Go(0, 60);
		Engine.Step(30);
		Assert.True(guard.isActive && guard.ropeOn);
		Assert.Equal(67.5f, guard.endRopeOne.y, 3);
		Assert.Equal(52.5f, guard.endRopeTwo.y, 3);
		// A repulse shot must appear within 30 s, and one bomb then destroys the sentinel's root.
		StepUntil(() => Spawned("EnemyMissile", "repulse") > 0, 30);
		Bomb(sentinel);
		Seconds(1);
		Assert.False(guard.sentinelRoot);
		Clean();
	}

	[Fact]
	public void J31_the_mini_boss_hit_early_in_its_window_runs_one_sequence_of_actions_after_it()
	{
		World.InLevel("2_HUB_B");
		EnemyScript mini = MiniBoss();
		Go(0, 30);
		Engine.Step(3);
		StepUntil(() => !mini.noDamage, 120);
		// The bomb lands on the first step of the window.
		Bomb(mini);
		// the next window keeps its whole time: the hit window's own routine starts no second sequence that closes it
		StepUntil(() => !mini.noDamage, 120);
		// 660 steps, 11 s, during which damage must stay allowed on every step.
		for (int i = 0; i < 660; i++) { Engine.Step(); Assert.False(mini.noDamage); }
		Clean();
	}

	[Fact]
	public void J31_a_sentinel_that_wakes_with_the_player_behind_cover_attacks_once_it_sees_him()
	{
		World.InLevel("2_HUB_B");
		SentinelMove guard = Sentinel();
		// The 2×2 cover at (4, 60) on layer 15 stands between the player at (0, 60) and the
		// sentinel at (8, 60).
		Engine.Build(() => Collider<BoxCollider2D>(Obj("Cover", V(4, 60)), false, 2).gameObject.layer = 15);
		// Adding layer 15 to the sight mask lets the cover block the view.
		guard.layerToTest |= 1 << 15;
		Go(0, 60);
		Seconds(5);
		Assert.True(guard.isActive);
		Assert.Equal(0, Spawned("EnemyMissile", "repulse"));
		// At (12, 60) nothing stands between them, so a shot must come within 15 s.
		Go(12, 60);
		StepUntil(() => Spawned("EnemyMissile", "repulse") > 0, 15);
		Clean();
	}

	// ---- J32 FrankenForma and the Last Forma ----
	[Fact]
	public void J32_FrankenForma_is_freed_cut_from_its_three_ropes_and_dies_then_the_Last_Forma_wakes_and_refuses_the_exit()
	{
		// The first of four switches frees the caged FrankenForma, the next three cut its ropes,
		// and a bomb kills it; then the Last Forma wakes in its zone and refuses the exit.
		World.InLevel("4_1");
		FrankenForma forma = null; EnemyScript body = null; DoorSwitch[] switches = null;
		Engine.Build(() =>
		{
			GameObject go = Obj("FrankenForma", V(15, 0));
			body = Enemy(go, 10);
			// Immortal, with drag 3 on its rigidbody, and its collider off until it is freed.
			body.immortal = true;
			body.thisRigidbody.drag = 3;
			FrankenForma f = forma = go.AddComponent<FrankenForma>();
			f.bossTransform = go.transform;
			f.col = Collider<CircleCollider2D>(go, false, 1);
			f.col.enabled = false;
			f.pool = "EnemyPool";
			f.minDistance = 3; f.maxDistance = 6; f.rotSpeed = 2; f.constantSpeed = 1; f.vel = 50; f.flyTime = 2; f.sidestepDistance = 4;
			f.spawnHome = new[] { go.transform };
			f.bossMusic = Add<BossMusic>(Obj("FormaMusic", V(0, 0))).gameObject;
			f.linkToRope = Many(3, i => Add<RopeScript>(Obj("Rope" + i, V(15, 0), go)));
			foreach (RopeScript rope in f.linkToRope) rope.points = new[] { rope.transform, go.transform };
			f.linkToNode = Many(3, i => (Renderer)Mesh(Obj("Node", V(15, 0), go)));
			// Three default colours, set before Wire, so Wire keeps them.
			f.linkToNodeColor = new Color[3];
			f.linkToShield = Many(3, i => (Renderer)Mesh(Obj("Shield", V(15, 0), go)));
			f.ropeRigid = Many(3, i => f.linkToRope[i].gameObject.AddComponent<Rigidbody>());
			f.ropeCutParticle = Many(3, i => f.linkToRope[i].gameObject.AddComponent<ParticleSystem>());
			f.ropeCutAudio = Many(3, i => Sound(f.linkToRope[i].gameObject));
			f.ropeCutSpawn = Many(3, i => f.linkToRope[i].transform);
			switches = Many(4, i => Obj("FormaSwitch" + i, V(10 + i, 8)).AddComponent<DoorSwitch>());
			// Each switch points its door collection at the boss and acts only once.
			foreach (DoorSwitch sw in switches) { sw.doorCollection = new[] { go.transform }; sw.changeOneTime = true; Wire(sw); }
			f.doorsObj = switches.Select(sw => sw.gameObject).ToArray();
			f.bossAnim = Anim(go, false, EventClip("FormaDeath", 3, false, 1f, "FrankenFormaExplode", 3f, "FrankenFormaDead"));
			// Wired last, so only the links not set above get filled.
			Wire(f);
			Rope baseRope = Add<Rope>(f.linktoBaseRopes);
			baseRope.points = new[] { go.transform };
			baseRope.startPoints = new Vector3[1];
			Zone<BossTriggerScriptAll>("BossTriggerAll", V(3, 0), t => t.boss = go);
		});
		Engine.Step();
		Assert.False(forma.barrier.activeSelf || forma.formaDead.activeSelf);
		Go(3, 0);
		Seconds(1);
		Assert.True(forma.barrier.activeSelf && forma.linkToRope.All(r => r.ropeActive));
		Go(0, 0);
		// The first switch frees the boss: within 3 s its status is 1, its cage is gone, its
		// collider is on and homing projectiles appear.
		switches[0].SendMessage("DoDamage", 2);
		Seconds(3);
		Assert.Equal(1, forma.status);
		Assert.True(!forma.cage.activeSelf && body.isactive && forma.col.enabled && Spawned("EnemyPool", "projectileHome") > 0);
		// Switch i cuts rope i - 1, turning off that rope's line and its shield.
		for (int i = 1; i < 4; i++)
		{
			switches[i].SendMessage("DoDamage", 2);
			Seconds(1);
			Assert.False(forma.linkToRope[i - 1].ropeActive || forma.linkToRope[i - 1].line.enabled || forma.linkToShield[i - 1].enabled);
		}
		StepUntil(() => forma.status == 5, 20);
		Bomb(body);
		Assert.True(forma.isDeath && forma.bossAnim.isPlaying);
		// At 1.1 s the death sound plays and the boss is still shown; 2 s later the dead model
		// replaces it and trophy 8 is unlocked.
		Seconds(1.1f);
		Assert.True(forma.frankenformaDeadSound.isPlaying && forma.gameObject.activeSelf);
		Seconds(2);
		Assert.True(forma.formaDead.activeSelf && !forma.gameObject.activeSelf && !forma.linktoBaseRopes.activeSelf && Trophy(8));
		Clean();

		LastForma last = null;
		Engine.Build(() =>
		{
			GameObject go = Obj("LastForma", V(10, 20));
			go.tag = "LastForma";
			Enemy(go, 10);
			Collider<CircleCollider2D>(go, false, 0.5f);
			last = go.AddComponent<LastForma>();
			// Its first nav point is its own place, the second 5 units above it.
			last.navPoints = new[] { go.transform, Obj("NavPoint", V(10, 25)).transform };
			last.normalSpeed = 5; last.maxNormalSpeed = 3; last.rotSpeed = 5; last.navPointDistance = 1;
			Wire(last);
			Zone<WakeUpLastForma>("WakeUpLastForma", V(0, 20), w => w.lastForma = go);
			Zone<LastFormaNoExit>("LastFormaNoExit", V(6, 20), x => x.lastForma = go);
		});
		// With the player away for 2 s it stays asleep, with its collider off and unmoved.
		Seconds(2);
		Assert.False(last.awake || last.coll.enabled);
		Assert.Equal(V(10, 20), last.transform.position);
		Go(0, 20);
		StepUntil(() => last.awake, 5);
		Assert.Equal(1, SaveClass.GetInt("LastFormaWokeUp"));
		// It enters its nono state within 10 s and plays nono 0.2 s later; 1.5 s on it is not
		// alerted.
		StepUntil(() => last.nonoState, 10);
		Seconds(0.2f);
		Assert.True(last.anim.IsPlaying("nono"));
		Seconds(1.5f);
		Assert.False(last.alerted);
		Clean();
	}

	// ---- J33 the swarm escape ----
	class Escape { public SwarmScript swarm; public SwarmBox box; public SwarmManager manager; }

	static Escape BuildEscape()
	{
		Escape e = new Escape();
		Engine.Build(() =>
		{
			// The swarm at (20, 0) is a weightless body with a disabled trigger circle of radius
			// 1.
			GameObject go = Obj("Swarm", V(20, 0));
			go.AddComponent<Rigidbody2D>().gravityScale = 0;
			Collider<CircleCollider2D>(go, true, 1).enabled = false;
			SwarmScript s = e.swarm = go.AddComponent<SwarmScript>();
			s.thisTransform = go.transform;
			s.movForce = 2; s.maxVelocity = 6; s.dist = 5;
			s.SwarmAnim = Anim(go, false, EventClip("SwarmInPosition", 1, false, 0.2f, "MusicActivate", 1f, "StartFollow"),
				EventClip("SwarmAnimationStart", 1, false, 1f, "StartFollow"), EventClip("SwarmEnd", 1, false, 1f, "FugaEnd"));
			s.endLights = Many(4, i => Obj("EndLight", V(0, 0)));
			foreach (GameObject light in s.endLights) light.SetActive(false);
			s.endLightsSound = Many(4, i => Sound(Obj("EndLightSound", V(0, 0))));
			Wire(s);
			// The five bolt holders and their targets are transforms made by Wire; each holder
			// becomes a Lightning aimed at its target.
			Transform[] bolts = { s.lightningOne, s.lightningTwo, s.lightningThree, s.lightningFour, s.lightningFive };
			Transform[] targets = { s.lightningTargetOne, s.lightningTargetTwo, s.lightningTargetThree, s.lightningTargetFour, s.lightningTargetFive };
			for (int i = 0; i < 5; i++) Bolt(bolts[i].gameObject, targets[i]);
			SwarmBox box = e.box = Collider<BoxCollider2D>(Obj("SwarmBox", V(5, 5)), false, 1).gameObject.AddComponent<SwarmBox>();
			box.swarmObj = go;
			box.SwarmAnim = s.SwarmAnim;
			box.rend = Many(3, i => (Renderer)Mesh(Obj("BoxMesh", V(5, 5), box.gameObject)));
			// Wire returns the box, so its security door, filled by Wire, gets a DoorScript at
			// once.
			Wire(box).securityDoor.AddComponent<DoorScript>().energyColor = new Renderer[0];
			e.manager = Add<SwarmManager>(Obj("SwarmManager", V(0, 0)));
			e.manager.keyName = "Fuga06";
			e.manager.swarmObj = go;
			// The box, the start zone at (-10, 0), the end zone at (-20, 0), and the save zone at
			// (-25, 0), which writes the manager's key Fuga06 as 1.
			e.manager.activeZones = new[] { box.gameObject,
				Zone<SwarmStart>("SwarmStart", V(-10, 0), z => z.swarmObj = go),
				Zone<SwarmEnd>("SwarmEnd", V(-20, 0), z => { z.SwarmAnim = s.SwarmAnim; z.animName = "SwarmEnd"; }),
				Zone<TriggerSave>("FugaSave", V(-25, 0), z => { z.keyName = "Fuga06"; z.val = 1; }) };
		});
		return e;
	}

	[Fact]
	public void J33_the_swarm_is_released_chases_the_player_to_the_end_stays_done_after_a_reload_and_kills_on_touch()
	{
		World.InLevel("3_Teleport");
		Escape e = BuildEscape();
		Engine.Step();
		// Damage changes the box, turns off its collider, opens the security door and starts the
		// swarm's arrival clip.
		e.box.SendMessage("DoDamage", 2);
		Assert.True(e.box.changed && !e.box.coll.enabled && e.box.securityDoor.GetComponent<DoorScript>().opening);
		Assert.True(e.swarm.SwarmAnim.IsPlaying("SwarmInPosition"));
		// 3 s later the swarm follows with its collider on, is left of x 19, and its chase music
		// plays.
		Seconds(3);
		Assert.True(e.swarm.isFollowing && e.swarm.coll.enabled && e.swarm.transform.position.x < 19);
		Assert.Equal(e.swarm.musicFuga, Music.clip);
		// The start zone pauses the chase; it resumes within the next 3.2 s.
		Go(-10, 0);
		Engine.Step(2);
		Assert.False(e.swarm.isFollowing);
		Seconds(1.2f);
		Assert.Equal(-38.5f, e.swarm.transform.position.y, 3);
		Seconds(2);
		Assert.True(e.swarm.isFollowing);
		// The end zone plays SwarmEnd; 2.3 s later every end light is on and the music has
		// stopped.
		Go(-20, 0);
		Engine.Step(2);
		Assert.True(e.swarm.SwarmAnim.IsPlaying("SwarmEnd"));
		Seconds(2.3f);
		Assert.True(e.swarm.endLights.All(l => l.activeSelf) && !Music.isPlaying);
		Go(-25, 0);
		Engine.Step(2);
		Assert.Equal(1, SaveClass.GetInt("Fuga06"));
		Clean();

		// After a reload with Fuga06 saved, the zones and power cylinder are off and the swarm
		// waits at (524, 177.2), where touching it kills the player.
		Application.LoadLevel("3_Teleport");
		Engine.Step(3);
		e = BuildEscape();
		Engine.Step(2);
		Assert.True(e.manager.activeZones.All(z => !z.activeSelf) && !e.manager.powerCylinder.activeSelf);
		Assert.Equal(new Vector3(524, 177.2f, 0), e.swarm.transform.position);
		Assert.True(e.swarm.coll.enabled && e.swarm.endLights.All(l => l.activeSelf));
		Go(524, 177.2f);
		Engine.Step(2);
		Assert.False(GameClass.alive);
		Clean();
	}

	// ---- J34 the final fight and the endings ----
	static FinalBossFight BuildFinalFight()
	{
		FinalBossFight shield = null;
		Engine.Build(() =>
		{
			// A solid circle of radius 2 at (10, 0), with three bolts from (10, 3), (10, 4) and
			// (10, 5) aimed at it; the EndFight zone is at (3, 0).
			GameObject go = Collider<CircleCollider2D>(Obj("FinalShield", V(10, 0)), false, 2).gameObject;
			shield = go.AddComponent<FinalBossFight>();
			shield.thisTransform = go.transform;
			shield.lightningEffects = Many(3, i => Bolt(Obj("Laser", V(10, 3 + i)), go.transform));
			shield.particleLight = Many(3, i => Obj("LaserLight", V(10, 0), go).AddComponent<ParticleSystem>());
			shield.cameraVideo = Obj("EndingCamera", V(0, 0)).AddComponent<PlayEndingMovie>();
			shield.cameraVideo.videoPlayer = shield.cameraVideo.gameObject.AddComponent<LanleLia.Video.VideoPlayerCanvas>();
			Wire(shield);
			Zone<EndFight>("EndFight", V(3, 0), f => f.finalShield = go);
		});
		return shield;
	}

	/// <summary>
	/// Super-charged, the player breaks the shield at once; the END level then plays ending 2,
	/// unlocks trophies 1 and 2 and returns to MainMenu without the player or the background music.
	/// </summary>
	[Fact]
	public void J34_a_super_charged_player_breaks_the_final_shield_for_ending_2_whose_credits_unlock_the_trophies_and_return_to_the_menu()
	{
		World.InLevel("FinalFight");
		GameClass.superCharged = true;
		FinalBossFight shield = BuildFinalFight();
		Go(3, 0);
		Engine.Step(2);
		Assert.True(shield.canBeBroken && shield.lightningEffects.All(l => l.lightningActive));
		shield.SendMessage("DoDamage", 2);
		Assert.False(shield.coll.enabled || shield.rend.enabled);
		Assert.Equal(1, SaveClass.GetInt("EndingTwoCompleted"));
		StepUntil(() => Application.loadedLevelName == "END", 10);
		Assert.Equal(2, GameClass.ending);
		Engine.Step(3);
		Assert.True(GameObject.Find("LastFormaEnd") && Trophy(1) && Trophy(2));
		StepUntil(() => Application.loadedLevelName == "MainMenu", 60);
		Assert.False(GameObject.Find("PlayerObj") || GameObject.Find("BackgroundMusic(Clone)"));
		Clean();
	}

	/// <summary>
	/// Uncharged, the shield ignores damage; 20.2 s later ending 1's video plays and is saved, and
	/// only trophy 1 is unlocked.
	/// </summary>
	[Fact]
	public void Without_the_super_charge_the_shield_holds_and_ending_1_plays_its_video_before_the_credits_once()
	{
		World.InLevel("FinalFight");
		FinalBossFight shield = BuildFinalFight();
		Go(3, 0);
		Engine.Step(2);
		shield.SendMessage("DoDamage", 2);
		Assert.False(shield.activated || shield.canBeBroken);
		Assert.Same(shield.noDmgMaterial, shield.rend.sharedMaterial);
		Seconds(20.2f);
		Assert.True(GameClass.ending == 1 && GameClass.controlDisabled);
		Assert.Equal("ending.mp4", shield.cameraVideo.videoPlayer.playing);
		Assert.Equal(1, SaveClass.GetInt("EndingOneCompleted"));
		StepUntil(() => Application.loadedLevelName == "END", 10);
		Engine.Step(3);
		Assert.True(Trophy(1) && !Trophy(2) && !GameObject.Find("LastFormaEnd"));

		// A later super-charged visit finds the shield breakable and no GoToEnd pending.
		Application.LoadLevel("FinalFight");
		Engine.Step(3);
		GameClass.superCharged = true;
		shield = BuildFinalFight();
		Go(3, 0);
		Engine.Step(2);
		Assert.True(shield.canBeBroken && !shield.IsInvoking("GoToEnd"));
		Clean();
	}

	[Fact]
	public void In_the_demo_the_plant_waking_ends_it_on_the_thanks_screen_which_counts_the_secrets_and_restarts_on_a_key()
	{
		World.InLevel("1_3");
		// The saved counts appear on the thanks screen as 2 / 4 and 1 / 6.
		SaveClass.SetInt("bigFlowerTotal", 2);
		SaveClass.SetInt("MysteryObjects", 1);
		// demo_mode is static, so the finally block turns it off and releases Space even when an
		// assertion fails.
		LanleLia.Demo.DemoManager.demo_mode = true;
		try
		{
			BuildPlant();
			Go(3, 0);
			StepUntil(() => Application.loadedLevelName == "ThanksDemo", 10);
			Engine.Step(2);
			Assert.Contains("SUPERFLOWERS =  2 / 4\nMISTERYOBJECTS =  1 / 6", GameObject.Find("ThanksDemo").GetComponent<TextMesh>().text);
			Assert.False(GameObject.Find("PlayerObj"));
			// The key prompt shows after 2.1 s, and Space leads to MainMenuDemo within 3 steps,
			// with controls enabled and the music gone.
			Seconds(2.1f);
			Assert.True(GameObject.Find("PressAnyKey"));
			Engine.Press(KeyCode.Space);
			Engine.Step(3);
			Assert.Equal("MainMenuDemo", Application.loadedLevelName);
			Assert.False(GameClass.controlDisabled || GameObject.Find("BackgroundMusic(Clone)"));
			Clean();
		}
		finally { LanleLia.Demo.DemoManager.demo_mode = false; Engine.Release(KeyCode.Space); }
	}
}
