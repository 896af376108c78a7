/*
 * Checks each player power against the rig from World.InLevel. Press sends one named button, props
 * are built inside Engine.Build, and results are read from the player, GameClass flags, physics
 * velocities and the pooled objects Engine.All finds. A power does nothing until its GameClass
 * flag is set directly or through SetPowerUp, which the first test checks by pressing every button
 * beforehand. NoErrors fails on any log line starting with Error or Exception.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Props;

public class PowerTests
{
	// ---- the player's power prefabs and level props, as the rig and the scenes would hold them ----
	/// <summary>A level: the rig holds the bomb, static shield and turbo trail prefabs.</summary>
	static PlayerController InLevelWithPowerPrefabs() { return World.InLevel(); }

	/// <summary>
	/// A weightless crate that ExplosionManager pushes with forceShield 5 for the shield pulse and
	/// forceExplosion 10 for a bomb. The last test reads exactly those speeds back.
	/// </summary>
	static Rigidbody2D Crate(Vector3 at)
	{
		GameObject go = new GameObject("Crate", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(ExplosionManager));
		go.transform.position = at;
		go.GetComponent<Rigidbody2D>().gravityScale = 0;
		ExplosionManager m = go.GetComponent<ExplosionManager>();
		m.forceShield = 5;
		m.forceExplosion = 10;
		return go.GetComponent<Rigidbody2D>();
	}

	static void Press(string action) { Commands.Press(action); }

	static void NoErrors() { Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error") || l.StartsWith("Exception")); }

	[Fact]
	public void J11_each_owned_power_works_from_its_button_and_none_without_it()
	{
		PlayerController p = InLevelWithPowerPrefabs();
		Rigidbody2D crate = null;
		Engine.Build(() => crate = Crate(new Vector3(2, 0, 0)));
		Vector3 start = p.transform.position;
		foreach (string button in new[] { "Cross", "Circle", "Square", "Triangle", "RightShoulder" }) Press(button);
		Assert.Empty(Engine.All<PlayerBomb>());
		Assert.False(p.pulsing || p.turboActive || PlayerController.isDisguised);
		Assert.Equal(start, p.transform.position);
		Assert.Equal(Vector2.zero, crate.velocity);

		// SetPowerUp grants each named power; the static shield flag is set separately.
		foreach (string power in new[] { "Shield", "Bomb", "Turbo", "Blink", "Disguise" }) GameClass.SetPowerUp(power);
		GameClass.staticShield = true;
		// The pulse pushes the crate at x = 2 toward +x. A second Cross during the pulse raises
		// the static shield, which absorbs a DoDamage of 1 and is then destroyed.
		Press("Cross");
		Assert.True(p.shieldActive);
		Assert.True(crate.velocity.x > 0);
		Press("Cross");
		Assert.True(p.staticShield.gameObject.activeSelf);
		Engine.Step(30);
		float energy = GameClass.energyActual;
		p.DoDamage(1, Vector3.zero, false, 0, false, 0);
		Assert.Equal(energy, GameClass.energyActual);
		Assert.Null(p.staticShield);

		// A fresh crate 2 units to the left of the player. Circle lays one bomb, making bombCount
		// 1.
		Engine.Build(() => crate = Crate(p.transform.position + new Vector3(-2, 0, 0)));
		Press("Circle");
		PlayerBomb bomb = Engine.All<PlayerBomb>().Single();
		Assert.Equal(1, p.bombCount);
		p.transform.position += Vector3.right; // the aim line runs from the bomb away from the ship, up to the crate
		Engine.Step();
		Assert.Equal(1.5f, bomb.aimLine.GetPosition(1).magnitude, 2);
		// Sixty frames after laying, the bomb has exploded and left the scene's active set, the
		// count is back to 0, and the crate to the left is pushed toward −x.
		Engine.Step(59);
		Assert.False(bomb.gameObject.activeSelf);
		Assert.Equal(0, p.bombCount);
		Assert.True(crate.velocity.x < 0);
		Assert.Contains(Engine.All<ParticleSystem>(), e => e.name.StartsWith("BombExplosion"));

		// Turbo starts a trail that follows the player. After 40 frames turbo is over with the
		// player above y = 3, and 130 frames later the trail is inactive.
		Press("Square");
		Assert.True(p.turboActive);
		Trail trail = Engine.All<Trail>().Single();
		Assert.True(trail.follow);
		Engine.Step(40);
		Assert.False(p.turboActive);
		Assert.True(p.transform.position.y > 3);
		Engine.Step(130);
		Assert.False(trail.gameObject.activeSelf);

		Vector3 before = p.transform.position;
		// Blink jumps about 4 up, checked within 3.9 to 4.5.
		Press("Triangle");
		Assert.InRange(p.transform.position.y - before.y, 3.9f, 4.5f);

		Press("RightShoulder");
		Assert.True(PlayerController.isDisguised);

		// A SuperCharge trigger placed on the player. Within 3 frames it grants superCharged and
		// multiBomb, refills energy from 1 to energyTotal and is removed. Four Circle presses then
		// leave three active bombs.
		Engine.Build(() =>
		{
			SuperCharge charge = new GameObject("SuperCharge", typeof(CircleCollider2D), typeof(SuperCharge)).GetComponent<SuperCharge>();
			charge.GetComponent<CircleCollider2D>().isTrigger = true;
			charge.transform.position = p.transform.position;
			charge.powerName = "SuperCharge";
			charge.pickUpParticle = Burst("SuperChargeParticle");
			charge.powerSound = Asset("SuperChargeSound", typeof(AudioSource)).transform;
		});
		GameClass.energyActual = 1;
		Engine.Step(3);
		Assert.True(GameClass.superCharged && GameClass.multiBomb);
		Assert.Equal(GameClass.energyTotal, GameClass.energyActual);
		Assert.Empty(Engine.All<SuperCharge>());
		for (int i = 0; i < 4; i++) Press("Circle");
		Assert.Equal(3, Engine.All<PlayerBomb>().Count(b => b.gameObject.activeSelf));
		NoErrors();
	}

	[Fact]
	public void Turbo_passes_a_membrane_and_breaks_a_turbo_wall_which_the_stick_and_bombs_do_not()
	{
		PlayerController p = InLevelWithPowerPrefabs();
		GameClass.turbo = GameClass.bomb = true;
		Membranal membrane = null;
		Destructable wall = null;
		Engine.Build(() =>
		{
			// The membrane is a 10 × 0.5 trigger at y = 3 with effector force 60. The wall at y =
			// 13 has life 2 and destroyWithTurbo set.
			GameObject go = new GameObject("Membranal", typeof(BoxCollider2D), typeof(AreaEffector2D), typeof(Animation), typeof(Membranal));
			go.transform.position = new Vector3(0, 3, 0);
			go.GetComponent<BoxCollider2D>().isTrigger = true;
			go.GetComponent<BoxCollider2D>().size = new Vector2(10, 0.5f);
			membrane = go.GetComponent<Membranal>();
			membrane.thisTransform = go.transform;
			membrane.eff = go.GetComponent<AreaEffector2D>();
			membrane.eff.forceMagnitude = 60;
			membrane.wallAnim = go.GetComponent<Animation>();
			membrane.target = new GameObject("Target").transform;
			membrane.target.SetParent(go.transform, false);
			membrane.membranalAudioStop = Part<AudioSource>(go, "AudioStop");
			membrane.membranalAudioPass = Part<AudioSource>(go, "AudioPass");
			membrane.membranalSplash = Burst("MembranalSplash");

			wall = new GameObject("Wall", typeof(BoxCollider2D), typeof(MeshRenderer), typeof(Destructable)).GetComponent<Destructable>();
			wall.transform.position = new Vector3(0, 13, 0);
			wall.GetComponent<BoxCollider2D>().size = new Vector2(10, 1);
			wall.life = 2;
			wall.destroyWithTurbo = true;
			wall.explosions = new[] { Part<ParticleSystem>(wall.gameObject, "WallExplosion") };
			wall.explosionAudio = Asset("WallSound", typeof(AudioSource)).transform;
			wall.influencedObjects = new GameObject[0];
		});
		// Holding up for 90 frames leaves the player between 1 and 3, below the membrane. Turbo
		// then carries him past 3.75 and plays the membrane's animation.
		Commands.Hold("LeftStickVertical+", 90);
		Assert.InRange(p.transform.position.y, 1, 3);
		Press("Square");
		Engine.Step(40);
		Assert.True(p.transform.position.y > 3.75f);
		Assert.True(membrane.wallAnim.isPlaying);
		// A bomb leaves the wall standing. A turbo breaks it, and its WallSound is spawned.
		Press("Circle");
		Engine.Step(60);
		Assert.True(wall);
		Press("Square");
		Engine.Step(40);
		Assert.False(wall);
		Assert.Contains(Engine.All<AudioSource>(), a => a.name.StartsWith("WallSound"));
		NoErrors();
	}

	[Fact]
	public void Bombs_keep_their_limit_a_BombExplode_zone_blocks_and_bursts_them_and_a_BombDeflect_sends_one_back()
	{
		PlayerController p = InLevelWithPowerPrefabs();
		GameClass.bomb = GameClass.shield = true;
		// The second Circle press while a bomb is out is refused, so only one bomb exists, and it
		// is gone after 60 frames.
		Press("Circle");
		Press("Circle");
		PlayerBomb bomb = Engine.All<PlayerBomb>().Single();
		Engine.Step(60);
		Assert.False(bomb.gameObject.activeSelf);

		BombExplode zone = null;
		Engine.Build(() =>
		{
			// A radius-20 zone around the origin sets bombBlocked and stops laying; moved away,
			// the block lifts. Shrunk to 0.1 and put on a live bomb, it bursts the bomb and the
			// count returns to 0.
			zone = new GameObject("BombExplode", typeof(CircleCollider2D), typeof(BombExplode)).GetComponent<BombExplode>();
			zone.GetComponent<CircleCollider2D>().isTrigger = true;
			zone.GetComponent<CircleCollider2D>().radius = 20;
		});
		Engine.Step(2);
		Press("Circle");
		Assert.True(p.bombBlocked);
		Assert.False(bomb.gameObject.activeSelf);
		zone.transform.position = new Vector3(0, -50, 0);
		Engine.Step(2);
		Assert.False(p.bombBlocked);
		Press("Circle");
		Assert.True(bomb.gameObject.activeSelf);
		zone.GetComponent<CircleCollider2D>().radius = 0.1f;
		zone.transform.position = bomb.transform.position;
		Engine.Step(2);
		Assert.False(bomb.gameObject.activeSelf);
		Assert.Equal(0, p.bombCount);
		Object.Destroy(zone.gameObject);
		Engine.Step();

		// Cross after Circle turns the bomb into a missile with a following trail. A BombDeflect 4
		// units ahead along its velocity reverts it, and energy ends exactly 1 lower.
		Press("Circle");
		Press("Cross");
		Assert.True(bomb.missile);
		Assert.True(Engine.All<TrailBomb>().Single().follow);
		float energy = GameClass.energyActual;
		Engine.Build(() =>
		{
			BombDeflect deflect = new GameObject("BombDeflect", typeof(CircleCollider2D), typeof(BombDeflect)).GetComponent<BombDeflect>();
			deflect.GetComponent<CircleCollider2D>().isTrigger = true;
			deflect.transform.position = bomb.transform.position + (Vector3)bomb.thisRigidbody.velocity.normalized * 4;
		});
		Engine.Step(15);
		Assert.True(bomb.reverted);
		Engine.Step(30);
		Assert.False(bomb.gameObject.activeSelf);
		Assert.Equal(energy - 1, GameClass.energyActual);
		NoErrors();
	}

	// A Forma cube looking at target, standing still (no speeds), seeing the player and the Default layer.
	static FormaCube FormaCube(Vector3 at, Vector3 target)
	{
		// navPoints holds only its own transform and no speeds are set, so the cube stays in
		// place. Both eye materials are built with a null shader and only compared by reference.
		GameObject go = new GameObject("FormaCube", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(MeshRenderer), typeof(EnemyScript), typeof(FormaCube));
		go.layer = LevelScene.EnemyLayer;
		go.transform.position = at;
		go.transform.rotation = Quaternion.LookRotation(target - at);
		go.GetComponent<Rigidbody2D>().gravityScale = 0;
		EnemyScript e = go.GetComponent<EnemyScript>();
		e.targetTag = "Player";
		e.thisTransform = go.transform;
		e.thisRigidbody = go.GetComponent<Rigidbody2D>();
		FormaCube c = go.GetComponent<FormaCube>();
		c.linktoEnemyScript = e;
		c.formaTransform = go.transform;
		c.navPoints = new[] { go.transform };
		c.otherFormas = new FormaCube[0];
		c.attackCollider = new GameObject("AttackCollider");
		c.attackParticles = Part<ParticleSystem>(go, "AttackParticles");
		c.eye = go.GetComponent<MeshRenderer>();
		c.evilEyeMat = new Material((Shader)null);
		c.followEyeMat = new Material((Shader)null);
		c.layerToTestPlayerOnly = 1 << LevelScene.PlayerLayer;
		c.layerToTestPlayer = 1 | c.layerToTestPlayerOnly;
		c.playerDistanceFlee = 50;
		CubeTrail trail = Asset("CubeTrail", typeof(CubeTrail)).GetComponent<CubeTrail>();
		trail.thisTransform = trail.transform;
		c.cubeTrails = trail.transform;
		return c;
	}

	[Fact]
	public void Blink_is_refused_while_its_target_is_in_a_wall_and_a_FormaCube_ignores_the_player_while_disguised()
	{
		PlayerController p = InLevelWithPowerPrefabs();
		GameClass.blink = GameClass.disguise = true;
		GameObject wall = null;
		Engine.Build(() =>
		{
			wall = new GameObject("Wall", typeof(BoxCollider));
			wall.transform.position = new Vector3(0, 4, 0);
		});
		// A 3D BoxCollider at (0,4), where the blink would land, refuses it and the player stays
		// at the origin. With the box moved away, the blink lands exactly at (0,4).
		Engine.Step(3);
		Press("Triangle");
		Assert.False(p.isBlink);
		Assert.Equal(Vector3.zero, p.transform.position);
		wall.transform.position = new Vector3(50, 0, 0);
		Engine.Step(3);
		Press("Triangle");
		Assert.Equal(new Vector3(0, 4, 0), p.transform.position);

		// disguiseTime is 1, and the cube at (8,4) starts looking away. Disguised, the player is
		// followed as a friend. Turned to face him, the cube stays unalerted for 30 frames and is
		// alerted with the evil eye by 90.
		p.disguiseTime = 1;
		FormaCube cube = null;
		Engine.Build(() => cube = FormaCube(new Vector3(8, 4, 0), new Vector3(9, 4, 0)));
		Press("RightShoulder");
		Assert.True(cube.followPlayerFriendly);
		cube.transform.rotation = Quaternion.LookRotation(p.transform.position - cube.transform.position);
		Engine.Step(30);
		Assert.False(cube.alerted);
		Engine.Step(60);
		Assert.True(cube.alerted);
		Assert.Same(cube.evilEyeMat, cube.eye.sharedMaterial);
		NoErrors();
	}

	[Fact]
	public void Shield_and_bomb_push_props_by_their_own_force_and_a_BombDetector_tells_its_active_child_which_hit_it()
	{
		// The pulse gives the crate at +2 exactly (5,0), its forceShield, and the detector at −2
		// moves its active child to shieldPosition. With the child inactive, the bomb pushes the
		// crate at about 10 and the child keeps its place.
		PlayerController p = InLevelWithPowerPrefabs();
		GameClass.shield = GameClass.bomb = true;
		Rigidbody2D crate = null;
		BombDetectorReceiver child = null;
		Engine.Build(() =>
		{
			crate = Crate(new Vector3(2, 0, 0));
			BombDetector detector = new GameObject("Detector", typeof(BoxCollider2D), typeof(BombDetector)).GetComponent<BombDetector>();
			detector.transform.position = new Vector3(-2, 0, 0);
			child = Part<BombDetectorReceiver>(detector.gameObject, "Child");
			child.shieldPosition = V(0, 1);
			child.bombPosition = V(0, -1);
			detector.obj = new[] { child.gameObject };
		});
		Press("Cross");
		Assert.Equal(new Vector2(5, 0), crate.velocity);
		Assert.Equal(V(0, 1), child.transform.localPosition);
		crate.velocity = Vector2.zero;
		child.gameObject.SetActive(false);
		Engine.Step(60);
		Press("Circle");
		Engine.Step(60);
		Assert.InRange(crate.velocity.magnitude, 9.9f, 10.1f);
		Assert.Equal(V(0, 1), child.transform.localPosition);
		NoErrors();
	}
}
