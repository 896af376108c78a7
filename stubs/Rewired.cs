// Stand-in for Rewired (asset store input system): player 0's actions read from the keyboard through UnityEngine.Input.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
	public enum ControllerType { Keyboard, Mouse, Joystick }

	public static class ReInput
	{
		public static readonly PlayerHelper players = new PlayerHelper();

		// The keyboard map: a button action's key; an axis action has "<action>+" and "<action>-" keys.
		public static readonly Dictionary<string, KeyCode> keyMap = new Dictionary<string, KeyCode>
		{
			{ "LeftStickHorizontal+", KeyCode.RightArrow }, { "LeftStickHorizontal-", KeyCode.LeftArrow },
			{ "LeftStickVertical+", KeyCode.UpArrow }, { "LeftStickVertical-", KeyCode.DownArrow },
			{ "Cross", KeyCode.Space }, { "Circle", KeyCode.X }, { "Triangle", KeyCode.C }, { "Square", KeyCode.Z },
			{ "RightShoulder", KeyCode.E }, { "LeftShoulder", KeyCode.Q }, { "Pause", KeyCode.Escape },
		};

		public class PlayerHelper
		{
			readonly List<Player> list = new List<Player>();
			public Player GetPlayer(int playerId)
			{
				while (list.Count <= playerId) list.Add(new Player(list.Count));
				return list[playerId];
			}
		}

		internal static bool Key(string action, System.Func<KeyCode, bool> test)
		{
			return keyMap.TryGetValue(action, out KeyCode k) && test(k);
		}
	}

	public class Player
	{
		public readonly int id;
		public readonly ControllerHelper controllers = new ControllerHelper();
		internal Player(int id) { this.id = id; }

		public float GetAxis(string actionName)
		{
			return (ReInput.Key(actionName + "+", Input.GetKey) ? 1f : 0f) - (ReInput.Key(actionName + "-", Input.GetKey) ? 1f : 0f);
		}
		public bool GetButton(string actionName) { return ReInput.Key(actionName, Input.GetKey); }
		public bool GetButtonDown(string actionName) { return ReInput.Key(actionName, Input.GetKeyDown); }
		public bool GetButtonUp(string actionName) { return ReInput.Key(actionName, Input.GetKeyUp); }
		public bool GetAnyButtonDown()
		{
			foreach (KeyCode k in ReInput.keyMap.Values) if (Input.GetKeyDown(k)) return true;
			return false;
		}

		public class ControllerHelper
		{
			readonly Controller keyboard = new Controller(ControllerType.Keyboard);
			// Only the keyboard exists here: it is the last active controller.
			public Controller GetLastActiveController() { return keyboard; }
		}
	}

	public class Controller
	{
		public readonly ControllerType type;
		internal Controller(ControllerType type) { this.type = type; }
		public bool GetAnyButtonDown() { return Input.anyKeyDown; }
	}
}
