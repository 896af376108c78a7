// Unity's part for the levels: any level scene's root objects (SceneManager, spawn points, pools, music) and the PlayerObj
// prefab with the player rig, and the Loader scene, built in code as the scenes would hold them (art is a blank placeholder).
using UnityEngine;
using UnityEngine.UI;

public static class LevelScene
{
	public static readonly string[] PoolNames = {
		"EssentialParticlePool", "PlayerPool", "BossManager", "RotaiaPoolManager", "EnemySound", "BonusTemple", "PoolManager",
		"Trails", "MembranalPool", "MechUridiumPool", "Jumper", "RockPool", "LavaPool", "Explosion", "EnemyPool", "CrumbleRockPool",
		"PlayerManager", "IcePool", "HerbPool", "GuardianPool", "FlyShooterLava", "EnemyMissile", "EnemyHomeMissile",
		"DestructableWall", "CubePool", "CrystalPool" };

	/// <summary>The project's layers: the player's wide sensor (out of the rays and blasts aimed at the player), the enemies that
	/// it wakes, the player's bomb sent back at him, the player, the power triangles that glow as the sensor nears, the blink's
	/// target, and the player's bombs and the reflected enemy missiles (PlayerBomb, EnemyMissile*).</summary>
	public const int PlayerTriggerLayer = 8, EnemyLayer = 9, PlayerBombLayer = 10, PlayerLayer = 12, KeyLayer = 13, BlinkLayer = 14, PlayerMissileLayer = 23;

	public static void Register()
	{
		// the project's layer collision matrix: the sensor meets only the enemies and the power triangles (PlayerTrigger,
		// PowerTriangle look for it); the player's missiles don't meet the player
		for (int layer = 0; layer < 32; layer++) Physics2D.IgnoreLayerCollision(PlayerTriggerLayer, layer, layer != EnemyLayer && layer != KeyLayer);
		Physics2D.IgnoreLayerCollision(PlayerLayer, PlayerMissileLayer);
		// the blink's target meets only the level's walls (Default)
		for (int layer = 1; layer < 32; layer++) Physics.IgnoreLayerCollision(BlinkLayer, layer);
		Engine.ExecutionOrder["SceneManager"] = -100;
		Engine.FallbackScene = Build;
		Engine.RegisterScene("Loader", () => new GameObject("Loader").AddComponent<Flushandload>());
	}

	/// <summary>A level: its SceneManager (which instantiates the player rig), spawn points 1..3 ten units apart, the pools, the music.</summary>
	public static void Build(string level)
	{
		GameObject managerObj = new GameObject("SceneManager");
		SceneManager manager = managerObj.AddComponent<SceneManager>();
		manager.linktoReadSceneNames = managerObj.AddComponent<ReadSceneNames>();
		manager.tempCamera = new GameObject("tempCamera", typeof(Camera));
		manager.PlayerObj = Engine.MakePrefab(PlayerRig());
		for (int i = 1; i <= 3; i++)
			new GameObject("SpawnPoint" + i, typeof(SpawnPoint)).transform.position = new Vector3((i - 1) * 10, 0, 0);
		foreach (string pool in PoolNames)
		{
			// the pool's object is not named after it: GameObject.Find("Explosion") looks for the level's explosion emitter
			SpawnPool spawnPool = new GameObject("SpawnPool " + pool).AddComponent<SpawnPool>();
			spawnPool.poolName = pool;
			if (pool == "PlayerPool") spawnPool.prefabsList.AddRange(WallHits());
		}
		if (!GameObject.Find("BackgroundMusic(Clone)"))
		{
			GameObject music = new GameObject("BackgroundMusic(Clone)");
			music.AddComponent<AudioSource>().loop = true;
			music.AddComponent<MusicScript>();
		}
	}

