// Stand-in for Unity's animation: the legacy Animation with its states and clips, the Animator playing its controller (Unity's
// editor-side AnimatorController data, below), clips' animation events and curves bound to a script's field, AnimationCurve
// (plain state, no poses).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEditor.Animations;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 5 }

	public class Motion : Object { }

	/// <summary>A clip is known by its name, length, wrap mode, events and curves (make one with new AnimationClip { name = .., length = .. }).</summary>
	public class AnimationClip : Motion
	{
		public float length = 1f;
		public WrapMode wrapMode;
		List<AnimationEvent> eventList = new List<AnimationEvent>();
		List<(string path, Type type, string property, AnimationCurve curve)> curves = new List<(string, Type, string, AnimationCurve)>();
		public AnimationEvent[] events { get { return eventList.ToArray(); } set { eventList = new List<AnimationEvent>(value); } }
		public void AddEvent(AnimationEvent evt) { eventList.Add(evt); }
		/// <summary>The curve sets the field propertyName of the type's component on the object at relativePath ("" the animated one).</summary>
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { curves.Add((relativePath, type, propertyName, curve)); }

		/// <summary>Writes each curve's value at the clip's time (repeated when it loops, held at its end) into its field.</summary>
		internal void Sample(GameObject go, float time, bool loop)
		{
			foreach (var c in curves)
			{
				Transform t = c.path == "" ? go.transform : go.transform.Find(c.path);
				Component target = t != null ? t.GetComponent(c.type) : null;
				System.Reflection.FieldInfo field = target != null ? target.GetType().GetField(c.property) : null;
				float value = c.curve.Evaluate(loop && length > 0f ? Mathf.Repeat(time, length) : Math.Min(time, length));
				if (field != null) field.SetValue(target, Convert.ChangeType(value, field.FieldType));
			}
		}

		/// <summary>Sends to go the events whose time the clip's time passed, from (included) to to (included when end); a looping
		/// clip's events come again each loop.</summary>
		internal void Fire(GameObject go, float from, float to, bool loop, bool end)
		{
			if (eventList.Count == 0 || !(to > from)) return;
			int first = loop && length > 0f ? (int)Math.Floor(from / length) : 0, last = loop && length > 0f ? (int)Math.Floor(to / length) : 0;
			for (int k = first; k <= last; k++)
				foreach (AnimationEvent e in eventList.OrderBy(e => e.time).ToList())
				{
					float t = k * length + e.time;
					if (t >= from && (t < to || end && t <= to)) Send(go, e);
				}
		}

		/// <summary>As Unity: each script of the object with the function gets the call, with the event's parameter of the type it takes.</summary>
		void Send(GameObject go, AnimationEvent e)
		{
			bool got = false;
			foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
			{
				System.Reflection.MethodInfo m = Engine.FindMethod(b.GetType(), e.functionName, null);
				if (m == null) continue;
				got = true;
				Type t = m.GetParameters().Length == 1 ? m.GetParameters()[0].ParameterType : null;
				Engine.Call(b, e.functionName, t == null ? null : t == typeof(float) ? e.floatParameter : t == typeof(int) ? e.intParameter
					: t == typeof(string) ? e.stringParameter : t == typeof(AnimationEvent) ? e : (object)e.objectReferenceParameter);
			}
			if (!got) Debug.LogError("AnimationEvent '" + e.functionName + "' on animation '" + name + "' has no receiver! Are you missing a component?");
		}
	}

	public sealed class AnimationEvent
	{
		public float time, floatParameter;
		public int intParameter;
		public string functionName, stringParameter;
		public Object objectReferenceParameter;
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time, speed = 1f, weight;
		public bool enabled;
		public WrapMode wrapMode;
		public float length { get { return clip.length; } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
	}

	/// <summary>Legacy Animation: states advance each frame; a Once clip stops (and rewinds) at its length, queued clips start
	/// when nothing plays. Clips come from clip and AddClip; a name never added plays as a clip of length 1 s.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		List<AnimationClip> clips = new List<AnimationClip>();
		List<string> clipNames = new List<string>();
		[NonSerialized] List<AnimationState> states;
		[NonSerialized] List<string> queued = new List<string>();

		public AnimationState this[string name] { get { return State(name); } }
		public bool isPlaying { get { return states != null && states.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { return states != null && states.Any(s => s.enabled && s.name == name); }

		public void AddClip(AnimationClip clip, string newName)
		{
			clips.Add(clip);
			clipNames.Add(newName);
			if (states != null) Add(clip, newName);
		}

		List<AnimationState> States()
		{
			if (states == null)
			{
				states = new List<AnimationState>();
				if (clip != null) Add(clip, clip.name);
				for (int i = 0; i < clips.Count; i++) Add(clips[i], clipNames[i]);
			}
			return states;
		}
		AnimationState State(string name) { return States().FirstOrDefault(s => s.name == name) ?? Add(new AnimationClip { name = name }, name); }
		AnimationState Add(AnimationClip c, string name)
		{
			if (states.Any(s => s.name == name)) return null;
			AnimationState s = new AnimationState { name = name, clip = c, wrapMode = c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode };
			states.Add(s);
			return s;
		}

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string animation)
		{
			AnimationState target = State(animation);
			foreach (AnimationState s in states) if (s != target) { s.enabled = false; s.time = 0f; }
			target.enabled = true;
			target.weight = 1f;
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			AnimationState s = State(animation);
			s.weight = targetWeight;
			s.enabled = targetWeight > 0f;
		}
		public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers)
		{
			if (queue == QueueMode.PlayNow) Play(animation);
			else { queued.Add(animation); StartQueued(); }
			return State(animation);
		}
		public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers) { return PlayQueued(animation, queue); }
		public void Stop()
		{
			queued.Clear();
			if (states != null) foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; }
		}

		void StartQueued()
		{
			if (isPlaying || queued.Count == 0) return;
			string next = queued[0];
			queued.RemoveAt(0);
			Play(next);
		}

		public IEnumerator GetEnumerator() { return States().ToList().GetEnumerator(); }

		internal override void Enabled() { base.Enabled(); if (playAutomatically) Play(); }
		internal override void EngineUpdate(float dt)
		{
			if (states == null) return;
			foreach (AnimationState s in states.Where(s => s.enabled).ToList())
			{
				float from = s.time;
				s.time += dt * s.speed;
				float to = s.time;
				bool end = false;
				WrapMode w = s.wrapMode == WrapMode.Default ? WrapMode.Once : s.wrapMode;
				if (w == WrapMode.ClampForever) s.time = Mathf.Clamp(s.time, 0f, s.length);
				else if (w == WrapMode.Once && (s.time >= s.length || s.time < 0f)) { s.enabled = false; s.time = 0f; end = true; }
				s.clip.Fire(gameObject, from, w == WrapMode.ClampForever ? s.time : to, w == WrapMode.Loop, end);
				s.clip.Sample(gameObject, end ? s.length : s.time, w == WrapMode.Loop);
			}
			StartQueued();
		}
	}

	public struct AnimatorStateInfo
	{
		public int fullPathHash, shortNameHash;
		public float normalizedTime, length;
		public bool IsName(string name) { int h = Animator.StringToHash(name); return h == fullPathHash || h == shortNameHash; }
	}

	/// <summary>Plays the controller a scene sets (runtimeAnimatorController, an AnimatorController): its default state first, then
	/// the transitions of the current state or of Any State whose triggers are set (they are spent) or whose exit time is passed;
	/// a state's clip sends its events. Play/CrossFade go to a state by name; without a controller they set a state of that name
	/// that runs as 1 s. The layer is the controller's first ("Base" in this game: full paths are "Base.Name").</summary>
	public class Animator : Behaviour
	{
		public float speed = 1f;
		public RuntimeAnimatorController runtimeAnimatorController;
		[NonSerialized] AnimatorState state;
		[NonSerialized] float stateTime, transition;
		[NonSerialized] Dictionary<int, bool> bools = new Dictionary<int, bool>();

		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name) h = (h ^ c) * 16777619;
			return (int)h;
		}

		public void SetTrigger(int id) { bools[id] = true; }
		public void ResetTrigger(int id) { bools[id] = false; }
		public bool GetBool(int id) { return bools.TryGetValue(id, out bool b) && b; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }

		AnimatorController Controller { get { return runtimeAnimatorController as AnimatorController; } }
		string Layer { get { return Controller != null ? Controller.layers[0].name : "Base"; } }
		float Length { get { return state != null && state.motion is AnimationClip c ? c.length : 1f; } }

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			AnimatorState next = Controller == null ? new AnimatorState { name = stateName }
				: Controller.layers[0].stateMachine.states.Select(c => c.state).FirstOrDefault(s => s.name == stateName || Layer + "." + s.name == stateName);
			if (next == null) return;
			state = next;
			stateTime = float.IsInfinity(normalizedTime) ? 0f : normalizedTime * Length;
			transition = 0f;
		}
		public void CrossFade(string stateName, float transitionDuration, int layer = -1)
		{
			Play(stateName, layer);
			transition = transitionDuration;
		}
		public bool IsInTransition(int layerIndex) { return transition > 0f; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			string name = state != null ? state.name : "";
			return new AnimatorStateInfo { fullPathHash = StringToHash(Layer + "." + name), shortNameHash = StringToHash(name), normalizedTime = stateTime / Length, length = Length };
		}

		internal override void EngineUpdate(float dt)
		{
			if (Controller != null)
			{
				AnimatorStateMachine machine = Controller.layers[0].stateMachine;
				if (state == null) { state = machine.defaultState; stateTime = 0f; }
				if (transition <= 0f) Transit(machine);
			}
			float from = stateTime;
			stateTime += dt * speed * (state != null ? state.speed : 1f);
			transition = Math.Max(0f, transition - dt * speed);
			if (state == null || !(state.motion is AnimationClip clip)) return;
			clip.Fire(gameObject, from, stateTime, clip.wrapMode == WrapMode.Loop, false);
			clip.Sample(gameObject, stateTime, clip.wrapMode == WrapMode.Loop);
		}

		void Transit(AnimatorStateMachine machine)
		{
			foreach (AnimatorStateTransition t in machine.anyStateTransitions.Concat(state.transitions))
				if ((t.hasExitTime || t.conditions.Length > 0) && (!t.hasExitTime || stateTime / Length >= t.exitTime)
					&& t.conditions.All(c => GetBool(StringToHash(c.parameter))))
				{
					foreach (AnimatorCondition c in t.conditions) ResetTrigger(StringToHash(c.parameter));
					state = t.destinationState;
					stateTime = 0f;
					transition = t.duration;
					return;
				}
		}
	}

	/// <summary>A controller asset that an Animator plays (the data is an AnimatorController).</summary>
	public class RuntimeAnimatorController : Object { }

	[Serializable]
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	/// <summary>Curve evaluated linearly between its keys; outside them it holds the end value, or repeats (Loop/PingPong).</summary>
	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public WrapMode preWrapMode, postWrapMode;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
		public int length { get { return keys.Length; } }

		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0f;
			float first = keys[0].time, last = keys[keys.Length - 1].time;
			if (time > last || time < first) time = Wrap(time > last ? postWrapMode : preWrapMode, time, first, last);
			if (time <= first) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
					return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
			return keys[keys.Length - 1].value;
		}
		static float Wrap(WrapMode mode, float t, float a, float b)
		{
			if (b <= a) return t;
			if (mode == WrapMode.Loop) return a + Mathf.Repeat(t - a, b - a);
			if (mode == WrapMode.PingPong) return a + Mathf.PingPong(t - a, b - a);
			return t;
		}
	}
}

