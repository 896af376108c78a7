// The start: registers the scenes, boots the game and runs the frame loop, fed by standard input a line a step.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Engine.OnLog = Console.WriteLine;
		LanleLia.Demo.DemoManager.demo_mode = Array.IndexOf(args, "--demo") >= 0;
		Scenes.RegisterAll();
		Engine.LoadFirst("Boot");
		Engine.Step(10);
		string line;
		while ((line = Console.ReadLine()) != null && !Engine.QuitRequested)
			Commands.Run(line.Trim());
		Engine.Step(10);
		Engine.Quit();
		return 0;
	}
}
