/*
 * Plays the game's level flow end to end: each test enters a level with World.InLevel, runs frames
 * with Engine.Step and drives input through Commands or raw key presses, then checks the static
 * GameClass state, the save store and the loaded scene. The tests cover a new game and the pause
 * map, an exit that saves and loads the next level, death and the pause menu, and stick, button
 * and touch control. GameClass is static and shared, so every test begins by entering its own
 * level instead of building on another test's state.
 */
using LanleLia.Save;
using UnityEngine;
using Xunit;

public class LevelFlowTests
{
	/// <summary>
	/// GameObject.Find returns null when no active object has the name, so a missing spawn point
	/// throws here instead of failing an assertion.
	/// </summary>
	static Vector3 At(string name) { return GameObject.Find(name).transform.position; }

	[Fact]
	public void J5_a_new_game_starts_the_first_level_with_the_player_rig_at_its_spawn_point()
	{
		PlayerController player = World.InLevel("1_0");
		Assert.Equal(1, GameClass.zoneDiscovered);
		Assert.Single(Object.FindObjectsOfType<PlayerController>());
		Assert.Equal(At("SpawnPoint1"), player.transform.position);
		Assert.True(GameClass.alive);
		Assert.False(GameClass.controlDisabled);
		Assert.Equal(1, SaveClass.GetInt("1_0visited"));

		// Reloading the same level must neither raise zoneDiscovered again nor leave a second
		// player behind.
		Application.LoadLevel("1_0");
		Engine.Step(3);
		Assert.Equal(1, GameClass.zoneDiscovered);
		Assert.Single(Object.FindObjectsOfType<PlayerController>());

		// the pause shows the map: the visited zone in the completed colour, the current one lit; resuming hides it
		Application.LoadLevel("1_1");
		Engine.Step(3);
		Commands.Press("Pause");
		Map map = Object.FindObjectOfType<Map>();
		Assert.True(map.GetComponent<Camera>().enabled && map.mapObject.activeSelf);
		// map.map has one child per level name: the visited 1_0 has its own renderer off and shows
		// colorComplete on its Area child, while the current 1_1 is lit in inZoneColor.
		Transform visited = map.map.Find("1_0"), current = map.map.Find("1_1");
		Assert.True(visited.gameObject.activeSelf && !visited.GetComponent<Renderer>().enabled);
		Assert.Equal(map.colorComplete, visited.Find("Area").GetComponent<Renderer>().material.color);
		Assert.True(current.GetComponent<Renderer>().enabled);
		Assert.Equal(map.inZoneColor, current.GetComponent<Renderer>().material.color);
		// A level that was never entered stays inactive on the map.
		Assert.False(map.map.Find("1_2").gameObject.activeSelf);
		// Twenty frames let the map's opening effect finish: the vertical scale is back to 1 and
		// the TV effect is off.
		Engine.Step(20);
		Assert.Equal(1f, map.map.localScale.y);
		Assert.False(map.tvEffect.enabled);
		Commands.Press("Pause");
		Assert.False(map.GetComponent<Camera>().enabled || map.mapObject.activeSelf);
	}

	[Fact]
	public void J6_an_exit_saves_and_loads_the_next_level_through_the_Loader_at_its_spawn_point()
	{
		PlayerController player = World.InLevel("1_0");
		// The exit is a trigger at x 3 that names level 1_1 and spawn point 2; one frame runs
		// before the player is moved onto it.
		Engine.Build(() =>
		{
			GameObject exit = new GameObject("Exit");
			exit.transform.position = new Vector3(3, 0, 0);
			exit.AddComponent<BoxCollider2D>().isTrigger = true;
			ChangeArea area = exit.AddComponent<ChangeArea>();
			area.levelToLoad = "1_1";
			area.spawnPointNumber = 2;
		});
		Engine.Step();
		player.transform.position = new Vector3(3, 0, 0);
		// Control is already taken away after 30 frames, and 40 more frames carry the load through
		// the Loader scene, which the log records, into 1_1.
		Engine.Step(30);
		Assert.True(GameClass.controlDisabled);
		Engine.Step(40);
		Assert.Equal("1_1", Application.loadedLevelName);
		Assert.Contains("[scene] Loader", Engine.Log);
		Assert.Equal(At("SpawnPoint2"), World.Player.transform.position);
		Assert.False(GameClass.controlDisabled);
		// Reading the save back shows that the exit stored the level and the spawn point number it
		// sent the player to.
		SaveManager.Load();
		Assert.Equal("1_1", SaveClass.GetString("Level"));
		Assert.Equal(2, SaveClass.GetInt("SpawnPoint"));
	}