// Unity's editor-side controller data, as the scene's controller asset holds it: layers, states with their clips, transitions
// on triggers (AnimatorConditionMode.If) or at exit time, Any State. Only what the Animator above plays.
namespace UnityEditor.Animations
{
	using UnityEngine;

	public enum AnimatorConditionMode { If = 1 }

	public class AnimatorCondition
	{
		public AnimatorConditionMode mode;
		public string parameter;
		public float threshold;
	}

	public class AnimatorStateTransition
	{
		public AnimatorState destinationState;
		public AnimatorCondition[] conditions = new AnimatorCondition[0];
		public bool hasExitTime;
		public float exitTime = 1f, duration = 0.25f;
		public void AddCondition(AnimatorConditionMode mode, float threshold, string parameter)
		{
			conditions = conditions.Append(new AnimatorCondition { mode = mode, threshold = threshold, parameter = parameter }).ToArray();
		}
	}

	public class AnimatorState
	{
		public string name;
		public Motion motion;
		public float speed = 1f;
		public AnimatorStateTransition[] transitions = new AnimatorStateTransition[0];
		public AnimatorStateTransition AddTransition(AnimatorState destinationState)
		{
			AnimatorStateTransition t = new AnimatorStateTransition { destinationState = destinationState };
			transitions = transitions.Append(t).ToArray();
			return t;
		}
	}

