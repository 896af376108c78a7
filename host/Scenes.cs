// Unity's part: each scene's root objects, built in code as the scene files would hold them (art is a blank placeholder).
using UnityEngine;

public static class Scenes
{
	public static void RegisterAll()
	{
		LevelScene.Register();
		Engine.RegisterScene("Boot", () => new GameObject("Begin").AddComponent<Begin>());
		Engine.RegisterScene("FirstLoader", FirstLoader);
		Engine.RegisterScene("FirstLoaderDemo", FirstLoader);
		Engine.RegisterScene("MainMenu", MainMenuScene.Build);
		Engine.RegisterScene("MainMenuDemo", MainMenuScene.Build);
		Engine.RegisterScene("ControllerMapper", MainMenuScene.BuildControllerMapper);
		Engine.RegisterScene("END", EndScenes.End);
		Engine.RegisterScene("ThanksDemo", EndScenes.ThanksDemo);
	}

	// FirstLoader's own script is in no file: the scene holds the persistent LanleLiaManager and goes on to the menu.
	static void FirstLoader()
	{
		GameObject manager = new GameObject("LanleLiaManager");
		manager.AddComponent<LanleLia.Controller.ControllerManager>();
		manager.AddComponent<LanleLia.LanleLiaManager>();
		Application.LoadLevelAsync(LanleLia.Demo.DemoManager.demo_mode ? "MainMenuDemo" : "MainMenu");
	}
}
