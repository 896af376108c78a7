/*
 * Plays level mechanics against the player rig that World.InLevel builds. Each test places props
 * with the Props helpers inside Engine.Build, moves the player onto them with Put, then checks
 * GameClass state, saved keys, trophies and HUD objects. All tests share the GameClass statics, so
 * each one sets the fields it relies on, such as energyActual or the power flags, right after
 * Level. Every test ends by requiring that Errors finds no logged error or exception.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Props;

// J10 damage, J12 barrels, J13 energy and collectibles: level objects built as the scene holds them, next to the player rig.
public class PlayerJobsTests
{
	// ---- helpers: level art as the scene holds it ----
	/// <summary>A level with the player at (0,0), the rig as the start builds it.</summary>
	static PlayerController Level() { return World.InLevel(); }

	/// <summary>
	/// Puts the player on the spot instead of walking him there. The position is set and the
	/// velocity zeroed so no earlier motion carries into the contact. The frames steps, 2 by
	/// default, let trigger and collision callbacks run before the asserts.
	/// </summary>
	static void Put(PlayerController p, float x, float y, int frames = 2)
	{
		p.transform.position = new Vector3(x, y, 0);
		p.thisRigidbody.velocity = Vector2.zero;
		Engine.Step(frames);
	}

	/// <summary>
	/// "rror" matches "Error" and "error" anywhere in a line, and "Exception" catches thrown
	/// exceptions. Joining with newlines lets a failed assert print every match.
	/// </summary>
	static string Errors() { return string.Join("\n", Engine.Log.Where(l => l.Contains("Exception") || l.Contains("rror"))); }

	// ---- J10 ----
	[Fact]
	public void J10_hazards_hurt_stun_fling_tick_and_kill()
	{
		PlayerController player = Level();
		GameClass.energyActual = 3;
		Engine.Build(() =>
		{
			// Four hazards stand 10 apart on y = 0: thorns at 10 (damage 0.5, stun 0.5), spikes at
			// 20 that fling with force 500, an acid circle of radius 2 at 30, and a killer door at
			// 40.
			Thorns(10, 0.5f, 0.5f);
			ColliderDamage c = Go("Spikes", 20, 0, typeof(ColliderDamage)).GetComponent<ColliderDamage>();
			Circle(c.gameObject, 1, false);
			c.playerDamage = 0.25f;
			c.playerFling = true;
			c.playerFlingForce = 500;
			DOTScript d = Go("Acid", 30, 0, typeof(DOTScript)).GetComponent<DOTScript>();
			Circle(d.gameObject, 2, true);
			d.playerDamage = 0.2f;
			d.dotTiming = 1.2f;
			d.canDot = true;
			Circle(Go("KillerDoor", 40, 0, typeof(KillerDoor)), 1, false);
		});
		Engine.Step();

		// a trigger hazard: energy down, no control for the stun time
		Put(player, 10, 0);
		// Worked: 3 − 0.5 from the thorns gives 2.5.
		Assert.Equal(2.5f, Energy, 3);
		Assert.True(GameClass.controlDisabled);
		// Forty frames end the stun. Thirty more pass before the next hazard, because a second hit
		// that comes too soon after one is ignored (see the shield test).
		Engine.Step(40);
		Assert.False(GameClass.controlDisabled);
		Engine.Step(30);

		// a solid hazard: energy down, flung away from it
		Put(player, 18.8f, 0);
		Assert.Equal(2.25f, Energy, 3);
		Assert.True(player.thisRigidbody.velocity.x < -1, "fling " + player.thisRigidbody.velocity);
		Engine.Step(70);

		// damage over time: a tick on entering and every dotTiming while inside, none once out
		Put(player, 30, 0, 3);
		Assert.Equal(2.05f, Energy, 3);
		Engine.Step(150);
		Assert.Equal(1.65f, Energy, 3);
		Put(player, 35, 0, 150);
		Assert.Equal(1.65f, Energy, 3);

		// the killer door: death, then the level reloads with half the energy
		Put(player, 39, 0);
		// The door kills outright and energy reads 0. Ninety frames cover the reload, after which
		// the player is alive with half of energyTotal.
		Assert.False(GameClass.alive);
		Assert.Equal(0f, Energy);
		Engine.Step(90);
		Assert.True(GameClass.alive);
		Assert.Equal(GameClass.energyTotal / 2, Energy);
		Assert.Equal("", Errors());
	}

	// ---- J12 ----
	static Barrel MakeBarrel(float x, float y, float aimX, float aimY)
	{
		// A barrel at (x, y) aims at a single marker at (aimX, aimY) with launch speed 10. One
		// AudioSource serves the rotate, shoot and enter sounds, and the Fire child's transform
		// also turns as the fire particle's rotation.
		GameObject g = Go("Barrel", x, y, typeof(AudioSource));
		Circle(g, 1, true);
		Barrel b = g.AddComponent<Barrel>();
		b.thisTransform = g.transform;
		b.aimTo = new[] { Go("Aim", aimX, aimY).transform };
		b.launchSpeed = 10;
		b.fireParticleRotation = Child<ParticleSystem>(g, "Fire").transform;
		b.fireParticle = b.fireParticleRotation.GetComponent<ParticleSystem>();
		b.attractParticle = Child<ParticleSystem>(g, "Attract");
		b.rotateSound = b.shootSound = b.enterSound = g.GetComponent<AudioSource>();
		return b;
	}

	/// <summary>
	/// One Cross press. Inside a barrel it fires; elsewhere it is the shield pulse, as the shield
	/// tests use it.
	/// </summary>
	static void Cross() { Commands.Press("Cross"); }

	[Fact]
	public void J12_a_barrel_holds_the_player_fires_him_along_its_aim_a_revert_sends_him_back_a_stop_lets_him_go()
	{
		PlayerController player = Level();
		Barrel up = null, right = null;
		Engine.Build(() =>
		{
			// The up barrel at (10,0) aims at (10,10), with a revert marker at (10,6) on that
			// path. The right barrel at (20,0) aims at (30,0), with a stop marker at (26,0) short
			// of the aim point.
			up = MakeBarrel(10, 0, 10, 10);
			Circle(Go("Revert", 10, 6, typeof(BarrelRevert)), 0.5f, true);
			right = MakeBarrel(20, 0, 30, 0);
			Circle(Go("Stop", 26, 0, typeof(BarrelStop)), 0.5f, true);
		});
		Engine.Step();

		// Touching the barrel snaps the player to its centre (10,0) and sets cantMove, so holding
		// the stick right leaves him exactly there.
		Put(player, 10, 0.8f);
		Assert.True(player.cantMove);
		Assert.Equal(up, player.barrel);
		Assert.Equal(new Vector3(10, 0, 0), player.transform.position);
		Commands.Hold("LeftStickHorizontal+");
		Assert.Equal(new Vector3(10, 0, 0), player.transform.position);

		// fired up, reverted at the marker, caught again by the same barrel
		Cross();
		Assert.Null(player.barrel);
		Assert.True(player.transform.position.y > 0.3f);
		Engine.Step(60);
		Assert.Equal(up, player.barrel);
		Assert.Equal(new Vector3(10, 0, 0), player.transform.position);

		// the other barrel fires right; the stop marker lets the player go where it stands
		Put(player, 20, 0);
		Assert.Equal(right, player.barrel);
		// Fired right, he ends exactly at the stop marker (26,0) with control back, and the stick
		// then carries him past 26.5.
		Cross();
		Engine.Step(60);
		Assert.False(player.cantMove);
		Assert.Equal(new Vector3(26, 0, 0), player.transform.position);
		Commands.Hold("LeftStickHorizontal+");
		Assert.True(player.transform.position.x > 26.5f);
		Assert.Equal("", Errors());
	}

	// ---- J13 ----
	/// <summary>A pooled effect or sound: a prefab outside the scene.</summary>
	static T Asset<T>(string name) where T : Component { return Engine.MakePrefab(new GameObject(name)).AddComponent<T>(); }

	/// <summary>
	/// A pooled flower: a 0.3 trigger circle and a FlowerPickUp whose explosion effect is itself a
	/// prefab.
	/// </summary>
	static Transform FlowerPrefab()
	{
		GameObject g = Engine.MakePrefab(new GameObject("Flower", typeof(ParticleSystem)));
		Circle(g, 0.3f, true);
		g.AddComponent<FlowerPickUp>().flowerExplosion = Asset<ParticleSystem>("FlowerExplosion");
		return g.transform;
	}

	/// <summary>
	/// Trophy numbers unlocked during a test are read from the trophy manager held by
	/// LanleLiaManager.
	/// </summary>
	static LanleLia.Trophy.TrophyManager Trophies { get { return LanleLia.LanleLiaManager.trophyManagerInstance; } }

	/// <summary>A super flower on its plant, a power-up and a sub-quest object, 10 units apart from x = 10.</summary>
	static void Collectibles()
	{
		// The kinematic body keeps the plant at (10,0). Its flowerNumber "1" matches the saved key
		// 1_0SuperFlower1 that J13 checks and the last test sets.
		GameObject plant = Go("SuperFlower", 10, 0, typeof(Rigidbody2D), typeof(SuperFlower));
		plant.GetComponent<Rigidbody2D>().isKinematic = true;
		SuperFlower flower = plant.GetComponent<SuperFlower>();
		flower.coll = Circle(plant, 0.5f, true);
		flower.thisRigidbody = plant.GetComponent<Rigidbody2D>();
		flower.cenere = Child<ParticleSystem>(plant, "Ash");
		flower.faville = Child<ParticleSystem>(plant, "Sparks");
		flower.plantAnim = Child<Animation>(plant, "Plant");
		flower.flowerExplosion = Asset<ParticleSystem>("BigExplosion");
		flower.clip = Asset<AudioSource>("FlowerClip").transform;
		flower.flowerNumber = "1";

		GameObject power = Go("PowerUp", 20, 0, typeof(PowerUp));
		Circle(power, 0.5f, true);
		power.GetComponent<PowerUp>().powerName = "Bomb";

		GameObject obj = Go("SubQuestObj", 30, 0, typeof(SubQuestObj));
		Circle(obj, 0.5f, true);
		SubQuestObj q = obj.GetComponent<SubQuestObj>();
		q.thisTransform = obj.transform;
		// Sub-quest 1 with number "1" matches the key 1_0SubQuestObj1 the last test saves. Its one
		// tetris piece starts hidden.
		q.subQuestNumber = 1;
		q.number = "1";
		q.tetrisPiece = new[] { Child<Transform>(obj, "Piece1").gameObject };
		q.tetrisPiece[0].SetActive(false);
		q.clip = Asset<AudioSource>("ObjClip").transform;
		q.objGetParticle = Asset<ParticleSystem>("ObjParticle").transform;
	}

	[Fact]
	public void J13_a_crate_gives_flowers_a_super_flower_a_piece_a_power_up_its_power_and_a_sub_quest_object_counts()
	{
		PlayerController player = Level();
		// Energy 2.8 lets the three crate flowers hit the cap of 3. bigFlowerCount 2 makes the
		// super flower the third piece. turbo is on so Square can break the crate.
		GameClass.energyActual = 2.8f;
		GameClass.bigFlowerCount = 2;
		GameClass.turbo = true;
		FlowerContainerCrack crack = null;
		GameObject crate = null;
		Engine.Build(() =>
		{
			// a crate: an enemy whose Hit opens it, cracks it and drops energy flowers
			crate = Go("Crate", 0, 3, typeof(Animation));
			crate.GetComponent<Animation>().clip = new AnimationClip { name = "Open" };
			Circle(crate, 1, false);
			EnemyScript e = crate.AddComponent<EnemyScript>();
			e.thisTransform = crate.transform;
			e.targetTag = "Player";
			// With health 1 and turboDamage 1, a single turbo hit kills the crate. Its deadDelay
			// of 0.5 passes before it is gone, while the Open animation still plays.
			e.health = 1;
			e.deadDelay = 0.5f;
			e.turboDamage = 1;
			e.enemyMesh = new Renderer[0];
			FlowerContainerNew box = crate.AddComponent<FlowerContainerNew>();
			box.thisTransform = crate.transform;
			box.spawnEnergyPrefab = FlowerPrefab();
			// spawnEnergyNumber 3 matches the three active pickups asserted once the crate is
			// gone.
			box.spawnEnergyNumber = 3;
			box.spawnEnergyQuad = new Vector2(0.2f, 0.2f);
			crack = crate.AddComponent<FlowerContainerCrack>();
			crack.cassaNormal = Child<Transform>(crate, "Normal").gameObject;
			crack.cassaBreakOne = Child<Transform>(crate, "BreakOne").gameObject;
			crack.cassaBreakTwo = Child<Transform>(crate, "BreakTwo").gameObject;
			crack.cassaBreakOne.SetActive(false);
			crack.cassaBreakTwo.SetActive(false);
			crate.AddComponent<FlowerContainer>().incrinatura = new[] { crack.cassaBreakOne, crack.cassaBreakTwo };

			Collectibles();
		});
		Engine.Step();

		// turbo into the crate: it opens, cracks and drops three flowers; each gives a share of the total, up to the total
		Commands.Press("Square");
		Engine.Step(5);
		Assert.False(crack.cassaNormal.activeSelf);
		Assert.True(crack.cassaBreakOne.activeSelf || crack.cassaBreakTwo.activeSelf);
		Assert.True(crate.GetComponent<Animation>().isPlaying);
		Engine.Step(30);
		Assert.Null(GameObject.Find("Crate"));
		Assert.Equal(3, Engine.All<FlowerPickUp>().Count(f => f.gameObject.activeSelf));
		// Moving onto the crate's old spot collects all three flowers. 2.8 plus their shares stops
		// at 3, not above it.
		Put(player, 0, 3);
		Assert.Equal(0, Engine.All<FlowerPickUp>().Count(f => f.gameObject.activeSelf));
		Assert.Equal(3f, Energy);

		// the third piece of a super flower: one more energy, full energy, the pieces shown, saved, trophy and stats
		Put(player, 10, 0);
		Assert.Null(GameObject.Find("SuperFlower"));
		Assert.Equal(4f, GameClass.energyTotal);
		Assert.Equal(4f, Energy);
		Assert.Equal(0, GameClass.bigFlowerCount);
		Assert.Equal(1, GameClass.bigFlowerTotal);
		Assert.True(GameObject.Find("FlowerPiece0").activeSelf);
		Assert.True(SaveClass.Check("1_0SuperFlower1"));
		Assert.Contains(25, Trophies.unlocked);

		// a power-up: the power, saved, its trophy
		Put(player, 20, 0);
		Assert.True(GameClass.bomb);
		Assert.Equal(1, SaveClass.GetInt("Bomb"));
		Assert.Contains(16, Trophies.unlocked);
		Assert.Null(GameObject.Find("PowerUp"));

		// a sub-quest object: carried, counted as a mystery object, shown on the HUD
		Put(player, 30, 0);
		Assert.Equal(1, GameClass.subQuestObj);
		Assert.Equal(1, GameClass.mysteryObjects);
		Assert.True(GameObject.Find("Mystery").activeSelf);
		Assert.Equal("x 1", GameObject.Find("MysteryNumber").GetComponent<TextMesh>().text);
		Assert.Contains(26, Trophies.unlocked);
		// After 320 frames the Mystery icon is hidden again. It is reached through the HUD's
		// children because GameObject.Find skips inactive objects.
		Engine.Step(320);
		Assert.False(GameObject.Find("HUD").transform.Find("Mystery").gameObject.activeSelf);
		Assert.Equal("", Errors());
	}

	// ---- the rules these rest on ----
	static TriggerDamage Thorns(float x, float damage, float stunTime)
	{
		// A radius-1 trigger. Stun is on only for a positive stunTime, so 0 makes a hit without
		// stun.
		TriggerDamage t = Go("Thorns", x, 0, typeof(TriggerDamage)).GetComponent<TriggerDamage>();
		Circle(t.gameObject, 1, true);
		t.playerDamage = damage;
		t.playerStun = stunTime > 0;
		t.playerStunTime = stunTime;
		return t;
	}

	[Fact]
	public void Shield_pulse_and_static_shield_take_the_hit_and_a_hit_spares_the_player_for_a_second()
	{
		PlayerController player = Level();
		// Both shield flags are owned. The rig's static shield prefab grows to scale 2, with timer
		// 10.
		GameClass.energyActual = 3;
		GameClass.shield = GameClass.staticShield = true;
		Engine.Build(() =>
		{
			Thorns(10, 0.5f, 0);
			StaticShield s = Engine.MakePrefab(new GameObject("StaticShield")).AddComponent<StaticShield>();
			s.endScale = Vector3.one * 2;
			s.timer = 10;
			s.explosionParticle = Asset<ParticleSystem>("ShieldExplosion");
			player.staticShieldPrefab = s.transform;
		});
		// The pulse is raised first, so the thorns' 0.5 hit is absorbed and energy stays 3.
		Cross();
		Put(player, 10, 0);
		Assert.Equal(3f, Energy);

		// the pulse again while it is up: a static shield, which takes the next hit and is gone
		Put(player, 0, 0, 60);
		// The second Cross, sent while the pulse is still up, raises the static shield. It takes
		// the thorns' hit and is destroyed, so Unity's null check on it fails.
		Cross();
		Cross();
		Assert.True(player.staticShield.gameObject.activeSelf);
		Engine.Step(30);
		Put(player, 10, 0);
		Assert.Equal(3f, Energy);
		Assert.False(player.staticShield);

		// unshielded: hurt, then spared for a second
		Put(player, 0, 0, 60);
		// Unshielded: 3 − 0.5 = 2.5. Touching again after only 2 frames costs nothing; after a
		// 60-frame wait it costs another 0.5.
		Put(player, 10, 0);
		Assert.Equal(2.5f, Energy);
		Put(player, 0, 0);
		Put(player, 10, 0);
		Assert.Equal(2.5f, Energy);
		Put(player, 0, 0, 60);
		Put(player, 10, 0);
		Assert.Equal(2f, Energy);
		Assert.Equal("", Errors());
	}


	[Fact]
	public void Stun_and_ice_block_stop_the_stick_and_the_powers_until_their_time_is_up()
	{
		PlayerController player = Level();
		GameClass.energyActual = 3;
		GameClass.shield = true;
		Engine.Build(() =>
		{
			// The thorns do no damage but stun with stunTime 1. The ice is a 3D body with the
			// older collider-damage script: damage 0.25, playerBlock 2.
			Thorns(10, 0, 1);
			GameObject ice = Go("Ice", 20, 0, typeof(Rigidbody), typeof(SphereCollider), typeof(ColliderDamage_old));
			ice.GetComponent<Rigidbody>().useGravity = false;
			ColliderDamage_old d = ice.GetComponent<ColliderDamage_old>();
			d.playerDamage = 0.25f;
			d.playerBlock = 2;
		});
		Engine.Step();
		// One check of control. Holding left for 10 frames must move the player more than 0.05
		// only when he is free, and Cross must raise the shield only when he is free. Sixty frames
		// then pass before the next check.
		Action<bool> moves = free =>
		{
			float x = player.transform.position.x;
			Commands.Hold("LeftStickHorizontal-", 10);
			Assert.Equal(free, player.transform.position.x < x - 0.05f);
			Cross();
			Assert.Equal(free, player.shieldActive);
			Engine.Step(60);
		};

		// The zero-damage thorns leave energy at 3. The first check falls inside the stun and the
		// second after it.
		Put(player, 10, 0);
		Assert.Equal(3f, Energy);
		moves(false);
		moves(true);

		// At 19.5 the player touches the ice at 20: 3 − 0.25 = 2.75, and blockTimer starts near 2.
		// Control returns only after one check plus 60 more frames.
		Put(player, 19.5f, 0);
		Assert.Equal(2.75f, Energy);
		Assert.Equal(2f, player.blockTimer, 1);
		moves(false);
		Engine.Step(60);
		moves(true);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void Energy_pickups_stop_at_the_total_the_recharger_refills_while_inside_and_an_evil_flower_hurts()
	{
		PlayerController player = Level();
		GameClass.energyActual = 1;
		Transform evil = null;
		Engine.Build(() =>
		{
			GameObject light = Go("LightFlower", 10, 0, typeof(LightFlowerDef2));
			Circle(light, 0.5f, true);
			light.GetComponent<LightFlowerDef2>().flowerExplosion = Asset<ParticleSystem>("LightExplosion");
			Circle(Go("Recharger", 20, 0, typeof(EnergyRecharger)), 1, true);
			GameObject e = Engine.MakePrefab(new GameObject("EvilFlower", typeof(ParticleSystem)));
			Circle(e, 0.3f, true);
			e.AddComponent<FlowerPickUpEvil>().flowerExplosion = Asset<ParticleSystem>("EvilExplosion");
			evil = e.transform;
		});
		Put(player, 10, 0);
		// The light flower adds three base pickups, 1 + 3 × energyPickUpBaseValue, and removes
		// itself.
		Assert.Equal(1 + GameClass.energyPickUpBaseValue * 3, Energy, 4);
		Assert.Null(GameObject.Find("LightFlower"));

		// The recharger at 20 refills while the player stays inside: partly after 30 frames, fully
		// to 3 after 120 more. Outside it, energy set to 2 stays at 2.
		Put(player, 20, 0, 30);
		Assert.InRange(Energy, 1.5f, 2.9f);
		Engine.Step(120);
		Assert.Equal(3f, Energy);
		Put(player, 0, 0, 60);
		GameClass.energyActual = 2;
		Engine.Step(60);
		Assert.Equal(2f, Energy);

		// The evil flower comes from EssentialParticlePool. Touching it costs 2 − 1.7 = 0.3,
		// disables control and leaves no evil flower active.
		PoolManager.Pools["EssentialParticlePool"].Spawn(evil, new Vector3(30, 0, 0), Quaternion.identity);
		Put(player, 30, 0);
		Assert.Equal(1.7f, Energy, 3);
		Assert.True(GameClass.controlDisabled);
		Assert.DoesNotContain(Engine.All<FlowerPickUpEvil>(), f => f.gameObject.activeSelf);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void Light_flowers_of_the_3D_era_put_out_their_light_once_the_player_touches_them()
	{
		PlayerController player = Level();
		LightFlowerDef def = null;
		GameObject plain = null;
		Engine.Build(() =>
		{
			GameObject g = Go("LightFlowerDef", 10, 0, typeof(LightFlowerDef));
			g.AddComponent<SphereCollider>().isTrigger = true;
			def = g.GetComponent<LightFlowerDef>();
			def.flowerParticles = Child<Transform>(g, "Particles").gameObject;
			def.mainLight = Child<Transform>(g, "MainLight").gameObject;
			def.smallLight = Child<Transform>(g, "SmallLight").gameObject;
			def.flowerExplosion = Asset<ParticleSystem>("DefExplosion");
			plain = Go("LightFlower", 20, 0, typeof(LightFlower));
			plain.AddComponent<SphereCollider>().isTrigger = true;
			plain.GetComponent<LightFlower>().mainLight = Child<Transform>(plain, "MainLight").gameObject;
		});
		Engine.Step();
		// The small light starts off. A touch turns the main light off and the small light on,
		// stops the particles and spawns one DefExplosion. A second touch spawns no further
		// explosion.
		Assert.False(def.smallLight.activeSelf);
		Put(player, 10, 0);
		Assert.False(def.mainLight.activeSelf);
		Assert.True(def.smallLight.activeSelf);
		Assert.False(def.particlesActive);
		Assert.Single(Engine.All<ParticleSystem>(), p => p.name.StartsWith("DefExplosion"));
		Put(player, 0, 0);
		Put(player, 10, 0);
		Assert.Single(Engine.All<ParticleSystem>(), p => p.name.StartsWith("DefExplosion"));

		// A plain LightFlower only puts out its main light.
		Put(player, 20, 0);
		Assert.False(plain.GetComponent<LightFlower>().mainLight.activeSelf);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void A_trophy_collider_unlocks_once_the_shield_pushes_herbs_and_the_left_shoulder_shows_every_counter()
	{
		PlayerController player = Level();
		GameClass.shield = true;
		// The counters give the left-shoulder HUD values to show: 2 keys, 3 mystery objects and 1
		// flower piece.
		GameClass.doorKeys = 2;
		GameClass.mysteryObjects = 3;
		GameClass.bigFlowerCount = 1;
		HerbScript herb = null;
		Engine.Build(() =>
		{
			GameObject t = Go("Trophy", 10, 0, typeof(TrophyUnlockCollider));
			Circle(t, 1, true);
			t.GetComponent<TrophyUnlockCollider>().trophyNumber = 7;
			GameObject h = Go("Herb", 2, 0, typeof(Rigidbody2D), typeof(HerbScript));
			h.GetComponent<Rigidbody2D>().gravityScale = 0;
			Circle(h, 0.3f, false);
			herb = h.GetComponent<HerbScript>();
			herb.thisTransform = h.transform;
			herb.thisRigidBody = h.GetComponent<Rigidbody2D>();
			herb.herbSound = new[] { Asset<AudioSource>("HerbSound").transform };
		});
		Engine.Step();
		// The herb sound prefab sits at the origin before any bump.
		Assert.Equal(Vector3.zero, herb.herbSound[0].position);

		// the shield's pulse pushes the herb away from the player; bumping it plays a rustle from the herb pool
		Cross();
		// The herb at x = 2 lies within the pulse's reach; 10 frames later it must be past 2.05.
		Engine.Step(10);
		Assert.True(herb.transform.position.x > 2.05f, "herb at " + herb.transform.position);
		Put(player, herb.transform.position.x - 0.5f, 0);
		Assert.Single(Engine.All<AudioSource>(), a => a.name.StartsWith("HerbSound"));

		// Entering the trophy collider twice must unlock trophy 7 only once, since Assert.Single
		// fails on a duplicate.
		Put(player, 10, 0);
		Put(player, 0, 0);
		Put(player, 10, 0);
		Assert.Single(Trophies.unlocked, n => n == 7);

		// Q stands in for the left shoulder. While it is held, the HUD shows the key and mystery
		// counts and one full flower piece per bigFlowerCount, and UpdateKeyHUD refreshes the key
		// count. On release these objects are hidden, so Find returns null.
		Engine.Press(KeyCode.Q);
		Engine.Step();
		Assert.Equal("x 2", GameObject.Find("KeyNumber").GetComponent<TextMesh>().text);
		Assert.Equal("x 3", GameObject.Find("MysteryNumber").GetComponent<TextMesh>().text);
		Assert.True(GameObject.Find("FlowerPieceFull1").activeSelf);
		Assert.Null(GameObject.Find("FlowerPieceFull2"));
		GameClass.doorKeys = 3;
		player.UpdateKeyHUD();
		Assert.Equal("x 3", GameObject.Find("KeyNumber").GetComponent<TextMesh>().text);
		Engine.Release(KeyCode.Q);
		Engine.Step();
		Assert.Null(GameObject.Find("KeyNumber"));
		Assert.Null(GameObject.Find("Mystery"));
		Assert.Equal("", Errors());
	}

	[Fact]
	public void Collected_flowers_powers_and_sub_quest_objects_stay_collected_and_the_power_comes_back_with_the_save()
	{
		World.InLevel();
		// Keys for the bomb, super flower 1 and sub-quest object 1 are saved before 1_0 reloads.
		// The bomb flag comes back from the save, and each collectible built afterwards is gone
		// within two frames.
		SaveClass.SetInt("Bomb", 1);
		SaveClass.SetInt("1_0SuperFlower1", 1);
		SaveClass.SetInt("1_0SubQuestObj1", 1);
		Application.LoadLevel("1_0");
		Engine.Step(3);
		Assert.True(GameClass.bomb);
		Engine.Build(Collectibles);
		Engine.Step(2);
		Assert.Null(GameObject.Find("SuperFlower"));
		Assert.Null(GameObject.Find("PowerUp"));
		Assert.Null(GameObject.Find("SubQuestObj"));
		Assert.Equal("", Errors());
	}
}
