using System;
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
		return g.AddComponent<T>();
	}

	/// <summary>A child made with the part, then parented; named after the part's type when no name is given.</summary>
	public static T Part<T>(GameObject parent, string name = null) where T : Component { return (T)Part(parent, typeof(T), name); }
	public static Component Part(GameObject parent, Type t, string name = null)
	{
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

	/// <summary>A prefab, as the host's level scene makes them.</summary>
	public static GameObject Asset(string name, params Type[] types) { return LevelScene.Asset(name, types); }
	public static ParticleSystem Burst(string name) { return LevelScene.Burst(name); }

	public static float Energy { get { return GameClass.energyActual; } }
	public static AudioSource Music { get { return GameObject.Find("BackgroundMusic(Clone)").GetComponent<AudioSource>(); } }
}
