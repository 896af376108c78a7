/*
 * Drives the main menu end to end through the same text lines the host reads. Each test boots to
 * the title, feeds button names through Go, then checks the menu's text dump from Commands.Show,
 * the save slots or engine flags. Start wipes the world before loading Boot. Restart only resets
 * the engine and registers the scenes again, so whatever the menu wrote to the save folder is
 * still there on the next boot; J3 relies on this to see slot 1 survive a quit.
 */
using System.Linq;
using LanleLia.Save;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// World.Fresh runs before Boot loads. Ten frames then let the boot sequence reach the title
	/// screen that the first asserts expect.
	/// </summary>
	static void Start()
	{
		World.Fresh();
		Engine.LoadFirst("Boot");
		Engine.Step(10);
	}

	// The game started again, on the same save folder.
	static void Restart()
	{
		// Reset, register the scenes again, then load Boot and step ten frames as Start does, but
		// without World.Fresh.
		Engine.Reset();
		Scenes.RegisterAll();
		Engine.LoadFirst("Boot");
		Engine.Step(10);
	}

	// Input lines as the host reads them ("Cross", "Down", "wait 60").
	static void Go(params string[] lines)
	{
		foreach (string line in lines) Commands.Run(line);
	}

	[Fact]
	public void J2_title_main_menu_credits_and_exit_with_confirmation()
	{
		Start();
		// The title shows its press prompt. The first Cross leaves it, so the prompt must be gone
		// and the cursor mark "> " must sit on Play.
		Assert.Contains("Press: Press", Commands.Show());
		Go("   ", "Cross"); // a line of only spaces is no step
		Assert.Contains("> Play: Play", Commands.Show());
		Assert.DoesNotContain("Press:", Commands.Show());
		// Two Downs from Play reach Credits. Sixty waited frames let the credits scroll, so the
		// scroll position drops below its top value of 1.
		Go("Down", "Down", "Cross", "wait 60");
		Assert.Contains("CreditsText: FORMA.8", Commands.Show());
		Assert.True(Engine.All<ScrollRect>().Single().verticalNormalizedPosition < 1f);
		// Circle backs out of Credits and three Downs reach the quit entry. Its confirmation opens
		// on No, so a Cross there would not quit.
		Go("Circle", "Down", "Down", "Down", "Cross");
		Assert.Contains("Explanation: Do you really want to quit?", Commands.Show());
		Assert.Contains("> No: No", Commands.Show());
		Assert.False(Engine.QuitRequested);
		// Left moves the cursor from No to the confirming choice, and only then does Cross set
		// QuitRequested.
		Go("Left", "Cross");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void J3_new_game_copy_and_erase_slots()
	{
		Start();
		// Cross leaves the title, Cross opens Play, and the third Cross starts a game in slot 1,
		// which is stored at once. After 200 frames the first level, 1_0, is loaded.
		Go("Cross", "Cross", "Cross");
		Assert.True(SaveClass.CheckStatusSlot(1));
		Engine.Step(200);
		Assert.Equal("1_0", Application.loadedLevelName);

		Application.LoadLevel("MainMenu");
		Engine.Step();
		Go("Cross", "Cross");
		Assert.Contains("Slot1: Slot 1 - 0.7%", Commands.Show());
		// Back out, quit through the confirmation and restart on the same save folder. Slot 1 must
		// still read 0.7%.
		Go("Circle", "Down", "Down", "Down", "Cross", "Left", "Cross");
		Restart();
		Go("Cross", "Cross");
		Assert.Contains("Slot1: Slot 1 - 0.7%", Commands.Show());
		// Four Downs reach the copy entry. The next Crosses open it and pick slot 1, then slot 2,
		// as the confirmation text shows.
		Go("Down", "Down", "Down", "Down", "Cross", "Cross", "Cross");
		Assert.Contains("Explanation: Copy slot 1 to slot 2?", Commands.Show());
		Go("Left", "Cross");
		Assert.True(SaveClass.CheckStatusSlot(2));

		Go("Down", "Down", "Down", "Down", "Down", "Cross", "Down", "Cross");
		Assert.Contains("Explanation: Erase slot 2?", Commands.Show());
		Go("Left", "Cross");
		// SaveManager.Load rereads the stored data, so both slot checks see what the erase wrote,
		// not only what the menu holds in memory.
		SaveManager.Load();
		Assert.True(SaveClass.CheckStatusSlot(1));
		Assert.False(SaveClass.CheckStatusSlot(2));
	}

	[Fact]
	public void J4_vibration_and_language_options_are_applied_and_kept()
	{
		Start();
		// A QualityMenu is built on its own and its Fast button clicked. One frame later the
		// quality level must be 1.
		Engine.Build(() => new GameObject("QualityMenu").AddComponent<QualityMenu>());
		Engine.Click("Fast");
		Engine.Step();
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		// Open the options, step to vibration and toggle it with Right. It must read Off; the next
		// line leaves the options through their Left, Cross confirmation.
		Go("Cross", "Down", "Cross", "Down", "Cross", "Right", "Cross");
		Assert.Contains("VibrationValue: Off", Commands.Show());
		Go("Down", "Down", "Down", "Down", "Cross", "Left", "Cross");
		// SaveMap is cleared before SaveManager.Load, so the Vibration value of 1 can only come
		// from what the options menu saved.
		SaveMap.DeleteAll();
		SaveManager.Load();
		Assert.Equal(1, SaveMap.GetInt("Vibration"));

		Application.LoadLevel("MainMenu");
		Engine.Step();
		Go("Cross", "Down", "Cross");
		Assert.Contains("VibrationValue: Off", Commands.Show());
		// Right on the language entry switches the text, so after the confirmed exit Play reads
		// Gioca. The next sequence switches it back to Play.
		Go("Cross", "Right", "Cross", "Down", "Down", "Down", "Down", "Down", "Cross", "Left", "Cross");
		Assert.Contains("Play: Gioca", Commands.Show());
		Go("Down", "Cross", "Cross", "Left", "Cross", "Down", "Down", "Down", "Down", "Down", "Cross", "Left", "Cross");
		Assert.Contains("Play: Play", Commands.Show());

		// From the options, four Downs reach the entry that loads the ControllerMapper scene, and
		// a Cross there returns to MainMenu.
		Go("Down", "Cross", "Down", "Down", "Down", "Down", "Cross");
		Assert.Equal("ControllerMapper", Application.loadedLevelName);
		Go("Cross");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