	/// <summary>PlayerObj: the player, its camera, pause menu, fade, pad input and HUD; kept across loads.</summary>
	public static GameObject PlayerRig()
	{
		GameObject root = new GameObject("PlayerObj");
		root.AddComponent<DontDestroy>();

		GameObject player = Child(root, "Player");
		player.tag = "Player";
		player.layer = PlayerLayer;
		Rigidbody2D body = player.AddComponent<Rigidbody2D>();
		body.gravityScale = 0;
		body.drag = 2;
		player.AddComponent<CircleCollider2D>().radius = 0.5f;
		player.AddComponent<SphereCollider>().radius = 0.5f;
		player.AddComponent<Rigidbody>().useGravity = false;
		PlayerController controller = player.AddComponent<PlayerController>();
		controller.playerMeshTrans = Child(player, "PlayerMesh").transform;
		controller.templeLight = Child(player, "TempleLight");
		controller.templeLight.SetActive(false);
		GameObject trigger = Child(player, "PlayerTrigger");
		trigger.tag = "PlayerTrigger";
		trigger.AddComponent<Rigidbody2D>().isKinematic = true;
		CircleCollider2D near = trigger.AddComponent<CircleCollider2D>();
		near.isTrigger = true;
		near.radius = 6;
		trigger.AddComponent<PlayerTrigger>();
		trigger.layer = PlayerTriggerLayer;
		controller.bombPrefab = BombPrefab();
		controller.staticShieldPrefab = Asset("StaticShield", typeof(StaticShield)).transform;
		StaticShield shield = controller.staticShieldPrefab.GetComponent<StaticShield>();
		shield.timer = 3;
		shield.vel = 2;
		shield.endScale = Vector3.one * 2;
		shield.explosionParticle = Burst("StaticShieldExplosion");
		controller.turboTrail = Asset("TurboTrail", typeof(TrailRenderer), typeof(Trail)).transform;
		GameObject blink = Child(player, "BlinkTarget");
		blink.AddComponent<BlinkTrigger>().linkToPlayerScript = controller;
		blink.AddComponent<SphereCollider>().radius = 0.5f;
		blink.AddComponent<Rigidbody>().useGravity = false;
		blink.layer = BlinkLayer;
		controller.blinkTarget = blink.transform;

		GameObject fade = Child(root, "Fadeout");
		fade.AddComponent<CanvasGroup>();
		fade.AddComponent<FadeEffect>();

		GameObject cameraObj = Child(root, "mainCamera");
		cameraObj.tag = "MainCamera";
		Camera camera = cameraObj.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 10;
		CameraScript cameraScript = cameraObj.AddComponent<CameraScript>();
		cameraScript.fadeOut = fade;
		cameraScript.followPlayerX = cameraScript.followPlayerY = true;
		cameraScript.limitright = cameraScript.limitup = 1000;
		cameraScript.limitleft = cameraScript.limitdown = -1000;
		cameraScript.smoothTime = 0.2f;

		PauseMenu pause = Child(root, "PauseMenu").AddComponent<PauseMenu>();
		pause.menu = Child(pause.gameObject, "Menu");
		foreach (string choice in new[] { "Resume", "Main menu" }) Child(pause.menu, choice).AddComponent<Text>().text = choice;

		dualpad pad = Child(root, "dualpad").AddComponent<dualpad>();
		pad.linktoPlayerController = controller;
		pad.linktoPauseMenu = pause;

		GameObject hud = Child(root, "HUD");
		KeysHud keys = hud.AddComponent<KeysHud>();
		keys.key = Child(hud, "Key");
		keys.keyNumberObj = Child(hud, "KeyNumber");
		keys.keyNumber = keys.keyNumberObj.AddComponent<TextMesh>();
		MysteryObjHUD mystery = hud.AddComponent<MysteryObjHUD>();
		mystery.mysteryObj = Child(hud, "Mystery");
		mystery.mysteryNumberObj = Child(hud, "MysteryNumber");
		mystery.mysteryNumber = mystery.mysteryNumberObj.AddComponent<TextMesh>();
		FlowerPiecesHud flowers = hud.AddComponent<FlowerPiecesHud>();
		flowers.flowersPieces = new GameObject[3];
		flowers.flowersPiecesFull = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			if (i < 3) flowers.flowersPieces[i] = Child(hud, "FlowerPiece" + i);
			flowers.flowersPiecesFull[i] = Child(hud, "FlowerPieceFull" + i);
		}
		InstructionsScript instructions = hud.AddComponent<InstructionsScript>();
		instructions.instruction = new[] { Child(hud, "Instruction0"), Child(hud, "Instruction1"), Child(hud, "Instruction2") };
		MapRig(root, pause, camera);
		return root;
	}

	/// <summary>The map on the pause menu's object, the map camera (its map object with a blank zone per level of the scene's
	/// ReadSceneNames list, the HUD background), a HUD camera, and AirPlay, which sets the three cameras on the displays.</summary>
	static void MapRig(GameObject root, PauseMenu pause, Camera mainCamera)
	{
		GameObject mapCameraObj = pause.gameObject;
		Map map = pause.linkToMap = mapCameraObj.AddComponent<Map>();
		Camera mapCamera = mapCameraObj.AddComponent<Camera>();
		mapCamera.enabled = false;
		map.tvEffect = mapCameraObj.AddComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>();
		map.tvEffect.enabled = false;
		map.mapObject = Child(mapCameraObj, "MapObject");
		map.map = Child(map.mapObject, "Zones").transform;
		foreach (string level in GameObject.Find("SceneManager").GetComponent<ReadSceneNames>().scenes)
		{
			GameObject zone = Child(map.map.gameObject, level);
			zone.AddComponent<MeshRenderer>();
			Child(zone, "Area").AddComponent<MeshRenderer>();
		}
		map.tvLine = Child(map.mapObject, "TvLine").transform;
		map.alberamideParticellare = Child(map.mapObject, "Alberamide").AddComponent<ParticleSystem>();
		map.mapObject.SetActive(false);
		map.sfondoHUD = Child(mapCameraObj, "SfondoHUD");
		map.sfondoHUDImage = map.sfondoHUD.AddComponent<Image>();
		map.sfondoHUD.SetActive(false);
		map.backColorStart = Color.clear;
		map.backColorEnd = Color.black;
		map.inZoneColor = Color.white;
		map.colorComplete = Color.green;
		map.incompleteColor = map.incompleteColorInZone = Color.yellow;
		map.changeColorSpeed = 1;

		Camera hudCamera = Child(root, "hudCamera").AddComponent<Camera>();
		hudCamera.cullingMask = mapCamera.cullingMask = 1 << 5; // the UI layer only: neither sees the level
		AirPlay airPlay = Child(root, "AirPlay").AddComponent<AirPlay>();
		airPlay.mainCamera = mainCamera;
		airPlay.hudCamera = hudCamera;
		airPlay.mapCamera = mapCamera;
		airPlay.cameraMap = mapCameraObj.transform;
		airPlay.displayRes = new Vector2(1920, 1080);
	}

	/// <summary>The player's bomb: aim line, light obstructor, particles, and its explosion, sound, effect collider and missile trail prefabs.</summary>
	static Transform BombPrefab()
	{
		GameObject go = new GameObject("PlayerBomb", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(LineRenderer), typeof(PicoGames.VLS2D.VLSObstructor));
		go.tag = "PlayerBomb";
		go.GetComponent<Rigidbody2D>().gravityScale = 0;
		go.GetComponent<CircleCollider2D>().radius = 0.3f;
		PlayerBomb b = go.AddComponent<PlayerBomb>();
		b.VLSObstructor = go.GetComponent<PicoGames.VLS2D.VLSObstructor>();
		b.aimLine = go.GetComponent<LineRenderer>();
		b.bombParticle = Child(go, "BombParticle").AddComponent<ParticleSystem>();
		b.bombCharge = Child(go, "BombCharge").AddComponent<ParticleSystem>();
		b.missileParticle = Child(go, "MissileParticle").AddComponent<ParticleSystem>();
		b.missileParticleReverted = Child(go, "MissileParticleReverted").AddComponent<ParticleSystem>();
		b.bombTimer = 1;
		b.bombRange = 3;
		b.missileRange = 2;
		b.flingForce = 800;
		b.layerBomb = b.layerBombReverted = ~(1 << PlayerTriggerLayer | 1 << PlayerBombLayer | 1 << PlayerMissileLayer);
		b.layerToTest = b.layerBomb & ~(1 << PlayerLayer);
		b.playerBombExplosion = Burst("BombExplosion");
		b.playerMissileExplosion = b.bombLavaParticle = b.missileFlingParticle = Burst("MissileExplosion");
		b.playerBombExplosionAudio = b.missileSound = Asset("BombSound", typeof(AudioSource)).transform;
		b.effectColliderBig = b.effectColliderSmall = Asset("EffectCollider").transform;
		GameObject trail = Asset("MissileTrail", typeof(TrailRenderer), typeof(TrailBomb));
		trail.GetComponent<TrailBomb>().thisTrail = trail.GetComponent<TrailRenderer>();
		b.missileTrail = trail.transform;
		return Engine.MakePrefab(go).transform;
	}

	/// <summary>The black walls' sparks and hit sounds, which BlackScript takes from the PlayerPool by name.</summary>
	static System.Collections.Generic.IEnumerable<Transform> WallHits()
	{
		yield return Burst("SparkHit").transform;
		yield return Burst("SparkStay").transform;
		foreach (string name in new[] { "WallHit", "WallHit1", "WallHit2", "WallHit3" })
		{
			AudioSource sound = Asset(name, typeof(AudioSource)).GetComponent<AudioSource>();
			sound.clip = AudioClip.Create(name, 22050, 1, 44100, false);
			yield return sound.transform;
		}
	}

	public static GameObject Asset(string name, params System.Type[] types) { return Engine.MakePrefab(new GameObject(name, types)); }

	public static ParticleSystem Burst(string name)
	{
		ParticleSystem p = Asset(name, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		p.loop = false;
		p.duration = p.startLifetime = 0.5f;
		return p;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}
}
