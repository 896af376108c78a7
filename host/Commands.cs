// The start's input: a line a step (an action pressed for a frame, a stick direction held, wait N, show).
using System;
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Runs script lines. Each command steps the game a fixed number of frames.
/// </summary>
public static class Commands
{
	public const int StickFrames = 15;

	public static void Run(string line)
	{
		if (line.Trim().Length == 0) return;
		// Runs of spaces collapse, so the first word is always the command.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w[0])
		{
			// "wait" alone steps one frame. A count that is not a number makes int.Parse throw.
			case "wait": Engine.Step(w.Length > 1 ? int.Parse(w[1]) : 1); break;
			case "show": Console.Write(Show()); break;
			case "Left": Hold("LeftStickHorizontal-"); break;
			case "Right": Hold("LeftStickHorizontal+"); break;
			case "Up": Hold("LeftStickVertical+"); break;
			case "Down": Hold("LeftStickVertical-"); break;
			default:
				// Unknown actions are echoed with "? " and skipped.
				if (!ReInput.keyMap.ContainsKey(w[0])) { Console.WriteLine("? " + line); break; }
				Press(w[0]);
				break;
		}
	}

	/// <summary>Presses an action's key for one frame, then lets the game run a few frames.</summary>
	public static void Press(string action)
	{
		// Down for one frame gives a single button-down. The four frames after let its effect
		// show: five frames in all.
		Engine.Press(ReInput.keyMap[action]);
		Engine.Step();
		Engine.Release(ReInput.keyMap[action]);
		Engine.Step(4);
	}

	/// <summary>Holds a stick direction for a few frames.</summary>
	public static void Hold(string axisKey, int frames = StickFrames)
	{
		// Held 15 frames by default, then one released frame.
		Engine.Press(ReInput.keyMap[axisKey]);
		Engine.Step(frames);
		Engine.Release(ReInput.keyMap[axisKey]);
		Engine.Step();
	}

	/// <summary>What the screen holds: the texts of the visible UI, the selected one marked "> " (the event system's selection, or
	/// the pause menu's choice), and, in a level, the player's position and energy.</summary>
	public static string Show()
	{
		string s = "[" + Application.loadedLevelName + "]\n";
		GameObject selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
		PauseMenu pause = UnityEngine.Object.FindObjectOfType<PauseMenu>();
		foreach (Text t in Engine.All<Text>().Where(Visible))
		{
			Transform parent = t.transform.parent;
			// && binds tighter than ||, so either the event system's selection or the pause menu's
			// chosen child marks a line.
			bool marked = parent != null && parent.gameObject == selected
				|| pause != null && pause.paused && parent == pause.menu.transform && t.transform.GetSiblingIndex() == pause.selected;
			// Empty texts are left out, and line breaks become " | ".
			if (t.text.Length > 0) s += (marked ? "> " : "  ") + t.gameObject.name + ": " + t.text.Replace("\n", " | ") + "\n";
		}
		GameObject player = GameObject.Find("Player");
		if (player != null)
			s += string.Format("  player at ({0:F1}, {1:F1}) energy {2:F2}/{3:F2}\n", player.transform.position.x, player.transform.position.y, GameClass.energyActual, GameClass.energyTotal);
		return s;
	}

	static bool Visible(Text t)
	{
		if (!t.isActiveAndEnabled) return false;
		for (Transform p = t.transform; p != null; p = p.parent)
		{
			CanvasGroup g = p.GetComponent<CanvasGroup>();
			// An active CanvasGroup with alpha at or below 0.01 on the text or any ancestor hides
			// it.
			if (g != null && g.isActiveAndEnabled && g.alpha <= 0.01f) return false;
		}
		return true;
	}
}
