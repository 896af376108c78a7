using System;
using System.Linq;
using UnityEditor.Animations;
using UnityEngine;

/// <summary>Level objects built as a scene holds them, shared by the test files (`using static Props;`).</summary>
public static class Props
{
	public static Vector3 V(float x, float y) { return new Vector3(x, y, 0); }

	public static GameObject Go(string name, float x, float y, params Type[] comps)
	{
		GameObject g = new GameObject(name, comps);
		g.transform.position = new Vector3(x, y, 0);
		return g;
	}

	/// <summary>An empty child, parented, then given the part.</summary>
	public static T Child<T>(GameObject parent, string name) where T : Component
	{
		GameObject g = new GameObject(name);
		g.transform.SetParent(parent.transform, false);
		// The part is added after parenting, so its Awake already finds the object under parent,
		// at the parent's position since worldPositionStays is false.
		return g.AddComponent<T>();
	}

	/// <summary>A child made with the part, then parented; named after the part's type when no name is given.</summary>
	public static T Part<T>(GameObject parent, string name = null) where T : Component { return (T)Part(parent, typeof(T), name); }
	public static Component Part(GameObject parent, Type t, string name = null)
	{
		// Here the part comes with the object, so its Awake runs before the SetParent below, while
		// the object is still unparented at the origin.
		GameObject go = new GameObject(name ?? t.Name, t);
		go.transform.SetParent(parent.transform, false);
		return go.GetComponent(t);
	}

	public static BoxCollider2D Box(GameObject g, float w, float h, bool trigger)
	{
		BoxCollider2D b = g.AddComponent<BoxCollider2D>();
		b.size = new Vector2(w, h);
		b.isTrigger = trigger;
		return b;
	}

	public static CircleCollider2D Circle(GameObject g, float r, bool trigger)
	{
		CircleCollider2D c = g.AddComponent<CircleCollider2D>();
		c.radius = r;
		c.isTrigger = trigger;
		return c;
	}

	/// <summary>A clip of the art: its length, looping or played once, and its events as pairs of time and function name.</summary>
	public static AnimationClip EventClip(string name, float length, bool loop, params object[] events)
	{
		AnimationClip c = new AnimationClip { name = name, length = length, wrapMode = loop ? WrapMode.Loop : WrapMode.Once };
		// Events are read two at a time, time then name: (0.5f, "Hit", 1, "End") gives two events,
		// at 0.5 s and 1 s. An odd count throws IndexOutOfRangeException on the missing name.
		for (int i = 0; i < events.Length; i += 2) c.AddEvent(new AnimationEvent { time = Convert.ToSingle(events[i]), functionName = (string)events[i + 1] });
		return c;
	}

	/// <summary>A legacy Animation on g holding the clips (the first is its clip), played at start when auto.</summary>
	public static Animation Anim(GameObject g, bool auto, params AnimationClip[] clips)
	{
		Animation a = g.AddComponent<Animation>();
		a.playAutomatically = auto;
		// At least one clip is needed; an empty array throws here.
		a.clip = clips[0];
		foreach (AnimationClip c in clips.Skip(1)) a.AddClip(c, c.name);
		return a;
	}

	/// <summary>An Animator on g playing a controller whose states are the clips (the first is the default state) and whose
	/// transitions are "From>To" at the end of From's clip or "From>To:Trigger" on a trigger ("Any>To:Trigger" from Any State).</summary>
	public static Animator Animated(GameObject g, AnimationClip[] clips, params string[] transitions)
	{
		AnimatorController controller = new AnimatorController();
		controller.AddLayer("Base");
		AnimatorStateMachine machine = controller.layers[0].stateMachine;
		AnimatorState[] states = clips.Select(c => machine.AddState(c.name)).ToArray();
		for (int i = 0; i < clips.Length; i++) states[i].motion = clips[i];
		// State names are the clip names; First throws InvalidOperationException for a transition
		// that names no clip.
		Func<string, AnimatorState> named = n => states.First(s => s.name == n);
		// "A>B" splits to [A, B] and "A>B:Go" to [A, B, Go]; a third part means a trigger
		// condition, none means exit time.
		foreach (string[] t in transitions.Select(t => t.Split('>', ':')))
		{
			AnimatorStateTransition to = t[0] == "Any" ? machine.AddAnyStateTransition(named(t[1])) : named(t[0]).AddTransition(named(t[1]));
			if (t.Length > 2) to.AddCondition(AnimatorConditionMode.If, 0, t[2]); else to.hasExitTime = true;
		}
		Animator a = g.AddComponent<Animator>();
		a.runtimeAnimatorController = controller;
		return a;
	}

	/// <summary>A prefab, as the host's level scene makes them.</summary>
	public static GameObject Asset(string name, params Type[] types) { return LevelScene.Asset(name, types); }
	public static ParticleSystem Burst(string name) { return LevelScene.Burst(name); }

	public static float Energy { get { return GameClass.energyActual; } }
	/// <summary>
	/// The instantiated music object carries the "(Clone)" suffix. GameObject.Find returns null
	/// when no such object exists, so this then throws NullReferenceException.
	/// </summary>
	public static AudioSource Music { get { return GameObject.Find("BackgroundMusic(Clone)").GetComponent<AudioSource>(); } }
}
