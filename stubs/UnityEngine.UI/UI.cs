// Stand-in for Unity's UI: canvases, UnityEngine.UI graphics and controls, UnityEngine.EventSystems selection (plain state, no drawing).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition, sizeDelta;
	}

	public class Canvas : Behaviour { }

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true, blocksRaycasts = true;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
		public Font font;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class ScrollRect : Behaviour
	{
		float vertical = 1f;
		public float verticalNormalizedPosition { get { return vertical; } set { vertical = Mathf.Clamp01(value); } }
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
		public void Select() { if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject); }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}

namespace UnityEngine.EventSystems
{
	public enum MoveDirection { Left, Up, Right, Down, None }

	/// <summary>Holds the selected UI object; the last enabled one is current.</summary>
	public class EventSystem : Behaviour
	{
		public static EventSystem current;
		[NonSerialized] GameObject selected;
		public GameObject currentSelectedGameObject { get { return selected; } }
		public void SetSelectedGameObject(GameObject selected) { this.selected = selected; }
		internal override void Enabled() { base.Enabled(); current = this; }
		internal override void Disabled() { base.Disabled(); if (current == this) current = null; }
	}

	public class BaseEventData
	{
		protected EventSystem eventSystem;
		public BaseEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }
		public GameObject selectedObject { get { return eventSystem.currentSelectedGameObject; } set { eventSystem.SetSelectedGameObject(value); } }
	}

	public class AxisEventData : BaseEventData
	{
		public MoveDirection moveDir = MoveDirection.None;
		public Vector2 moveVector;
		public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
	}
}