	public struct ChildAnimatorState { public AnimatorState state; }

	public class AnimatorStateMachine
	{
		public ChildAnimatorState[] states = new ChildAnimatorState[0];
		public AnimatorState defaultState;
		public AnimatorStateTransition[] anyStateTransitions = new AnimatorStateTransition[0];
		public AnimatorState AddState(string name)
		{
			AnimatorState s = new AnimatorState { name = name };
			states = states.Append(new ChildAnimatorState { state = s }).ToArray();
			if (defaultState == null) defaultState = s;
			return s;
		}
		public AnimatorStateTransition AddAnyStateTransition(AnimatorState destinationState)
		{
			AnimatorStateTransition t = new AnimatorStateTransition { destinationState = destinationState };
			anyStateTransitions = anyStateTransitions.Append(t).ToArray();
			return t;
		}
	}

	public class AnimatorControllerLayer
	{
		public string name;
		public AnimatorStateMachine stateMachine;
	}

	public class AnimatorController : RuntimeAnimatorController
	{
		public AnimatorControllerLayer[] layers = new AnimatorControllerLayer[0];
		public void AddLayer(string name)
		{
			layers = layers.Append(new AnimatorControllerLayer { name = name, stateMachine = new AnimatorStateMachine() }).ToArray();
		}
	}
}
