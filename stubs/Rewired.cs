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
		/// <summary>
		/// Any key or mouse button counts here through Input.anyKeyDown, whatever this controller's
		/// type; Rewired reads only this controller's own buttons.
		/// </summary>
		public bool GetAnyButtonDown() { return Input.anyKeyDown; }
	}
}

namespace Rewired.Integration.UnityUI
{
	using UnityEngine.EventSystems;

	/// <summary>Rewired's UI input module: player 0's axes move the selection (again after repeatDelay, then inputActionsPerSecond),
	/// its buttons submit and cancel.</summary>
	public class RewiredStandaloneInputModule : BaseInputModule
	{
		public string horizontalAxis = "UIHorizontal", verticalAxis = "UIVertical", submitButton = "UISubmit", cancelButton = "UICancel";
		public float inputActionsPerSecond = 10f, repeatDelay = 0.5f;
		float nextMove = -1f;

		/// <summary>
		/// Handles only axis moves, submit and cancel; Rewired's module also sends pointer and
		/// mouse events, which this stub never does.
		/// </summary>
		public override void Process()
		{
			EventSystem es = GetComponent<EventSystem>();
			Player p = ReInput.players.GetPlayer(0);
			Vector2 v = new Vector2(p.GetAxis(horizontalAxis), p.GetAxis(verticalAxis));
			if (v == Vector2.zero) nextMove = -1f;
			else if (Time.unscaledTime >= nextMove)
			{
				MoveDirection dir = Mathf.Abs(v.x) > Mathf.Abs(v.y) ? (v.x > 0 ? MoveDirection.Right : MoveDirection.Left) : (v.y > 0 ? MoveDirection.Up : MoveDirection.Down);
				nextMove = Time.unscaledTime + (nextMove < 0f ? repeatDelay : 1f / inputActionsPerSecond);
				Send(EventTriggerType.Move, new AxisEventData(es) { moveDir = dir, moveVector = v });
			}
			if (p.GetButtonDown(submitButton)) Send(EventTriggerType.Submit, new BaseEventData(es));
			if (p.GetButtonDown(cancelButton)) Send(EventTriggerType.Cancel, new BaseEventData(es));
		}
	}
}
