/*
 * Boots from the Boot scene and steps ten frames, expecting the main menu, or the demo menu when
 * the demo flag is set, and a LanleLiaManager that is still the same object after another level
 * loads.
 */
using LanleLia;
using LanleLia.Save;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void J1_start_reaches_the_main_menu_with_the_LanleLiaManager_kept()
	{
		World.Fresh();
		Engine.LoadFirst("Boot");
		Engine.Step(10);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		GameObject manager = GameObject.Find("LanleLiaManager");
		Assert.NotNull(manager);
		Assert.NotNull(LanleLiaManager.saveManagerInstance);
		Assert.Same(manager.GetComponent<LanleLia.Controller.ControllerManager>(), LanleLiaManager.controllerManagerInstance);
		Application.LoadLevel("Loader");
		Engine.Step(2);
		Assert.Same(manager, GameObject.Find("LanleLiaManager"));
	}

	[Fact]
	public void J1_demo_flag_boots_the_demo_scenes()
	{
		World.Fresh();
		LanleLia.Demo.DemoManager.demo_mode = true;
		try
		{
			Engine.LoadFirst("Boot");
			Engine.Step(10);
			Assert.Equal("MainMenuDemo", Application.loadedLevelName);
		}
		finally { LanleLia.Demo.DemoManager.demo_mode = false; }
	}
}
