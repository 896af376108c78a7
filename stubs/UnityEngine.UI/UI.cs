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
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
	}

	public class UnityEvent<T0>
	{
		List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0); }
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

	public struct Navigation
	{
		public enum Mode { None = 0, Automatic = 3 }
		public Mode mode;
	}

	/// <summary>A control the event system selects: a move goes to the nearest interactable selectable that way (Unity's
	/// automatic navigation); a parent CanvasGroup that is not interactable makes it not interactable.</summary>
	public class Selectable : Behaviour
	{
		public bool interactable = true;
		public Navigation navigation = new Navigation { mode = Navigation.Mode.Automatic };
		/// <summary>
		/// Only stores the selection; Unity's EventSystem.SetSelectedGameObject also sends deselect
		/// and select events to the old and new objects, which no handler gets here.
		/// </summary>
		public void Select() { if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject); }

		public bool IsInteractable()
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (t.GetComponent<CanvasGroup>() is CanvasGroup g && g.enabled && !g.interactable) return false;
			return interactable;
		}

		internal virtual void OnEvent(EventTriggerType id, BaseEventData data)
		{
			if (id != EventTriggerType.Move || navigation.mode == Navigation.Mode.None || !(data is AxisEventData e)) return;
			Vector3 dir = e.moveDir == MoveDirection.Left ? Vector3.left : e.moveDir == MoveDirection.Right ? Vector3.right : e.moveDir == MoveDirection.Up ? Vector3.up : Vector3.down;
			Selectable best = null;
			float bestScore = 0f;
			foreach (Selectable s in Object.FindObjectsOfType<Selectable>())
			{
				// Distances run between transform positions; Unity's automatic navigation measures
				// from a point on this control's rect edge to the candidate's rect center.
				Vector3 v = s.transform.position - transform.position;
				float dot = Vector3.Dot(dir, v), score = dot > 0f ? dot / v.sqrMagnitude : 0f;
				if (score > bestScore && s.IsInteractable() && s.navigation.mode != Navigation.Mode.None) { best = s; bestScore = score; }
			}
			if (best != null) e.selectedObject = best.gameObject;
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		internal override void OnEvent(EventTriggerType id, BaseEventData data)
		{
			base.OnEvent(id, data);
			if (id == EventTriggerType.Submit && IsInteractable()) onClick.Invoke();
		}
	}
}

namespace UnityEngine.EventSystems
{
	public enum MoveDirection { Left, Up, Right, Down, None }

	/// <summary>Holds the selected UI object; the last enabled one is current. Each frame, before the scripts' Update (Unity's default
	/// script execution order, -1000), its input module sends the moves, submits and cancels to the selected object.</summary>
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current;
		public GameObject firstSelectedGameObject;
		[NonSerialized] GameObject selected;
		public GameObject currentSelectedGameObject { get { return selected; } }
		public void SetSelectedGameObject(GameObject selected) { this.selected = selected; }
		internal override void Enabled() { base.Enabled(); current = this; }
		internal override void Disabled() { base.Disabled(); if (current == this) current = null; }
		internal override void EngineAwake() { Engine.ExecutionOrder["EventSystem"] = -1000; }
		void Start() { if (firstSelectedGameObject != null) selected = firstSelectedGameObject; }
		void Update() { if (GetComponent<BaseInputModule>() is BaseInputModule m && m.enabled) m.Process(); }
	}

	public abstract class BaseInputModule : Behaviour
	{
		public abstract void Process();

		/// <summary>Sends an event to the selected object's handlers, in their component order.</summary>
		protected void Send(EventTriggerType id, BaseEventData data)
		{
			// Only Selectable and EventTrigger components get events here; Unity's ExecuteEvents
			// reaches every component on the object that implements the handler interface.
			GameObject target = GetComponent<EventSystem>().currentSelectedGameObject;
			if (target != null && target.activeInHierarchy)
				foreach (Behaviour b in target.GetComponents<Behaviour>())
					if (b is UI.Selectable s && s.isActiveAndEnabled) s.OnEvent(id, data);
					else if (b is EventTrigger t && t.isActiveAndEnabled) t.OnEvent(id, data);
		}
	}

	public enum EventTriggerType { Move = 11, Submit = 15, Cancel = 16 }

	/// <summary>Calls its entries' callbacks for the events the selected object receives.</summary>
	public class EventTrigger : Behaviour
	{
		public class TriggerEvent : UnityEvent<BaseEventData> { }
		public class Entry { public EventTriggerType eventID; public TriggerEvent callback = new TriggerEvent(); }
		public List<Entry> triggers = new List<Entry>();

		internal void OnEvent(EventTriggerType id, BaseEventData data)
		{
			foreach (Entry e in triggers) if (e.eventID == id) e.callback.Invoke(data);
		}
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
