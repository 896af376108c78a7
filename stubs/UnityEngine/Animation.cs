// Stand-in for Unity's animation: the legacy Animation with its states and clips, Animator, AnimationCurve (plain state, no poses).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 5 }

	/// <summary>A clip is known by its name and length only (make one with new AnimationClip { name = .., length = .. }).</summary>
	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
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
			foreach (AnimationState s in states.Where(s => s.enabled))
			{
				s.time += dt * s.speed;
				WrapMode w = s.wrapMode == WrapMode.Default ? WrapMode.Once : s.wrapMode;
				if (w == WrapMode.ClampForever) s.time = Mathf.Clamp(s.time, 0f, s.length);
				else if (w == WrapMode.Once && (s.time >= s.length || s.time < 0f)) { s.enabled = false; s.time = 0f; }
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

	/// <summary>Animator without a controller: Play/CrossFade set the current state (on the game's layer "Base", so its
	/// full path is "Base.Name"), time runs as a 1 s state; triggers are kept as parameters (GetBool reads them).</summary>
	public class Animator : Behaviour
	{
		public float speed = 1f;
		[NonSerialized] string state = "";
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

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			state = stateName;
			stateTime = float.IsInfinity(normalizedTime) ? 0f : normalizedTime;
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
			return new AnimatorStateInfo { fullPathHash = StringToHash("Base." + state), shortNameHash = StringToHash(state), normalizedTime = stateTime, length = 1f };
		}

		internal override void EngineUpdate(float dt)
		{
			stateTime += dt * speed;
			transition = Math.Max(0f, transition - dt * speed);
		}
	}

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
