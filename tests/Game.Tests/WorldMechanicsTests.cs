/*
 * Builds level objects by hand inside a booted level, setting each script's fields the way a scene
 * would, then drives them with the player's bomb or by moving bodies into their triggers. The
 * checks cover door heights, lights, sounds, key counts and saved values. Each door is named after
 * its x, and Opened finds it by that name. Each test loads a level, adds its objects inside
 * Engine.Build, then alternates placing or bombing with Engine.Step, so every assert depends on
 * the frame counts given before it.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// J17 switches, J18 keys, J20 puzzles: objects built as the level holds them (doors "Door<x>" open 3 up), bombed or entered.
public class WorldMechanicsTests
{
	static GameObject Go(string name, float x, float y, params Type[] types)
	{
		GameObject go = new GameObject(name, types);
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}
	/// <summary>
	/// T is added first and the extra types after it; Make&lt;LavaCola&gt;("LavaCola", 104, 0)
	/// returns the LavaCola on a new object at (104, 0).
	/// </summary>
	static T Make<T>(string name, float x, float y, params Type[] more) where T : Component { return Go(name, x, y, more.Prepend(typeof(T)).ToArray()).GetComponent<T>(); }
	/// <summary>
	/// A solid 2D box of default size, named after its type, so a lookup by name cannot tell two
	/// objects of one kind apart.
	/// </summary>
	static T Hittable<T>(float x, float y = 0) where T : Component { return Make<T>(typeof(T).Name, x, y, typeof(BoxCollider2D)); }
	static T Trigger<T>(float x, float size = 1) where T : Component
	{
		T t = Hittable<T>(x);
		t.GetComponent<BoxCollider2D>().isTrigger = true;
		// The trigger is square: size 2 gives a 2 by 2 area, so a point counts as inside within 1
		// unit of the centre on each axis.
		t.GetComponent<BoxCollider2D>().size = Vector2.one * size;
		return t;
	}
	static T Part<T>(Component parent, string name) where T : Component
	{
		GameObject go = new GameObject(name, typeof(T));
		go.transform.SetParent(parent.transform, false);
		// Particle systems and sounds are kept from playing on awake, so isPlaying in the asserts
		// reflects only what the scripts start; each sound also gets a one-second clip named after
		// its child.
		if (go.GetComponent<T>() is ParticleSystem ps) ps.playOnAwake = false;
		if (go.GetComponent<T>() is AudioSource a) { a.playOnAwake = false; a.clip = Clip(name); }
		return go.GetComponent<T>();
	}
	/// <summary>
	/// Every GameObject already has a Transform, so Part&lt;Transform&gt; returns the new child's
	/// transform, and this hands back its object.
	/// </summary>
	static GameObject Child(Component parent, string name) { return Part<Transform>(parent, name).gameObject; }
	static Transform Fx(string name) { return Engine.MakePrefab(new GameObject(name, typeof(ParticleSystem))).transform; }
	/// <summary>
	/// Goes through dynamic because the switch types share no base class with these fields; it sets
	/// glowRed and glowGreen to new children named Red and Green.
	/// </summary>
	static T Glows<T>(T s) where T : Component
	{
		dynamic d = s;
		d.glowRed = Child(s, "Red");
		d.glowGreen = Child(s, "Green");
		return s;
	}
	static DoorScript Door(float x)
	{
		// The name carries the x, so Door(102) is named Door102. The door is expected to rise 3
		// units when opened.
		DoorScript d = Make<DoorScript>("Door" + x, x, 0);
		d.trans = d.transform;
		d.vel = 0.5f;
		d.enddistance = 3;
		d.openUp = true;
		d.energyColor = new Renderer[0];
		return d;
	}
	/// <summary>
	/// Rounds to three decimals and compares with 3 when open, 0 when shut; two doors built at one
	/// x would share a name, and Find would return only one of them.
	/// </summary>
	static void Opened(float x, bool open = true) { Assert.Equal(open ? 3f : 0f, GameObject.Find("Door" + x).transform.position.y, 3); }
	/// <summary>
	/// Single throws unless exactly one object of T exists, so each test builds at most one object
	/// of any kind it looks up this way.
	/// </summary>
	static T One<T>() { return Engine.All<T>().Single(); }
	/// <summary>
	/// Many(3, make) calls make with 0, 1 and 2 and returns the results in that order.
	/// </summary>
	static T[] Many<T>(int n, Func<int, T> make) { return Enumerable.Range(0, n).Select(make).ToArray(); }
	/// <summary>
	/// A mono clip at 44100 samples per second; seconds sets the length, so 10 gives 441000
	/// samples.
	/// </summary>
	static AudioClip Clip(string name, int seconds = 1) { return AudioClip.Create(name, 44100 * seconds, 1, 44100, false); }

	/// <summary>A wheel (start position 1..3) or two-position switch (0), door at x + 2: no shared base class.</summary>
	static T Wheel<T>(float x, int start) where T : Component
	{
		T s = Hittable<T>(x);
		dynamic w = s;
		// A start above 0 makes a wheel: it gets its start position, a WheelPart child to turn,
		// and a 0.2 s turn. A start of 0 leaves a plain two-position switch.
		if (start > 0) { w.wheelStartPosition = start; w.wheelPart = Child(s, "WheelPart").transform; w.rotationTime = 0.2f; }
		w.energyColor = Part<MeshRenderer>(s, "Energy");
		w.actor = Part<Animation>(s, "Actor");
		w.colorTime = 0.2f;
		// Each switch drives one door two units to its right, so Opened(x + 2) checks it.
		w.doorCollection = new[] { Door(x + 2).transform };
		return s;
	}

	/// <summary>A level with the player's bomb (Circle, the rig's prefab: 1 s fuse) owned.</summary>
	static PlayerController InLevelWithBomb(string level = "1_0")
	{
		PlayerController p = World.InLevel(level);
		GameClass.bomb = true;
		return p;
	}

	/// <summary>The player flies just below (x, y) and drops a bomb; frames count from ~0.3 s before the blast.</summary>
	static void Bomb(float x, float y = 0, int frames = 60)
	{
		// The player is placed 1.5 units below the target, and the bomb it drops is expected to
		// hit the object there.
		Go(World.Player, x, y - 1.5f);
		Commands.Press("Circle");
		// With the default of 60 this steps 102 frames; the fixed 42 frames come first, so callers
		// pass only the frames they need after them.
		Engine.Step(frames + 42);
	}
	static void Go(Component c, float x, float y, int frames = 0)
	{
		c.transform.position = new Vector3(x, y, 0);
		// The velocity is cleared so a moved body does not carry its earlier speed into the new
		// spot.
		if (c.GetComponent<Rigidbody2D>()) c.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		Engine.Step(frames);
	}


	[Fact]
	public void J17_each_kind_of_switch_drives_its_doors()
	{
		PlayerController p = InLevelWithBomb();
		GameObject pagu = null;
		Engine.Build(() =>
		{
			DoorSwitch hit = Hittable<DoorSwitch>(100);
			// A switch that changes only once: the second bomb at 100 must leave door 102 open.
			hit.changeOneTime = true;
			hit.energyColor = new Renderer[0];
			LavaCola lava = Make<LavaCola>("LavaCola", 104, 0);
			lava.lavaTransform = lava.transform;
			lava.vel = 0.5f;
			lava.endDistance = 3;
			// The lava column rises 3 units like a door, and a single particle system fills all
			// three of its particle fields.
			lava.particleUp = lava.particleDown = lava.lavaColumnParticle = Part<ParticleSystem>(lava, "Lava");
			// One switch drives both the door and the lava column, and both are checked after the
			// first hit.
			hit.doorCollection = new[] { Door(102).transform, lava.transform };
			Wheel<DoorSwitchMechanical>(120, 1);
			Wheel<DoorSwitchMechaSimple>(140, 3);
			DoorSwitchMechanicalTwoPos twoPos = Wheel<DoorSwitchMechanicalTwoPos>(160, 0);
			// A timed two-position switch: its door is expected shut again 120 frames after it
			// opens.
			twoPos.timedSwitch = true;
			twoPos.timer = 2;
			DoorRotate gate = Make<DoorRotate>("Gate", 182, 0);
			gate.anglesToRotate = gate.speed = 90;
			gate.particles = new[] { Part<ParticleSystem>(gate, "Sparks") };
			// The gate is expected to turn through its 90 degrees and stop, with its sparks
			// stopped and the switch glowing green.
			Glows(Hittable<DoorSwitchRotation>(180)).doorCollection = new[] { gate };
			Hittable<TimedSwitch>(200).val = 5;
			ChangeWaterLevel level = Make<ChangeWaterLevel>("WaterLevel", 202, 0, typeof(Water2D));
			level.linkToWaterScript = level.GetComponent<Water2D>();
			// The timed switch with val 5 drives the water level, which is expected between 0.001
			// and 1 after one hit.
			One<TimedSwitch>().doorCollection = new[] { level.transform };
			Glows(Hittable<LavaSwitch>(220)).doorCollection = new[] { Go("LavaWall", 222, 0) };
			ArmBotTrigger button = Hittable<ArmBotTrigger>(240);
			button.linkToStateSaver = button.gameObject.AddComponent<StateSaver>();
			button.buttonAnim = Part<Animation>(button, "Button");
			button.armAnim = Part<Animation>(button, "Arm");
			button.armBotSound = Part<AudioSource>(button, "Sound");
			ArmBot arm = button.armBotScript = Make<ArmBot>("ArmBot", 245, 0);
			// The wall starts shown and both boxes start hidden; a hit is expected to swap the
			// wall for the attached box, and the attached box for the interactive one 300 frames
			// later.
			arm.boxWall = Child(arm, "BoxWall");
			(arm.boxAttached = Child(arm, "BoxAttached")).SetActive(false);
			(arm.boxInteractive = Child(arm, "BoxInteractive")).SetActive(false);

			// entered by the player (or Pagu-chan)
			DoorTriggerInvisible invisible = Trigger<DoorTriggerInvisible>(300);
			// Entered only once; Pagu-chan inside it does nothing, and only the player opens door
			// 302.
			invisible.changeOneTime = true;
			invisible.doorCollection = new[] { Door(302).transform };
			// Both switches deactivate as well: entering at 320 shows the bridge, and entering at
			// 340 hides it again and starts the sparks.
			Trigger<Switch>(320).alsodeactivate = true;
			Child(One<Switch>(), "Bridge");
			Trigger<SwitchParticles>(340).alsodeactivate = true;
			// playOnAwake is set back on for these sparks, yet they are expected not to be playing
			// until the player enters at 340.
			Part<ParticleSystem>(Child(One<SwitchParticles>(), "Emitter").transform, "Sparks").playOnAwake = true;
			PressureTrigger plate = Trigger<PressureTrigger>(360);
			plate.energyColor = new Renderer[0];
			plate.doorCollection = new[] { Door(362).transform };
			// Pagu-chan floats with no gravity at height 10 above the plate; the plate opens its
			// door only while Pagu-chan sits in it, not for the player.
			pagu = Go("PaguChan", 360, 10, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(PaguChan));
			pagu.GetComponent<Rigidbody2D>().gravityScale = 0;
			pagu.tag = "PaguChan";
			// A 3D trigger, unlike the 2D ones elsewhere; its sentinel is the door at 382.
			Make<ActivateTrigger>("ActivateTrigger", 380, 0, typeof(BoxCollider)).sentinel = Door(382).transform;
			One<ActivateTrigger>().GetComponent<BoxCollider>().isTrigger = true;
		});
		Bomb(100);
		Opened(102);
		Assert.Equal(3f, One<LavaCola>().transform.position.y, 3);
		// Because the switch changes only once, the second bomb leaves door 102 open.
		Bomb(100);
		Opened(102);

		Assert.Equal(270f, One<DoorSwitchMechanical>().wheelPart.eulerAngles.z, 1); // wheels at positions 1 and 3 stand where their turns start
		Assert.Equal(90f, One<DoorSwitchMechaSimple>().wheelPart.eulerAngles.z, 1);
		// From position 1, the first two hits turn the wheel to 2 and 3 with the door still shut;
		// the third, given 90 frames to finish turning, reaches 4 and opens it.
		Bomb(120);
		Bomb(120);
		Opened(122, false);
		Bomb(120, 0, 90);
		Assert.Equal(4, One<DoorSwitchMechanical>().wheelPosition);
		Opened(122);
		// Starting at 3, a single hit brings the simple wheel to the position that opens its door.
		Bomb(140, 0, 90);
		Opened(142);
		Bomb(160);
		Opened(162);
		// 120 more frames outlast the switch's 2 s timer, so the door is shut again.
		Engine.Step(120);
		Opened(162, false);

		// 120 frames let the gate finish its 90-degree turn; the range from 89 to 92 allows a
		// little overshoot.
		Bomb(180, 0, 120);
		DoorRotate turned = One<DoorRotate>();
		Assert.InRange(turned.transform.eulerAngles.z, 89, 92);
		Assert.True(turned.stopped && !turned.particles[0].isPlaying && One<DoorSwitchRotation>().glowGreen.activeSelf);
		Bomb(200);
		Assert.InRange(One<Water2D>().currentWaterLevel, 0.001f, 1);
		Bomb(220);
		Assert.Null(GameObject.Find("LavaWall"));
		Assert.True(One<LavaSwitch>().glowGreen.activeSelf);
		// The arm gets 300 frames to take the box from the wall, and 300 more to put it down as
		// the interactive box.
		Bomb(240, 0, 300);
		ArmBot bot = One<ArmBot>();
		Assert.True(!bot.boxWall.activeSelf && bot.boxAttached.activeSelf);
		Engine.Step(300);
		Assert.True(!bot.boxAttached.activeSelf && bot.boxInteractive.activeSelf);

		// The bridge is the Switch's only child, added when the switch was built.
		GameObject bridge = One<Switch>().transform.GetChild(0).gameObject;
		ParticleSystem sparks = One<SwitchParticles>().objCollection[0];
		Assert.False(bridge.activeSelf || sparks.isPlaying);
		// Pagu-chan in the invisible trigger must not open door 302; the player then does.
		Go(pagu.transform, 300, 0, 60);
		Opened(302, false);
		Go(p, 300, 0, 60);
		Opened(302);
		Go(p, 320, 0, 2);
		Assert.True(bridge.activeSelf);
		Go(p, 340, 0, 2);
		Assert.False(bridge.activeSelf);
		Assert.True(sparks.isPlaying);
		// The player on the plate leaves door 362 shut; Pagu-chan opens it, and lifting Pagu-chan
		// back to 10 shuts it again.
		Go(p, 360, 0, 60);
		Opened(362, false);
		Go(pagu.transform, 360, 0, 60);
		Opened(362);
		Go(pagu.transform, 360, 10, 60);
		Opened(362, false);
		// Entering the 3D trigger at 380 opens door 382, and by then the sparks are expected to
		// have stopped.
		Go(p, 380, 0, 60);
		Opened(382);
		Assert.False(sparks.isPlaying);
	}

	[Fact]
	public void Switches_toggle_revert_on_their_timer_and_ignore_hits_while_the_wheel_turns()
	{
		PlayerController p = InLevelWithBomb();
		DoorSwitchMechanical wheel = null;
		Engine.Build(() =>
		{
			foreach (float x in new[] { 100f, 120f })
			{
				DoorSwitch s = Hittable<DoorSwitch>(x);
				s.energyColor = new Renderer[0];
				s.doorCollection = new[] { Door(x + 2).transform };
				// Only the switch at 120 is timed; the one at 100 toggles on each hit.
				s.timedSwitch = x == 120;
				s.timer = 2;
			}
			wheel = Wheel<DoorSwitchMechanical>(140, 3);
			// A 2 s turn keeps the wheel rotating long enough for a second bomb to land in the
			// middle of the turn.
			wheel.rotationTime = 2;
		});
		Bomb(100);
		Opened(102);
		Bomb(100);
		Opened(102, false);
		Bomb(120);
		Opened(122);
		Engine.Step(120);
		Opened(122, false);
		// The first bomb, 20 frames in, finds the wheel turning; the second lands during that turn
		// and is ignored, so the wheel goes only from 3 to 4.
		Bomb(140, 0, 20);
		Assert.True(wheel.isRotating);
		Bomb(140, 0, 150);
		Assert.Equal(4, wheel.wheelPosition);
		Opened(142);
	}

	// ---- keys ----
	static PowerTriangle Triangle(string name, float x)
	{
		PowerTriangle t = Trigger<PowerTriangle>(x);
		// The object's name forms its save key: PowerCube in level 1_2 is read back as
		// 1_2PowerCube.
		t.name = name;
		// Placed on LevelScene.KeyLayer, as keys are in the level.
		t.gameObject.layer = LevelScene.KeyLayer;
		t.thisTransform = t.transform;
		t.particles = Part<ParticleSystem>(t, "Glow");
		t.keyGetParticle = Fx("KeyGet").GetComponent<ParticleSystem>();
		t.clip = Fx("KeySound");
		return t;
	}
	static DoorKeyLights Pillar(float x, int lights)
	{
		TriangleTrigger t = Trigger<TriangleTrigger>(x);
		// keyName Pillar is the key this pillar's StateSaver uses.
		t.gameObject.AddComponent<StateSaver>().keyName = "Pillar";
		t.key = Child(t, "Key");
		t.keyAnimation = Part<Animation>(t, "KeyAnimation");
		t.keyParticle = Part<ParticleSystem>(t, "KeyParticle");
		(t.redLight, t.greenLight) = (Child(t, "Red").transform, Child(t, "Green").transform);
		DoorKeyLights l = Make<DoorKeyLights>("DoorKeyLights", x, 5);
		l.totalLights = lights;
		// Each list holds lights + 1 indicators, so Pillar(x, 2) makes Red0 to Red2 and Green0 to
		// Green2, and Lit returns three flags.
		l.redIndicator = Many(lights + 1, i => Child(l, "Red" + i));
		l.greenIndicator = Many(lights + 1, i => Child(l, "Green" + i));
		l.audioLightOn = Part<AudioSource>(l, "LightOn");
		l.audioBad = Part<AudioSource>(l, "Bad");
		l.triangleTrigger = t.transform;
		// The lights and the trigger are linked to each other, and the trigger also drives the
		// door at x + 2.
		t.keyLights = l.transform;
		t.doorCollection = new[] { Door(x + 2).transform };
		return l;
	}
	static bool[] Lit(DoorKeyLights l) { return l.greenIndicator.Select(g => g.activeSelf).ToArray(); }
	static DoorSwitchKey KeyHole(float x, int keys)
	{
		DoorSwitchKey k = Hittable<DoorSwitchKey>(x);
		// keyName KeyDoor in level 1_2 is saved as 1_2KeyDoor, which the key test reads back.
		k.gameObject.AddComponent<StateSaver>().keyName = "KeyDoor";
		k.numberOfKeys = keys;
		k.doorAudioYes = Part<AudioSource>(k, "Yes");
		k.doorAudioNo = Part<AudioSource>(k, "No");
		k.energyColor = new Renderer[0];
		k.colorTime = 0.2f;
		(k.keyObj = Child(k, "Key")).SetActive(false);
		k.keyHoleAnim = Part<Animation>(k, "KeyHole");
		k.keyParticle = Part<ParticleSystem>(k, "KeyParticle");
		k.doorCollection = new[] { Door(x + 2).transform };
		return k;
	}

	[Fact]
	public void J18_power_triangles_are_counted_shown_and_spent_on_key_doors()
	{
		PlayerController p = InLevelWithBomb("1_2");
		PowerTriangle first = null;
		DoorKeyLights lights = null;
		DoorSwitchKey keyHole = null;
		Engine.Build(() =>
		{
			first = Triangle("PowerCube", 100);
			Triangle("PowerCubeB", 120);
			lights = Pillar(140, 2);
			keyHole = KeyHole(160, 2);
		});
		// Seen from 5 units below, the uncollected triangle is expected to be glowing.
		Go(p, 100, -5, 2);
		Assert.True(first.particles.isPlaying);
		Go(p, 100, 0, 2);
		// A destroyed Unity object compares as false, so this checks that the pickup removed the
		// triangle.
		Assert.False(first);
		Assert.Equal(1, GameClass.doorKeys);
		Assert.Equal(1, SaveClass.GetInt("1_2PowerCube"));
		Assert.True(p.linkToKeysHud.key.activeSelf);
		Assert.Equal("x 1", p.linkToKeysHud.keyNumber.text);
		Go(p, 120, 0, 2);
		Assert.Equal(2, GameClass.doorKeys);

		// Two keys fill the pillar's two lights, and its door opens without spending a key.
		Go(p, 140, 0, 180);
		Assert.Equal(new[] { true, true, true }, Lit(lights));
		Opened(142);
		Assert.Equal(2, GameClass.doorKeys);

		// The key hole takes both keys: the count and the saved DoorKeys drop to 0, 1_2KeyDoor is
		// set, and the HUD shows x 0.
		Bomb(160, 0, 120);
		Opened(162);
		Assert.True(keyHole.keyObj.activeSelf);
		Assert.Equal(0, GameClass.doorKeys);
		Assert.Equal(0, SaveClass.GetInt("DoorKeys"));
		Assert.Equal(1, SaveClass.GetInt("1_2KeyDoor"));
		Assert.Equal("x 0", p.linkToKeysHud.keyNumber.text);
	}

	[Fact]
	public void Key_doors_refuse_with_too_few_keys_and_open_once_there_are_enough()
	{
		PlayerController p = InLevelWithBomb("1_2");
		DoorKeyLights lights = null;
		DoorSwitchKey keyHole = null;
		PowerDoorTrigger power = null;
		DoorKeyScript keyDoor = null;
		Engine.Build(() =>
		{
			lights = Pillar(100, 2);
			keyHole = KeyHole(120, 2);
			power = Trigger<PowerDoorTrigger>(140);
			power.numberOfKeys = 2;
			power.doorAudioYes = Part<AudioSource>(power, "Yes");
			power.doorAudioNo = Part<AudioSource>(power, "No");
			power.doorCollection = new[] { Door(142).transform };
			keyDoor = Make<DoorKeyScript>("DoorKeyScript", 160, 0, typeof(BoxCollider));
			keyDoor.numberOfKeys = 2;
			keyDoor.vel = keyDoor.enddistance = 3;
			keyDoor.openUp = true;
			keyDoor.clip = Clip("Open");
		});
		GameClass.doorKeys = 1;
		// With one key of two, only the middle green indicator is lit after 45 frames; 60 frames
		// later all are off and the bad sound plays.
		Go(p, 100, 0, 45);
		Assert.Equal(new[] { false, true, false }, Lit(lights));
		Engine.Step(60);
		Assert.Equal(new[] { false, false, false }, Lit(lights));
		Assert.True(lights.audioBad.isPlaying);
		Assert.False(One<TriangleTrigger>().inTrigger);
		Bomb(120, 0, 40);
		Assert.True(keyHole.keyHoleAnim.IsPlaying("Stuck") && keyHole.doorAudioNo.isPlaying);
		Go(p, 140, 0, 30);
		Assert.True(power.doorAudioNo.isPlaying);
		// Just below the key door with one key, the door stays at height 0.
		Go(p, 160, -0.9f, 120);
		Assert.Equal(0f, keyDoor.transform.position.y, 3);
		foreach (float door in new[] { 102f, 122f, 142f }) Opened(door, false);
		Assert.Equal(1, GameClass.doorKeys);

		GameClass.doorKeys = 2;
		// The player leaves to -10 and comes back with two keys, and the door rises to about 3.
		Go(p, 160, -10, 2);
		Go(p, 160, -0.9f, 120);
		Assert.InRange(keyDoor.transform.position.y, 2.9f, 3);
		// Moving far below first takes the player out of every trigger before the run into the
		// power door.
		Go(p, 133, -20, 2);
		Go(p, 133, 0);
		p.thisRigidbody.velocity = new Vector2(20, 0); // the ship flies into the door's trigger: the keys are spent once
		Engine.Step(30);
		// The yes sound plays after 30 frames with the keys not yet spent; after 90 more they are
		// gone and door 142 is open.
		Assert.True(power.doorAudioYes.isPlaying);
		Assert.Equal(2, GameClass.doorKeys);
		Engine.Step(90);
		Opened(142);
		Assert.Equal(0, GameClass.doorKeys);
	}

	[Fact]
	public void J18_a_power_door_coming_back_within_its_second_spends_the_keys_once_and_opens_its_key_door()
	{
		PlayerController p = World.InLevel("1_2");
		Engine.Build(() =>
		{
			PowerDoorTrigger power = Trigger<PowerDoorTrigger>(140);
			power.numberOfKeys = 2;
			power.doorAudioYes = Part<AudioSource>(power, "Yes");
			power.doorAudioNo = Part<AudioSource>(power, "No");
			DoorKeyScript ruin = Make<DoorKeyScript>("Door142", 142, 0);
			ruin.vel = ruin.enddistance = 3;
			ruin.openUp = true;
			power.doorCollection = new[] { ruin.transform };
		});
		GameClass.doorKeys = 2;
		// The player enters, leaves and enters again within 20 frames; the two keys drop to 0 only
		// once and the key door rises.
		Go(p, 140, 0, 10);
		Go(p, 140, -20, 10);
		Go(p, 140, 0, 240);
		Assert.Equal(0, GameClass.doorKeys);
		Assert.InRange(GameObject.Find("Door142").transform.position.y, 2.9f, 3);
	}

	[Fact]
	public void J18_a_pillar_with_an_empty_light_slot_shows_and_resets_its_lights()
	{
		PlayerController p = World.InLevel("1_2");
		DoorKeyLights lights = null;
		Engine.Build(() =>
		{
			lights = Pillar(100, 2);
			// With one red indicator removed, the lights must still show and reset, and no
			// exception may reach the log.
			lights.redIndicator[1] = null;
		});
		Assert.Equal(new[] { false, false, false }, Lit(lights));
		GameClass.doorKeys = 1;
		Go(p, 100, 0, 45);
		Assert.Equal(new[] { false, true, false }, Lit(lights));
		Engine.Step(60);
		Assert.Equal(new[] { false, false, false }, Lit(lights));
		Assert.DoesNotContain(Engine.Log, l => l.Contains("Exception"));
	}

	// ---- puzzles ----
	static EnigmaPesi Weights(float x)
	{
		EnigmaPesi m = Make<EnigmaPesi>("EnigmaPesi", x, 10);
		m.botola = Child(m, "Botola").transform;
		// Four trapdoor positions one unit apart: Weights(100) gives x 100 to 103, and the solved
		// puzzle expects the last one.
		m.botolaPos = Many(4, i => new Vector3(x + i, 10, 0));
		m.debrisBotola_1 = m.debrisBotola_2 = m.debrisBotola_3 = Part<ParticleSystem>(m, "Debris");
		// The doors sit at x + 20, + 22 and + 24, so Weights(100) makes Door120, Door122 and
		// Door124.
		m.doors = Many(3, i => Door(x + 20 + 2 * i).transform);
		m.doorsClosed = new Vector3[3];
		m.doorsOpen = Many(3, i => Vector3.up * 3);
		m.doorOpened = new bool[3];
		m.doorParticlesOne = m.doorParticlesTwo = m.doorParticlesThree = new ParticleSystem[0];
		m.velDoorOpen = m.velDoorClose = 0.5f;
		// Three scales, five units apart, with targets 2, 4 and 8: scale i sits at x + 5i, so
		// Weights(100) puts them at 100, 105 and 110.
		m.bilance = new[] { 2f, 4f, 8f }.Select((target, i) =>
		{
			BilanciaScript b = Trigger<BilanciaScript>(x + 5 * i, 2);
			BoxCollider2D floor = Part<BoxCollider2D>(b, "Floor");
			// The floor's top is at -1, the lower edge of the 2 by 2 trigger, so a weight of
			// radius 0.25 resting on it has its centre at -0.75, inside the trigger.
			floor.transform.localPosition = new Vector3(0, -1.25f, 0);
			floor.size = new Vector2(2, 0.5f);
			b.pesiTot = target;
			b.velLimit = 0.1f;
			b.indicatoreTimer = 0.2f;
			b.indicatoreTrans = Child(b, "Indicatore").transform;
			b.indicatoreEnd = Vector3.up;
			b.enigmaManager = m;
			return b;
		}).ToArray();
		m.massi = new Transform[0];
		m.massiSpawnPoint = new Vector3[0];
		return m;
	}
	static PesiScript Weight(EnigmaPesi m, float val, float x)
	{
		PesiScript w = Make<PesiScript>("Peso", x, 0.5f, typeof(Rigidbody2D), typeof(CircleCollider2D));
		w.GetComponent<CircleCollider2D>().radius = 0.25f;
		w.val = val;
		m.massi = m.massi.Append(w.transform).ToArray();
		// Each weight is added to the puzzle's list, and the spawn array is resized to match, with
		// every entry at zero.
		m.massiSpawnPoint = new Vector3[m.massi.Length];
		return w;
	}
	/// <summary>Lights (its children) 10 apart above it, its door at x + 2, the room's door at x - 2.</summary>
	static TempleTrigger Temple(float x, int lights, float timer)
	{
		TempleTrigger t = Trigger<TempleTrigger>(x);
		t.timer = timer;
		t.metronomoTimeOne = t.metronomoTimeTwo = t.metronomoTimeThree = 1;
		t.rippleTransform = Go("Ripple", x, -20).transform;
		t.lightUp = Part<ParticleSystem>(t.rippleTransform, "LightUp");
		// A single effect prefab fills all four sound and light-up fields.
		t.formaLightUp = t.metronomoSound = t.winSound = t.failSound = Fx("TempleSound");
		t.musicStart = Clip("TempleMusic", 10);
		t.musicStop = Clip("LevelMusic", 10);
		t.doorCollection = new[] { Door(x + 2).transform };
		DoorScript room = Door(x - 2);
		// The room's door starts open; entering the temple is expected to shut it.
		room.startOpen = true;
		t.extraDoorsCollection = new[] { room.gameObject };
		for (int i = 1; i <= lights; i++)
		{
			TempleLights l = Make<TempleLights>("TempleLight", x, 10 * i, typeof(CircleCollider2D));
			// World position is kept, so the lights stay at heights 10, 20 and so on above the
			// trigger.
			l.transform.SetParent(t.transform, true);
			(l.thisCollider = l.GetComponent<CircleCollider2D>()).isTrigger = true;
			l.lightOn = t.winSound;
			l.lightUpParticle = Part<ParticleSystem>(l, "LightUp");
			l.liveParticle = Part<ParticleSystem>(l, "Live");
			l.deadParticle = Part<ParticleSystem>(l, "Dead");
			l.dieParticle = Part<ParticleSystem>(l, "Die");
		}
		return t;
	}
	static bool[] Lit(TempleTrigger t) { return t.objCollection.Select(o => o.GetComponent<TempleLights>().lighten).ToArray(); }
	/// <summary>A sub-quest lock (Maya switch: steps 2..5) opening a tile door at x + 5.</summary>
	static SubQuestSwitch SubQuest(float x, int step)
	{
		SubQuestSwitcherSelector sel = Make<SubQuestSwitcherSelector>("SubQuestSwitcher", x, 0);
		sel.subQuestStep = step;
		sel.mysterySwitchMechanical = Child(sel, "Mechanical");
		SubQuestSwitch s = Part<SubQuestSwitch>(sel, "Maya");
		s.gameObject.AddComponent<BoxCollider2D>();
		// The StateSaver key follows the step: step 5 gives SubQuest5.
		s.gameObject.AddComponent<StateSaver>().keyName = "SubQuest" + step;
		sel.mysterySwitchMaya = s.gameObject;
		s.linkToSubQuestSwitch = sel;
		s.doorAudioYes = Part<AudioSource>(s, "Yes");
		s.doorAudioNo = Part<AudioSource>(s, "No");
		s.energyColor = s.tetrisPiecesOne = s.tetrisPiecesTwo = s.tetrisPiecesThree = new Renderer[0];
		s.tetrisPiecesFour = new[] { Part<MeshRenderer>(s, "Piece") };
		s.colorOn = Color.green;
		s.colorTime = 0.2f;
		// Four power lines; for step 5 the fourth, at index 3, is expected shown.
		s.PowerLines = Many(4, i => Child(s, "PowerLine" + i));
		s.keyObj = Child(s, "Key");
		s.keyHoleAnim = Part<Animation>(s, "KeyHole");
		// The tile door sits five units to the right, with three tiles, each having an open
		// animation and a puff of particles.
		Mattonelle m = Make<Mattonelle>("Mattonelle", x + 5, 0);
		m.mattAnim = Many(3, i => Part<Animation>(m, "Tile" + i));
		m.sbuffi = Many(3, i => Part<ParticleSystem>(m, "Puff" + i));
		s.doorCollection = new[] { m.transform };
		return s;
	}

	[Fact]
	public void J20_weights_temple_stele_tiles_sockets_and_darkness_puzzles_solve()
	{
		PlayerController p = InLevelWithBomb();
		EnigmaPesi weights = null;
		TempleTrigger temple = null;
		SteleScript stele = null;
		SubQuestSwitch subQuest = null;
		FormaCubeTrigger socket = null;
		FormaCube cube = null;
		PesiScript[] w = null;
		Engine.Build(() =>
		{
			weights = Weights(100);
			// Weights of 2, 4 and 8 start at 100, 105 and 110, each above the scale whose target
			// matches it.
			w = new[] { Weight(weights, 2, 100), Weight(weights, 4, 105), Weight(weights, 8, 110) };
			// A temple at 200 with two lights and a 5 s timer.
			temple = Temple(200, 2, 5);
			stele = Hittable<SteleScript>(300);
			stele.steleAnim = stele.gameObject.AddComponent<Animator>();
			stele.hexagonDissolveParticle = Fx("HexagonDissolve").GetComponent<ParticleSystem>();
			stele.megaHexagonParticle = Part<ParticleSystem>(stele, "MegaHexagon");
			// Ten hexagons, one for each mystery object counted by the stele.
			stele.objCollection = Many(10, i => Go("Hexagon" + i, 300 + i, 5));
			stele.doorCollection = new[] { Door(302).transform };
			subQuest = SubQuest(400, 5);
			socket = Trigger<FormaCubeTrigger>(500, 2);
			socket.thisTransform = socket.transform;
			socket.linkToStateSaver = socket.gameObject.AddComponent<StateSaver>();
			socket.formaCubeObj = Child(socket, "SeatedCube");
			DoorSwitch socketSwitch = Make<DoorSwitch>("SocketSwitch", 520, 0);
			socketSwitch.energyColor = new Renderer[0];
			socketSwitch.doorCollection = new[] { Door(522).transform };
			socket.triggerDoor = socketSwitch.gameObject;
			// the cube's own steering (FormaCube/EnemyScript, J27) stays off: the test moves it as it would fly
			cube = Make<FormaCube>("FormaCube", 510, 0, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(MeshRenderer), typeof(EnemyScript));
			cube.GetComponent<Rigidbody2D>().gravityScale = 0;
			EnemyScript e = cube.linktoEnemyScript = cube.GetComponent<EnemyScript>();
			(e.thisTransform, e.targetTag) = (cube.transform, "Player");
			e.enabled = cube.enabled = false;
			cube.thisCollider = cube.GetComponent<CircleCollider2D>();
			cube.eye = cube.GetComponent<MeshRenderer>();
			cube.followPlayerFriendly = true;
			Make<PaguChan>("PaguChan", 600, 10, typeof(MeshRenderer));
			DoorSwitch lamp = Make<DoorSwitch>("LampSwitch", 600, 0, typeof(BoxCollider2D));
			lamp.energyColor = new Renderer[0];
			lamp.doorCollection = new[] { Make<BlackAreaScript>("BlackArea", 600, -20).transform };
		});

		// weights 2, 4 and 8 on their scales: the trapdoor slides, the three doors open, the weights stay
		Engine.Step(150);
		// The trapdoor ends at x 103, the puzzle is saved as solved, and every weight is made
		// kinematic so it stays put.
		Assert.Equal(new[] { 2f, 4f, 8f }, weights.bilance.Select(b => b.sum));
		Assert.True(weights.enigmaEnd);
		foreach (float door in new[] { 120f, 122f, 124f }) Opened(door);
		Assert.Equal(103f, weights.botola.position.x, 3);
		Assert.Equal(1, SaveClass.GetInt("EnigmaPesi"));
		Assert.All(w, x => Assert.True(x.GetComponent<Rigidbody2D>().isKinematic));

		// temple: entering starts the clock and shuts the room; touching every light in time opens the door
		Go(p, 200, 0, 40);
		// Entering lights the player's temple light and shuts the room door at 198; lights at 10
		// and 20 touched in time open door 202, and they stay lit 300 frames later.
		Assert.True(p.templeLight.activeSelf);
		Opened(198, false);
		Go(p, 200, 10, 2);
		Go(p, 200, 20, 60);
		Assert.Equal(new[] { true, true }, Lit(temple));
		Opened(202);
		Assert.False(p.templeLight.activeSelf);
		Engine.Step(300);
		Assert.Equal(new[] { true, true }, Lit(temple));

		// stele: a hexagon dissolves per mystery object; the tenth opens the first door
		GameClass.mysteryObjects = 9;
		// Nine objects dissolve nine of the ten hexagons and leave the door shut; the tenth opens
		// it.
		Bomb(300, 0, 150);
		Assert.Equal(1, stele.objCollection.Count(o => o.activeSelf));
		Assert.True(stele.steleAnim.GetBool("Hit"));
		Opened(302, false);
		GameClass.mysteryObjects = 10;
		Bomb(300);
		Assert.DoesNotContain(stele.objCollection, o => o.activeSelf);
		Opened(302);

		// sub-quest lock (5th piece): the matching piece opens the tile door, tile by tile
		Assert.True(subQuest.gameObject.activeSelf && subQuest.PowerLines[3].activeSelf);
		// Piece 5 matches step 5: it plays the yes sound, saves 5 as subQuestTriggerOpened, and
		// opens the tiles one after another, the third 40 frames after the first.
		GameClass.subQuestObj = 5;
		Bomb(400, 0, 35);
		Assert.True(subQuest.doorAudioYes.isPlaying && p.linkToMysteryObjHUD.mysteryObj.activeSelf);
		Assert.Equal(5, SaveClass.GetInt("subQuestTriggerOpened"));
		Mattonelle tiles = One<Mattonelle>();
		Assert.True(tiles.mattAnim[0].IsPlaying("Open") && !tiles.mattAnim[2].IsPlaying("Open"));
		Engine.Step(40);
		Assert.True(tiles.mattAnim[2].IsPlaying("Open") && tiles.sbuffi[2].isPlaying);
		Assert.Equal(Color.green, subQuest.tetrisPiecesFour[0].material.color);

		// Forma cube socket: a friendly cube is taken in, seated, and switches its door
		Go(cube, 501, 0, 2);
		// Near the socket, the friendly cube turns off its collider and is steered toward the
		// socket; seated there, it turns the socket on and switches door 522.
		Assert.True(cube.poweringUpTrigger && !cube.thisCollider.enabled);
		Assert.Equal(socket.transform, cube.linktoEnemyScript.targetTrans);
		Go(cube, 500, 0, 60);
		Assert.True(socket.turnedOn);
		Opened(522);

		// darkness: the lamp switch's black area hides Pagu-chan, and shows it again
		Bomb(600);
		// The first hit on the lamp switch hides Pagu-chan through the black area, and the second
		// shows it again.
		Assert.False(One<PaguChan>().GetComponent<MeshRenderer>().enabled);
		Bomb(600);
		Assert.True(One<PaguChan>().GetComponent<MeshRenderer>().enabled);
	}

	[Fact]
	public void J20_a_scale_at_its_weight_opens_its_door_once_in_its_time()
	{
		World.InLevel();
		Engine.Build(() => Weight(Weights(100), 2, 100));
		Transform door = GameObject.Find("Door120").transform;
		// Steps one frame at a time, at most 120, until the door starts to move; 33 more frames
		// must finish its rise, and it is still open 60 frames later.
		for (int i = 0; i < 120 && door.position.y == 0; i++) Engine.Step();
		Engine.Step(33);
		Opened(120);
		Engine.Step(60);
		Opened(120);
	}

	[Fact]
	public void Temple_is_lost_when_the_clock_runs_out_and_can_be_tried_again()
	{
		PlayerController p = World.InLevel();
		TempleTrigger temple = null;
		Engine.Build(() => temple = Temple(200, 2, 3));
		Go(p, 200, 0, 40);
		Go(p, 200, 10, 2);
		// Only the first light is touched; standing away for 180 frames lets the 3 s clock run
		// out.
		Assert.Equal(new[] { true, false }, Lit(temple));
		Go(p, 150, 0, 180);
		// A lost temple switches its lights and their colliders off, reopens the room door and
		// keeps the exit shut; entering again restarts it with every collider on.
		Assert.Equal(new[] { false, false }, Lit(temple));
		Assert.DoesNotContain(temple.objCollection, o => o.GetComponent<CircleCollider2D>().enabled);
		Assert.False(temple.isActive || p.templeLight.activeSelf);
		Opened(198);
		Opened(202, false);
		Go(p, 200, 0, 40);
		Assert.True(temple.isActive);
		Assert.All(temple.objCollection, o => Assert.True(o.GetComponent<CircleCollider2D>().enabled));
	}

	[Fact]
	public void Puzzles_refuse_a_wrong_sum_a_lifted_weight_and_a_wrong_piece()
	{
		PlayerController p = InLevelWithBomb();
		EnigmaPesi weights = null;
		PesiScript heavy = null;
		SubQuestSwitch subQuest = null;
		Engine.Build(() =>
		{
			weights = Weights(100);
			heavy = Weight(weights, 4, 100);
			subQuest = SubQuest(200, 5);
		});
		Engine.Step(90);
		// A weight of 4 on the scale that needs 2 reads 4 but leaves door 120 shut.
		Assert.Equal(4f, weights.bilance[0].sum);
		Opened(120, false);
		// Moved onto the scale that needs 4, the weight opens door 122, and the first scale drops
		// to 0.
		Go(heavy, 105, 0.5f, 90);
		Assert.Equal(0f, weights.bilance[0].sum);
		Opened(122);
		// Lifting the weight off shuts door 122 again, and the puzzle is not marked as ended.
		Go(heavy, 130, 0.5f, 90);
		Opened(122, false);
		Assert.False(weights.enigmaEnd);

		GameClass.subQuestObj = 3;
		// Piece 3 against step 5 is refused: the no sound plays, nothing changes, no tile opens
		// and the piece count stays at 3.
		Bomb(200, 0, 30);
		Assert.True(subQuest.doorAudioNo.isPlaying);
		Assert.False(subQuest.changed || One<Mattonelle>().opened);
		Assert.Equal(3, GameClass.subQuestObj);
	}
}