	[Fact]
	public void J7_death_reloads_with_half_energy_pause_stops_the_game_and_BackToMain_returns_to_the_menu()
	{
		PlayerController player = World.InLevel("1_0");
		// Five damage kills the player in a fresh 1_0, and 90 frames later the same level is
		// loaded again with energyActual at half of energyTotal.
		player.DoDamage(5, Vector3.zero, false, 0, false, 0);
		Assert.False(GameClass.alive);
		Engine.Step(90);
		Assert.Equal("1_0", Application.loadedLevelName);
		Assert.True(GameClass.alive);
		Assert.Equal(GameClass.energyTotal / 2, GameClass.energyActual);

		// With timeScale at 0, holding the stick leaves the player where it was.
		Commands.Press("Pause");
		Assert.True(GameClass.paused);
		Assert.Equal(0f, Time.timeScale);
		Vector3 before = World.Player.transform.position;
		Commands.Hold("LeftStickHorizontal+");
		Assert.Equal(before, World.Player.transform.position);
		Commands.Press("Pause");
		Assert.False(GameClass.paused);
		Assert.Equal(1f, Time.timeScale);

		// The pause menu opens on Resume; one push down moves it to Main menu, and Cross chooses
		// it.
		Commands.Press("Pause");
		Assert.Contains("> Resume: Resume", Commands.Show());
		Commands.Hold("LeftStickVertical-");
		Assert.Contains("> Main menu: Main menu", Commands.Show());
		Commands.Press("Cross");
		Engine.Step(3);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Null(GameObject.Find("PlayerObj"));
	}

	[Fact]
	public void J9_the_stick_moves_the_ship_and_a_button_uses_only_an_owned_power()
	{
		PlayerController player = World.InLevel("1_0");
		float x = player.transform.position.x;
		Commands.Hold("LeftStickHorizontal+");
		Assert.True(player.transform.position.x > x + 0.5f);
		float playTime = GameClass.playTime;
		Engine.Step(60);
		Assert.True(GameClass.playTime > playTime + 0.9f);

		// The key is released and a frame is run before the shield is granted, so the later Cross
		// is a new press rather than a held one.
		GameClass.shield = false;
		Engine.Press(Rewired.ReInput.keyMap["Cross"]);
		Engine.Step();
		Assert.False(player.shieldActive);
		Engine.Release(Rewired.ReInput.keyMap["Cross"]);
		Engine.Step();
		GameClass.shield = true;
		Engine.Press(Rewired.ReInput.keyMap["Cross"]);
		Engine.Step();
		Assert.True(player.shieldActive);

		// a thumb put on the left stick's area of the screen and moved right moves the ship too
		Object.FindObjectOfType<dualpad>().leftStickBounds = new Rect(0, 0, Screen.width / 2, Screen.height);
		x = player.transform.position.x;
		// The finally block empties Input.touches, so the fake finger cannot carry into later
		// frames or tests even when a step throws.
		try
		{
			Input.touches = new[] { new Touch { fingerId = 1, position = new Vector2(100, 100), phase = TouchPhase.Began } };
			Engine.Step();
			Input.touches = new[] { new Touch { fingerId = 1, position = new Vector2(200, 100), phase = TouchPhase.Moved } };
			// A finger that begins at x 100 and is dragged to x 200, then held for 15 frames, must
			// push the ship right just as the stick does.
			Engine.Step(15);
		}
		finally { Input.touches = new Touch[0]; }
		Assert.True(player.transform.position.x > x + 0.5f);
	}
}
