/*
 * Builds level objects in code inside a loaded level, moves the player into their trigger zones by
 * setting its position and running frames, and checks what each one does: teleports, camera zones
 * and fades, music and sound, tutorials and saved world state. The static helpers make named
 * objects, 2D and 3D trigger zones, particles, clips and audio sources, and Go places the player
 * and steps. Tests that check saving call Reload and build the same objects a second time, so each
 * StateSaver key must match the first build for the saved state to be found.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Props;

// J8 teleports, J14 camera, J15 music and sound, J16 tutorials, J19 saved world state: the level's objects built as the scene
// holds them, entered by the player, in a level loaded from the host's scenes.
public class LevelJobsTests
{
	/// <summary>
	/// The component types are added when the object is created, before it is placed at (x, y, 0).
	/// </summary>
	static GameObject Obj(string name, float x = 0, float y = 0, params Type[] types)
	{
		GameObject go = new GameObject(name, types);
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}
	/// <summary>
	/// Passing false to SetParent keeps the default local transform, so the child sits exactly at
	/// its parent's position.
	/// </summary>
	static GameObject Child(Component parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}
	/// <summary>A 2D trigger zone (the player's own trigger circle reaches 6 units: zones stand further off than that).</summary>
	static T Zone<T>(string name, float x, float y, float size = 1) where T : Component
	{
		GameObject go = Obj(name, x, y, typeof(BoxCollider2D));
		go.GetComponent<BoxCollider2D>().isTrigger = true;
		// size scales the square box, so the default 1 gives a 1 by 1 zone centred on (x, y).
		go.GetComponent<BoxCollider2D>().size = Vector2.one * size;
		return go.AddComponent<T>();
	}
	/// <summary>A 3D trigger zone, for the scripts that take the 3D trigger messages.</summary>
	static T Zone3D<T>(string name, float x, float y) where T : Component
	{
		// Unlike Zone, the box keeps its default size.
		GameObject go = Obj(name, x, y, typeof(BoxCollider));
		go.GetComponent<BoxCollider>().isTrigger = true;
		return go.AddComponent<T>();
	}
	static ParticleSystem Particle() { return Obj("Particle", 0, 0, typeof(ParticleSystem)).GetComponent<ParticleSystem>(); }
	/// <summary>
	/// The clip is mono at 100 samples per second, so its sample count is seconds times 100; 0.5
	/// seconds gives 50 samples.
	/// </summary>
	static AudioClip Clip(string name, float seconds) { return AudioClip.Create(name, (int)(seconds * 100), 1, 100, false); }
	static AudioSource Audio(string name = "Audio")
	{
		AudioSource a = Obj(name, 0, 0, typeof(AudioSource)).GetComponent<AudioSource>();
		// playOnAwake is off, so a source plays only when the code under test starts it; each
		// source gets its own one-second clip named after it.
		a.playOnAwake = false;
		a.clip = Clip(name, 1);
		return a;
	}
	/// <summary>
	/// The player is moved directly rather than walked, and the frames that follow let any zone at
	/// the new position react.
	/// </summary>
	static void Go(float x, float y, int frames)
	{
		World.Player.transform.position = new Vector3(x, y, 0);
		Engine.Step(frames);
	}
	static Vector3 At(string name) { return GameObject.Find(name).transform.position; }
	/// <summary>
	/// actual is converted to a Vector2, which drops z, so only x and y are compared, within 0.01.
	/// </summary>
	static void Near(Vector2 expected, Vector3 actual) { Assert.True(Vector2.Distance(expected, actual) < 0.01f, expected + " ~ " + actual); }
	/// <summary>
	/// The camera is looked up by name on each use rather than kept in a field.
	/// </summary>
	static CameraScript Cam { get { return GameObject.Find("mainCamera").GetComponent<CameraScript>(); } }
	static void Reload(string level)
	{
		Application.LoadLevel(level);
		Engine.Step(3);
	}

	// ---- J8 Teleports ----

	static Teleport Pad()
	{
		// The pad's StateSaver key is TeleportPad, which the test reads back as 1_0TeleportPad,
		// the level name followed by the key; the teleporter it opens is a separate zone at (40,
		// 20) with number 3.
		Teleport pad = null;
		Engine.Build(() =>
		{
			pad = Zone<Teleport>("TeleportPad", 20, 20);
			(pad.linkToStateSaver = pad.gameObject.AddComponent<StateSaver>()).keyName = "TeleportPad";
			pad.teleportObj = Child(pad, "Closed");
			pad.teleportObjOpened = Child(pad, "Opened");
			pad.teleportMesh = Child(pad, "Mesh");
			pad.teleportMesh.AddComponent<MeshRenderer>();
			// The receiver's lightOpen is white, which is the mesh colour the test expects once
			// the pad has opened.
			pad.teleportMesh.AddComponent<TeleportReceiver>().lightOpen = Color.white;
			pad.teleportAnim = pad.gameObject.AddComponent<Animation>();
			pad.teleportParticleOne = Particle();
			pad.teleportParticleTwo = Particle();
			pad.audioOpen = Audio();
			pad.audioLoop = Audio();
			pad.audioLoop.loop = true;
			pad.linkToTeleport = Zone<TeleportScript>("Teleporter", 40, 20);
			pad.linkToTeleport.teleportNumber = 3;
			pad.linkToTeleport.teleportParticle = Particle();
		});
		return pad;
	}

	[Fact]
	public void J8_a_pad_opens_its_teleporter_for_good_and_the_teleporter_sends_the_player_to_its_level()
	{
		World.InLevel("1_0");
		Teleport pad = Pad();
		// Standing 200 frames on the pad is what opens it; the asserts check the result both in
		// the scene and in the save.
		Go(20, 20, 200);
		Assert.True(pad.linkToTeleport.opened);
		Assert.True(pad.audioLoop.isPlaying);
		Assert.Equal(Color.white, pad.teleportMesh.GetComponent<Renderer>().material.color);
		Assert.Equal(1, SaveClass.GetInt("1_0TeleportPad"));

		// The pad is rebuilt after the reload with the same key, and one frame later it must be
		// open again with the closed child hidden and no 'no receiver' line in the log.
		Reload("1_0");
		pad = Pad();
		Engine.Step();
		Assert.True(pad.linkToTeleport.opened);
		Assert.True(pad.teleportObjOpened.activeSelf);
		Assert.False(pad.teleportObj.activeSelf);
		Assert.Equal(Color.white, pad.teleportMesh.GetComponent<Renderer>().material.color);
		Assert.DoesNotContain(Engine.Log, l => l.Contains("no receiver"));
		// The test expects the opened teleporter with number 3 to load 4_2 and place the player at
		// that level's SpawnPoint1.
		Go(40, 20, 120);
		Assert.Equal("4_2", Application.loadedLevelName);
		Assert.Equal(At("SpawnPoint1"), World.Player.transform.position);
	}

	[Fact]
	public void TeleportScript42_moves_the_player_to_a_spawn_point_of_the_level_and_TeleportScriptEnd_leaves_it()
	{
		PlayerController player = World.InLevel("1_0");
		TeleportScript42 inLevel = null;
		TeleportScriptEnd end = null;
		Engine.Build(() =>
		{
			inLevel = Zone<TeleportScript42>("Teleporter42", 40, 20);
			inLevel.spawnPointNumber = 3;
			inLevel.teleportParticle = Particle();
			inLevel.opened = true;
			end = Zone<TeleportScriptEnd>("TeleporterEnd", 60, 20);
			end.teleportNumber = 0;
		});
		// inLevel starts open, so 70 frames in it move the player to SpawnPoint3 of the same
		// level, with the mesh shown, control returned and sceneStart off; 60 more frames bring
		// the fade to 0.
		Go(40, 20, 70);
		Assert.Equal("1_0", Application.loadedLevelName);
		Assert.Equal(At("SpawnPoint3"), player.transform.position);
		Assert.True(player.playerMeshTrans.gameObject.activeSelf);
		Assert.False(GameClass.controlDisabled);
		Assert.False(Cam.sceneStart);
		Engine.Step(60);
		Assert.True(GameObject.Find("Fadeout").GetComponent<CanvasGroup>().alpha <= 0);

		// While end is closed, standing in it keeps 1_0 loaded; once it is opened, the player
		// steps out to the origin and back in so the zone sees a fresh entry, and it then loads
		// SECRET.
		Go(60, 20, 120);
		Assert.Equal("1_0", Application.loadedLevelName);
		end.opened = true;
		Go(0, 0, 5);
		Go(60, 20, 120);
		Assert.Equal("SECRET", Application.loadedLevelName);
	}

	[Fact]
	public void A_TeleportDoor_opened_by_the_stele_stays_open_after_a_reload()
	{
		World.InLevel("TEMPLE");
		// build is called again after the reload, so both doors share the key SteleDoor1.
		Func<TeleportDoor> build = () =>
		{
			TeleportDoor door = null;
			Engine.Build(() =>
			{
				door = Obj("SteleDoor", 30, 30, typeof(StateSaver), typeof(Animation), typeof(AudioSource)).AddComponent<TeleportDoor>();
				(door.linkToStateSaver = door.GetComponent<StateSaver>()).keyName = "SteleDoor1";
				door.doorAnim = door.GetComponent<Animation>();
				door.doorOpenAudio = door.GetComponent<AudioSource>();
				door.doorParticle = Particle();
				door.doorCollider = Child(door, "Collider");
				door.energyColor = new Renderer[0];
			});
			return door;
		};
		TeleportDoor first = build();
		SteleScript stele = null;
		Engine.Build(() =>
		{
			stele = Obj("Stele", 30, 20, typeof(Animator)).AddComponent<SteleScript>();
			stele.steleAnim = stele.GetComponent<Animator>();
			stele.doorCollection = new[] { first.transform };
			stele.objCollection = Enumerable.Range(0, 10).Select(i => Child(stele, "Hexagon" + i)).ToArray();
			stele.megaHexagonParticle = Particle();
			// The dissolve particle is registered as a prefab through Engine.MakePrefab.
			stele.hexagonDissolveParticle = Engine.MakePrefab(Obj("Dissolve", 0, 0, typeof(ParticleSystem))).GetComponent<ParticleSystem>();
		});
		// mysteryObjects is set to 10, matching the ten hexagons, before the stele is hit through
		// SendMessage with damage 1.
		GameClass.mysteryObjects = 10;
		stele.SendMessage("DoDamage", 1);
		Engine.Step(200);
		Assert.False(first.doorCollider.activeSelf);

		// The rebuilt door reads SteleDoor1 from the save, so it starts with its collider off and
		// plays its Opened animation.
		Reload("TEMPLE");
		TeleportDoor door = build();
		Engine.Step();
		Assert.False(door.doorCollider.activeSelf);
		Assert.True(door.doorAnim.IsPlaying("Opened"));
	}

	[Fact]
	public void The_Lost_Forest_follows_its_saved_sign_sequence_to_its_exit_and_its_teleport_starts_the_way_again()
	{
		PlayerController player = World.InLevel("1_3");
		// The pad's key ForestPad is read as 1_3ForestPad, so setting it before the build makes
		// the pad load already opened, which the first assert after the build checks.
		SaveClass.SetInt("1_3ForestPad", 1);
		LostForestManager forest = null;
		Mattonella sign = null;
		TeleportLostForest pad = null;
		var exits = new ChangeAreaLostForest[4];
		Engine.Build(() =>
		{
			forest = Obj("LostForestManager").AddComponent<LostForestManager>();
			forest.xRoadOne = Obj("XRoadOne");
			forest.xRoadTwo = Obj("XRoadTwo");
			forest.xRoadThree = Obj("XRoadThree");
			forest.xRoadTeleport = Obj("XRoadTeleport");
			for (int i = 0; i < 4; i++)
			{
				// The four exit zones sit at x 0, 10, 20 and 30 on y 30, and each passes its own
				// index to the manager as xRoadExit.
				exits[i] = Zone<ChangeAreaLostForest>("Exit" + i, 10 * i, 30);
				exits[i].xRoadExit = i;
				exits[i].linkToLostForestManager = forest;
			}
			// Spawn points 4 to 10 lie at x 40 to 100 on y -30, away from every zone, so arriving
			// at one never enters a trigger.
			for (int i = 4; i <= 10; i++) Obj("SpawnPoint" + i, 10 * i, -30);
			sign = Obj("Sign").AddComponent<Mattonella>();
			sign.checkParam = "SignOne";
			sign.signs = Enumerable.Range(0, 4).Select(i => Child(sign, "Sign" + i)).ToArray();
			foreach (GameObject s in sign.signs) s.SetActive(false);

			pad = Zone<TeleportLostForest>("ForestPad", 0, 60);
			// The pad and its teleporter are children of xRoadTeleport, so they show or hide with
			// that crossroad.
			pad.transform.parent = forest.xRoadTeleport.transform;
			(pad.linkToStateSaver = pad.gameObject.AddComponent<StateSaver>()).keyName = "ForestPad";
			pad.teleportObj = Child(pad, "Closed");
			pad.teleportObjOpened = Child(pad, "Opened");
			pad.teleportMesh = Child(pad, "Mesh");
			pad.teleportMesh.AddComponent<MeshRenderer>();
			pad.teleportMesh.AddComponent<TeleportReceiver>();
			pad.teleportParticleOne = Particle();
			pad.teleportParticleTwo = Particle();
			pad.audioLoop = Audio();
			pad.linkToTeleport = Zone<TeleportScriptLostForest>("ForestTeleporter", 20, 60);
			pad.linkToTeleport.transform.parent = forest.xRoadTeleport.transform;
			pad.linkToTeleport.linkToLostForestManager = forest;
			pad.linkToTeleport.spawnPointNumber = 10;
			pad.linkToTeleport.teleportParticle = Particle();
		});
		Engine.Step();
		Assert.True(pad.linkToTeleport.opened);
		// sequenceRandom is a string of digit characters; subtracting '0' turns a character into
		// an index, so '2' selects sign 2 and exit 2.
		Assert.True(sign.signs[forest.sequenceRandom[0] - '0'].activeSelf);

		// Going through one exit per character of the sequence ends at SpawnPoint8.
		foreach (char exit in forest.sequenceRandom) Go(exits[exit - '0'].transform.position.x, 30, 60);
		Assert.Equal(At("SpawnPoint8"), player.transform.position);

		// From there the test expects exit 0 to lead to SpawnPoint3, then exit 2 to SpawnPoint5
		// with the teleport crossroad shown.
		Go(0, 30, 60);
		Assert.Equal(At("SpawnPoint3"), player.transform.position);
		Go(20, 30, 60);
		Assert.Equal(At("SpawnPoint5"), player.transform.position);
		Assert.True(forest.xRoadTeleport.activeSelf);

		// The forest teleporter sends the player to spawn point 10, empties currentSequence and
		// logs [trophy] 28; following the same sequence again still ends at SpawnPoint8.
		Go(20, 60, 70);
		Assert.Equal(At("SpawnPoint10"), player.transform.position);
		Assert.Equal("", forest.currentSequence);
		Assert.Contains("[trophy] 28", Engine.Log);
		foreach (char exit in forest.sequenceRandom) Go(exits[exit - '0'].transform.position.x, 30, 60);
		Assert.Equal(At("SpawnPoint8"), player.transform.position);
	}

	// ---- J14 Camera ----

	static CameraSwitch CameraZone(float x, float y, float zoom, float size = 4)
	{
		// Every zone gets follow, smoothing and limits, with the left and bottom limits at 20 and
		// the right and top limits at 40; only the position, zoom and size vary.
		CameraSwitch zone = Zone<CameraSwitch>("CameraZone", x, y, size);
		zone.cameraFollowX = zone.cameraFollowY = zone.cameraSmooth = zone.cameraLimit = true;
		zone.smoothTime = 10;
		zone.ortoZoom = zoom;
		zone.zoomSpeed = 1;
		zone.limitLeft = zone.limitDown = 20;
		zone.limitRight = zone.limitUp = 40;
		return zone;
	}

	[Fact]
	public void J14_camera_zones_set_follow_zoom_and_limits_and_the_camera_follows_the_player_inside_them()
	{
		PlayerController player = World.InLevel("1_0");
		Camera camera = Cam.GetComponent<Camera>();
		CameraSwitch start = null, next = null;
		Engine.Build(() =>
		{
			start = CameraZone(0, 0, 6);
			next = CameraZone(300, 0, 9);
		});
		// Two frames after the build, the start zone at the origin has set sceneStart and a zoom
		// of 6.
		Engine.Step(2);
		Assert.True(Cam.sceneStart);
		Assert.Equal(6f, camera.orthographicSize);
		// At (5, 3) the camera centres on the player to one decimal place, while at (100, 100) it
		// stops at the zone's limitright and limitup.
		Go(5, 3, 60);
		Assert.Equal(5f, Cam.transform.position.x, 1);
		Assert.Equal(3f, Cam.transform.position.y, 1);
		Go(100, 100, 60);
		Assert.Equal(start.limitright, Cam.transform.position.x, 2);
		Assert.Equal(start.limitup, Cam.transform.position.y, 2);

		player.CameraShake(1, 2, false); // a shake running as the player enters the next zone ends as it should
		// The zone at x 300 brings zoom 9, its own limits and a camera at x 300, and after 90
		// frames newPosition, the shake offset, is back at zero.
		Go(300, 0, 90);
		Assert.Equal(9f, camera.orthographicSize);
		Assert.Equal(next.limitright, Cam.limitright);
		Assert.Equal(300f, Cam.transform.position.x, 1);
		Assert.Equal(Vector2.zero, Cam.newPosition);
	}

	[Fact]
	public void A_point_of_interest_draws_the_camera_and_a_shake_runs_and_ends()
	{
		PlayerController player = World.InLevel("1_0");
		Engine.Build(() =>
		{
			// A 1000-unit zone covers both points; limitUp is raised to 100 so that the focus at y
			// 44 is not held back by a limit of 40.
			CameraZone(0, 0, 6, 1000).limitUp = 100;
			PointOfInterest poi = Zone<PointOfInterest>("PointOfInterest", 0, 40);
			poi.thisTransform = Obj("Focus", 4, 44).transform;
		});
		// Inside the point of interest the camera settles on Focus at (4, 44) instead of the
		// player, and once the player is back at the origin it returns there.
		Go(0, 40, 90);
		Near(new Vector2(4, 44), Cam.transform.position);
		Go(0, 0, 90);
		Near(Vector2.zero, Cam.transform.position);

		// A timed shake offsets newPosition and logs a pad vibration, and 20 frames later the
		// offset is zero again; the infinite shake keeps it non-zero until
		// StopInfiniteCameraShake.
		player.CameraShake(1, 4, true);
		Engine.Step(5);
		Assert.NotEqual(Vector2.zero, Cam.newPosition);
		Assert.Contains(Engine.Log, l => l.StartsWith("[pad] Vibrate"));
		Engine.Step(20);
		Assert.Equal(Vector2.zero, Cam.newPosition);
		player.InfiniteCameraShake(1);
		Engine.Step(60);
		Assert.NotEqual(Vector2.zero, Cam.newPosition);
		player.StopInfiniteCameraShake();
		Engine.Step(60);
		Near(Vector2.zero, Cam.transform.position);
	}

	[Fact]
	public void The_open_and_close_fades_run_to_their_end()
	{
		World.InLevel("1_0");
		CanvasGroup fade = GameObject.Find("Fadeout").GetComponent<CanvasGroup>();
		// After 60 frames the opening fade is at alpha 0; CloseCamera and OpenCamera each reach
		// alpha 1 and 0 again within 70 frames.
		Engine.Step(60);
		Assert.Equal(0f, fade.alpha);
		Cam.CloseCamera();
		Engine.Step(70);
		Assert.Equal(1f, fade.alpha);
		Cam.OpenCamera();
		Engine.Step(70);
		Assert.Equal(0f, fade.alpha);

		FadeScript colour = null;
		FadeOut curtain = null;
		LevelCloseEffect close = null;
		Engine.Build(() =>
		{
			colour = Obj("FadeScript", 0, 0, typeof(MeshRenderer)).AddComponent<FadeScript>();
			// The curtain and the close effect are children of the camera, so their local
			// positions are measured from it.
			curtain = Child(Cam, "FadeOut").AddComponent<FadeOut>();
			close = Child(Cam, "LevelClose").AddComponent<LevelCloseEffect>();
			close.direction = 1;
			close.enddistance = 30;
			close.vel = 5;
		});
		// OpenCamera slides the curtain to local (65, 0), and CloseCamera sets it back to (0, 0,
		// 20).
		curtain.SendMessage("OpenCamera");
		Engine.Step(60);
		Near(new Vector2(65, 0), curtain.transform.localPosition);
		curtain.SendMessage("CloseCamera");
		Engine.Step(60);
		Assert.Equal(new Vector3(0, 0, 20), curtain.transform.localPosition);
		// The close effect, moving at vel 5, has reached its end; after 190 more frames the
		// FadeScript object is destroyed, which Unity's bool conversion on Object reports as
		// false.
		Near(close.end, close.transform.position);
		Engine.Step(190);
		Assert.False(colour);
	}

	[Fact]
	public void A_black_wall_sparks_and_sounds_where_the_player_hits_it()
	{
		World.InLevel("1_0");
		Engine.Build(() => Obj("BlackWall", 40, 20, typeof(BoxCollider2D)).AddComponent<BlackScript>());
		// The wall's default 1-unit box puts its left face at x 39.5, so the player is placed 0.3
		// units from it; two frames later the player pool holds an active SparkHit and a WallHit
		// whose sound is playing.
		Go(39.2f, 20, 2);
		Transform pool = PoolManager.Pools["PlayerPool"].transform;
		Assert.Contains(pool.Cast<Transform>(), t => t.name.StartsWith("SparkHit") && t.gameObject.activeSelf);
		Assert.Contains(pool.Cast<Transform>(), t => t.name.StartsWith("WallHit") && t.GetComponent<AudioSource>().isPlaying);
	}

	// ---- J15 Music and sound ----

	static ChangeMusicTrigger MusicZone(float x, float y, AudioClip track, float volume)
	{
		// Every music zone changes track after a delay of 0.5; only the clip and the volume vary.
		ChangeMusicTrigger zone = Zone<ChangeMusicTrigger>("MusicZone", x, y);
		zone.track = track;
		zone.volume = volume;
		zone.delay = 0.5f;
		zone.changeTrack = true;
		return zone;
	}

	[Fact]
	public void J15_the_level_music_starts_and_a_music_zone_fades_to_its_track_and_volume()
	{
		World.InLevel("1_0");
		AudioClip forest = Clip("Forest", 60), cave = Clip("Cave", 60);
		Engine.Build(() =>
		{
			// The start zone switches itself off after a frame, so coming back to the origin later
			// does not bring the forest track back.
			MusicZone(0, 0, forest, 0.8f).disableAfterOneFrame = true;
			MusicZone(40, 20, cave, 0.5f);
		});
		Engine.Step(70);
		Assert.Same(forest, Music.clip);
		Assert.True(Music.isPlaying);
		Assert.Equal(0.8f, Music.volume);

		// After 20 frames in the cave zone the volume is already falling below 0.8; 60 more frames
		// later the cave track plays at 0.5.
		Go(40, 20, 20);
		Assert.True(Music.volume < 0.8f);
		Engine.Step(60);
		Assert.Same(cave, Music.clip);
		Assert.True(Music.isPlaying);
		Assert.Equal(0.5f, Music.volume, 2);
		Go(0, 0, 90);
		Assert.Same(cave, Music.clip);
	}

	[Fact]
	public void SoundDespawn_a_pooled_sound_plays_when_spawned_and_goes_back_to_its_pool_after_its_clips_length()
	{
		World.InLevel("1_0");
		Transform prefab = null;
		Engine.Build(() =>
		{
			GameObject sound = Obj("EnemyHitSound", 0, 0, typeof(AudioSource));
			sound.GetComponent<AudioSource>().clip = Clip("Hit", 0.5f);
			sound.AddComponent<SoundDespawn>().poolName = "EnemySound";
			prefab = Engine.MakePrefab(sound).transform;
		});
		SpawnPool pool = PoolManager.Pools["EnemySound"];
		// The hit clip lasts 0.5 seconds: the instance is still active at frame 25 and back in the
		// pool and silent by frame 35.
		Transform first = pool.Spawn(prefab, Vector3.zero, Quaternion.identity);
		Assert.True(first.GetComponent<AudioSource>().isPlaying);
		Engine.Step(25);
		Assert.True(first.gameObject.activeSelf);
		Engine.Step(10);
		Assert.False(first.gameObject.activeSelf);
		Assert.False(first.GetComponent<AudioSource>().isPlaying);

		// Spawning again hands back the same pooled instance, which plays its sound again.
		Transform again = pool.Spawn(prefab, Vector3.zero, Quaternion.identity);
		Assert.Same(first, again);
		Assert.True(again.GetComponent<AudioSource>().isPlaying);
		Engine.Step(35);
		Assert.False(again.gameObject.activeSelf);
	}

	[Fact]
	public void Boss_music_plays_its_intro_then_its_loop_then_its_end_and_a_sound_zone_plays_while_the_player_is_in_it()
	{
		World.InLevel("1_0");
		BossMusic boss = null;
		SwitchSoundEffects zone = null;
		Engine.Build(() =>
		{
			boss = Obj("BossMusic").AddComponent<BossMusic>();
			boss.trackStart = Clip("BossIntro", 1);
			boss.trackLoop = Clip("BossLoop", 3);
			boss.trackEnd = Clip("BossEnd", 2);
			// SwitchSoundEffects takes 3D trigger messages, so its zone is built with Zone3D; both
			// of its sources must play inside the zone and stop outside it.
			zone = Zone3D<SwitchSoundEffects>("WindZone", 40, 20);
			zone.audioEffects = new[] { Audio("Wind"), Audio("Leaves") };
			zone.alsodeactivate = true;
		});
		Engine.Step();
		// The one-second intro plays first, by frame 62 the three-second loop has taken over and
		// is still playing 300 frames later, and StopMusic switches to the end clip.
		boss.SendMessage("PlayMusicBoss");
		Engine.Step(2);
		Assert.Same(boss.trackStart, Music.clip);
		Engine.Step(60);
		Assert.Same(boss.trackLoop, Music.clip);
		Engine.Step(300);
		Assert.True(Music.isPlaying);
		boss.SendMessage("StopMusic");
		Engine.Step(2);
		Assert.Same(boss.trackEnd, Music.clip);

		Go(40, 20, 2);
		Assert.True(zone.audioEffects.All(a => a.isPlaying));
		Go(0, 0, 2);
		Assert.False(zone.audioEffects.Any(a => a.isPlaying));
	}

	// ---- J16 Tutorials ----

	static TutorialController Tutorial()
	{
		// The tutorial is a 3D zone at (40, 20) saved under TutorialBomb, with two hints, a pad
		// hint and a delay of 1.
		TutorialController tutorial = null;
		Engine.Build(() =>
		{
			tutorial = Zone3D<TutorialController>("Tutorial", 40, 20);
			tutorial.gameObject.AddComponent<StateSaver>().keyName = "TutorialBomb";
			tutorial.tutorialObj = Child(tutorial, "Hint");
			tutorial.tutorialObj2 = Child(tutorial, "Hint2");
			tutorial.tutorialPSVita = Child(tutorial, "HintPad");
			tutorial.delay = 1;
			tutorial.activateOnTrigger = true;
		});
		return tutorial;
	}

	[Fact]
	public void J16_a_tutorial_shows_its_hints_after_its_delay_while_the_player_stays_and_is_gone_once_left()
	{
		World.InLevel("1_0");
		TutorialController tutorial = Tutorial();
		// Thirty frames in the zone are too few for the delay; by 70 the first hint shows, 60
		// frames later the second replaces it, and after 60 more the first is back.
		Go(40, 20, 30);
		Assert.False(tutorial.tutorialObj.activeSelf);
		Engine.Step(40);
		Assert.True(tutorial.tutorialObj.activeSelf);
		Engine.Step(60);
		Assert.True(tutorial.tutorialObj2.activeSelf);
		Assert.False(tutorial.tutorialObj.activeSelf);
		Engine.Step(60);
		Assert.True(tutorial.tutorialObj.activeSelf);

		// Leaving the zone destroys the tutorial and saves 1 under 1_0TutorialBomb, so after the
		// reload the rebuilt tutorial is destroyed within two frames.
		Go(0, 0, 2);
		Assert.False(tutorial);
		Assert.Equal(1, SaveClass.GetInt("1_0TutorialBomb"));
		Reload("1_0");
		tutorial = Tutorial();
		Engine.Step(2);
		Assert.False(tutorial);
	}

	[Fact]
	public void Tutorial_animations_play_while_the_player_is_in_their_zone_timed_ones_go_and_the_controls_show_on_request()
	{
		World.InLevel("1_0");
		TutorialController1 animated = null;
		TutorialScript timed = null;
		Engine.Build(() =>
		{
			animated = Zone3D<TutorialController1>("TutorialAnimated", 40, 20);
			animated.tutorialAnimation = animated.gameObject.AddComponent<Animation>();
			animated.tutorialAnimation.playAutomatically = false;
			animated.tutorialAnimation.wrapMode = WrapMode.Loop;
			animated.animationName = "SwipeHint";
			timed = Obj("TutorialTimed").AddComponent<TutorialScript>();
			timed.delay = 1;
		});
		// SwipeHint plays only while the player is inside the zone; by the time it has stopped,
		// about 92 frames after the build, the timed script with delay 1 has destroyed its object.
		Go(40, 20, 30);
		Assert.True(animated.tutorialAnimation.IsPlaying("SwipeHint"));
		Go(0, 0, 62);
		Assert.False(animated.tutorialAnimation.isPlaying);
		Assert.False(timed);

		// Single throws unless the scene holds exactly one InstructionsScript; holding
		// LeftShoulder shows its first two instruction objects, and releasing hides them.
		GameObject[] controls = Engine.All<InstructionsScript>().Single().instruction;
		Assert.False(controls[0].activeSelf);
		Engine.Press(Rewired.ReInput.keyMap["LeftShoulder"]);
		Engine.Step(2);
		Assert.True(controls[0].activeSelf && controls[1].activeSelf);
		Engine.Release(Rewired.ReInput.keyMap["LeftShoulder"]);
		Engine.Step(2);
		Assert.False(controls[0].activeSelf || controls[1].activeSelf);
	}

	// ---- J19 Saved world state ----

	/// <summary>A gate opened by its switch (both keep the state "Gate"), a wall that is gone once the gate is open, a crumbling
	/// rock and Roccosigfried's blast beside it.</summary>
	static (DoorScript gate, DoorSwitch button, GameObject wall, CrumbleRock rock, RoccosigfriedReceiver blast) Gate()
	{
		(DoorScript, DoorSwitch, GameObject, CrumbleRock, RoccosigfriedReceiver) parts = default;
		Engine.Build(() =>
		{
			DoorScript gate = Obj("Gate", 30, 20, typeof(StateSaver)).AddComponent<DoorScript>();
			gate.openUp = true;
			gate.enddistance = 5;
			gate.vel = 1;
			gate.energyColor = new Renderer[0];
			DoorSwitch button = Obj("GateSwitch", 30, 30, typeof(StateSaver)).AddComponent<DoorSwitch>();
			button.doorCollection = new[] { gate.transform };
			button.changeOneTime = true;
			button.energyColor = new Renderer[0];
			GameObject wall = Obj("GateWall", 40, 20, typeof(StateSaver), typeof(StateSwitcher));
			wall.GetComponent<StateSwitcher>().isDifferentFromZero = true;
			// The gate, its switch and the wall share the key Gate, and isDifferentFromZero makes
			// the wall go once that value is non-zero, which the test sees only after a reload.
			foreach (StateSaver saver in new Component[] { gate, button, wall.transform }.Select(c => c.GetComponent<StateSaver>())) saver.keyName = "Gate";
			CrumbleRock rock = Obj("CrumbleRock7", 60, 20, typeof(BoxCollider2D), typeof(MeshRenderer)).AddComponent<CrumbleRock>();
			rock.tag = "CrumbleRock";
			rock.transformCenter = rock.transform;
			rock.rend = rock.GetComponent<MeshRenderer>();
			RoccosigfriedReceiver blast = Obj("Roccosigfried", 62, 20).AddComponent<RoccosigfriedReceiver>();
			blast.thisTransform = blast.transform;
			blast.explosionRange = 3;
			// A layer mask of -1 has every bit set, so the blast covers all layers; the rock at x
			// 60 is 2 units from the blast at x 62, inside explosionRange 3.
			blast.layerExplosion = -1;
			(blast.audioBlast, blast.audioLoop, blast.particleExplosion, blast.obj) = (Audio(), Audio(), Particle(), blast.gameObject.AddComponent<MeshRenderer>());
			Anim(blast.gameObject, true, EventClip("RoccoPulse", 3, true, 0f, "Loop", 2.5f, "Explosion"));
			parts = (gate, button, wall, rock, blast);
		});
		return parts;
	}

	[Fact]
	public void J19_an_opened_door_a_broken_rock_and_a_done_switch_stay_so_after_the_level_is_loaded_again()
	{
		World.InLevel("1_2");
		var level = Gate();
		Engine.Step();
		// Hitting the switch raises the gate by enddistance 5, from y 20 to y 25; within 160
		// frames the rock is destroyed, while the wall is still there.
		level.button.SendMessage("DoDamage", 1);
		Engine.Step(160);
		Assert.Equal(25f, level.gate.transform.position.y, 3);
		Assert.False(level.rock);
		Assert.True(level.wall);

		Reload("1_2");
		level = Gate();
		Engine.Step();
		// After the reload the gate starts at y 25 with cantOpen set, the switch is marked changed
		// and the wall and rock are gone.
		Assert.Equal(25f, level.gate.transform.position.y, 3);
		Assert.True(level.gate.cantOpen && level.button.changed);
		Assert.False(level.wall);
		Assert.False(level.rock);

		// the night variant of the level reads the same saved states
		Reload("1_2night");
		StateSwitcherMultiParam nightWall = null;
		Engine.Build(() =>
		{
			nightWall = Obj("GateWallNight").AddComponent<StateSwitcherMultiParam>();
			nightWall.paramsName = new[] { "Gate" };
			nightWall.isDifferentFromZero = true;
		});
		Engine.Step();
		Assert.False(nightWall);
	}

	[Fact]
	public void Switchers_go_when_their_state_matches_and_a_woken_Last_Forma_and_an_ended_swarm_escape_stay_so()
	{
		World.InLevel("4_1");
		// The values are saved before anything is built: Bridge at 2 and RockB at 1 under the 4_1
		// prefix, and LastFormaWokeUp with no prefix.
		SaveClass.SetInt("4_1Bridge", 2);
		SaveClass.SetInt("4_1RockB", 1);
		SaveClass.SetInt("LastFormaWokeUp", 1);
		GameObject two = null, one = null, multi = null, none = null;
		LastFormaManager forma = null;
		SwarmManager escape = null;
		SwarmScript swarm = null;
		Engine.Build(() =>
		{
			GameObject Switcher(string name, string key, int number)
			{
				GameObject go = Obj(name, 0, 0, typeof(StateSaver), typeof(StateSwitcher));
				go.GetComponent<StateSaver>().keyName = key;
				go.GetComponent<StateSwitcher>().isNumber = number;
				return go;
			}
			// Both switchers read Bridge, so only the one whose isNumber equals the saved 2 is
			// destroyed, and the one set to 1 stays.
			two = Switcher("BridgeAtTwo", "Bridge", 2);
			one = Switcher("BridgeAtOne", "Bridge", 1);
			GameObject Multi(string name, params string[] keys)
			{
				StateSwitcherMultiParam m = Obj(name).AddComponent<StateSwitcherMultiParam>();
				m.paramsName = keys;
				m.isDifferentFromZero = true;
				return m.gameObject;
			}
			// Rocks goes because RockB is 1 even though RockA is unset, while Caves, which reads
			// only RockA, stays.
			multi = Multi("Rocks", "RockA", "RockB");
			none = Multi("Caves", "RockA");

			forma = Obj("LastFormaManager").AddComponent<LastFormaManager>();
			forma.lastForma = Obj("LastForma");
			forma.lastFormaDead = Obj("LastFormaDead");
			forma.lastFormaDead.SetActive(false);

			// The swarm starts kinematic with its collider off, its end lights hidden and its
			// audio idle, and has five lightning bolts of length 2, each aimed at its own target.
			swarm = Obj("Swarm", 0, 0, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(AudioSource)).AddComponent<SwarmScript>();
			swarm.thisTransform = swarm.rippleTransform = swarm.transform;
			swarm.GetComponent<Rigidbody2D>().isKinematic = true;
			swarm.coll = swarm.GetComponent<CircleCollider2D>();
			swarm.coll.enabled = false;
			swarm.swarmAudio = swarm.GetComponent<AudioSource>();
			swarm.swarmAudio.clip = Clip("Swarm", 5);
			swarm.swarmAudio.playOnAwake = false;
			swarm.endLights = Enumerable.Range(0, 4).Select(i => Child(swarm, "EndLight" + i)).ToArray();
			foreach (GameObject light in swarm.endLights) light.SetActive(false);
			Transform[] bolts = Enumerable.Range(0, 5).Select(i => Obj("Lightning" + i, 0, 0, typeof(LineRenderer), typeof(Lightning)).transform).ToArray();
			Transform[] targets = Enumerable.Range(0, 5).Select(i => Obj("LightningTarget" + i).transform).ToArray();
			for (int i = 0; i < 5; i++) { bolts[i].GetComponent<Lightning>().target = targets[i]; bolts[i].GetComponent<Lightning>().length = 2; }
			(swarm.lightningOne, swarm.lightningTwo, swarm.lightningThree, swarm.lightningFour, swarm.lightningFive) = (bolts[0], bolts[1], bolts[2], bolts[3], bolts[4]);
			(swarm.lightningTargetOne, swarm.lightningTargetTwo, swarm.lightningTargetThree, swarm.lightningTargetFour, swarm.lightningTargetFive) = (targets[0], targets[1], targets[2], targets[3], targets[4]);

			// Entering this zone saves 1 under FugaEscaped before the SwarmManager exists.
			TriggerSave end = Zone<TriggerSave>("FugaEnd", 40, 20);
			end.keyName = "FugaEscaped";
			end.val = 1;
		});
		Engine.Step();
		Assert.False(two);
		Assert.True(one);
		Assert.False(multi);
		Assert.True(none);
		Assert.False(forma.lastForma.activeSelf);
		Assert.True(forma.lastFormaDead.activeSelf);

		Go(40, 20, 2);
		// The manager is built after the save, reads FugaEscaped, hides its zone and power
		// cylinder, and places the swarm at local (524, 177.2) with its lights on, collider
		// enabled and sound playing.
		Engine.Build(() =>
		{
			escape = Obj("SwarmManager").AddComponent<SwarmManager>();
			escape.keyName = "FugaEscaped";
			escape.activeZones = new[] { Obj("SwarmZone") };
			escape.powerCylinder = Obj("PowerCylinder");
			escape.swarmObj = swarm.gameObject;
		});
		Engine.Step();
		Assert.False(escape.activeZones[0].activeSelf || escape.powerCylinder.activeSelf);
		Near(new Vector2(524, 177.2f), swarm.transform.localPosition);
		Assert.True(swarm.endLights.All(l => l.activeSelf) && swarm.coll.enabled && swarm.swarmAudio.isPlaying);
	}
}
