// Stand-in for Unity's rendering: renderers, materials, textures, sprites, text meshes, cameras and particles as plain state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		/// <summary>
		/// Every call builds a new Shader that only carries the given name, whatever that name is.
		/// Unity's Shader.Find returns null when no shader of that name exists, and returns the
		/// existing shader asset when one does.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		[NonSerialized] internal Renderer owner;
		public Shader shader;
		Dictionary<string, Color> colors = new Dictionary<string, Color> { { "_Color", Color.white } };
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name; shader = source.shader;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { scales["_MainTex"] = value; } }
		public void SetColor(string name, Color value) { colors[name] = value; }
		public Color GetColor(string name) { return colors.TryGetValue(name, out Color c) ? c : default(Color); }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { return floats.TryGetValue(name, out float f) ? f : 0f; }
		public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
		public Vector2 GetTextureOffset(string name) { return offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero; }
		public Vector2 GetTextureScale(string name) { return scales.TryGetValue(name, out Vector2 v) ? v : Vector2.one; }
	}

	public class Texture : Object { public int width, height; }
	public class Texture2D : Texture { public Texture2D(int width, int height) { this.width = width; this.height = height; } }

	public sealed class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public Vector2 pivot;
		/// <summary>
		/// The pivot is stored exactly as passed. In Unity, Create takes a pivot relative to the
		/// rect (0 to 1), but Sprite.pivot reports it in pixels, so the two readings differ here.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, pivot = pivot }; }
	}

	public sealed class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
	}

	/// <summary>Renderer: material slots (renderer.material makes the renderer's own copy, as Unity does) and visibility
	/// (OnBecameVisible/OnBecameInvisible when its position enters/leaves the view of an enabled camera).</summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[1];
		[NonSerialized] bool visible;
		public bool isVisible { get { return visible; } }

		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
		}
		public Material material
		{
			get { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; return Own(0); }
			set { sharedMaterial = value; }
		}
		public Material[] materials { get { for (int i = 0; i < sharedMaterials.Length; i++) Own(i); return (Material[])sharedMaterials.Clone(); } }

		Material Own(int i)
		{
			Material m = sharedMaterials[i];
			if (m != null && m.owner == this) return m;
			m = m != null ? new Material(m) { name = m.name.EndsWith(" (Instance)") ? m.name : m.name + " (Instance)" } : new Material((Shader)null) { name = "Default-Material (Instance)" };
			m.owner = this;
			return sharedMaterials[i] = m;
		}

		internal void SetVisible(bool now)
		{
			if (now == visible) return;
			visible = now;
			gameObject.SendMessage(now ? "OnBecameVisible" : "OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
		}
	}

	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[2];
		public float startWidth = 1f, endWidth = 1f;
		public Color startColor = Color.white, endColor = Color.white;

		public int positionCount { get { return points.Length; } set { Array.Resize(ref points, Math.Max(0, value)); } }
		public void SetVertexCount(int count) { positionCount = count; }
		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= points.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
			points[index] = position;
		}
		public Vector3 GetPosition(int index) { return points[index]; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public struct RenderBuffer { }

	/// <summary>Camera looking down +z (rotation ignored); the first enabled camera works out which renderers (by position and
	/// layer) are seen.</summary>
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public int cullingMask = -1;

		public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); } }
		/// <summary>
		/// The aspect is read-only here and always follows Screen.width divided by Screen.height.
		/// In Unity, aspect can be set, and by default it follows the camera's viewport.
		/// </summary>
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		/// <summary>
		/// The body is empty, so this has no effect. In Unity, this call makes the camera render
		/// into the given color and depth buffers.
		/// </summary>
		public void SetTargetBuffers(RenderBuffer colorBuffer, RenderBuffer depthBuffer) { }

		internal bool Sees(Vector3 p)
		{
			Vector3 c = transform.position;
			float dz = p.z - c.z;
			if (dz < nearClipPlane || dz > farClipPlane) return false;
			float halfH = orthographic ? orthographicSize : dz * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			return Math.Abs(p.y - c.y) <= halfH && Math.Abs(p.x - c.x) <= halfH * aspect;
		}

		internal override void EngineUpdate(float dt)
		{
			Camera[] cams = FindObjectsOfType<Camera>();
			if (cams[0] != this) return;
			foreach (Renderer r in Engine.All<Renderer>())
				r.SetVisible(r.enabled && r.gameObject.activeInHierarchy && cams.Any(cam => (cam.cullingMask & 1 << r.gameObject.layer) != 0 && cam.Sees(r.transform.position)));
		}
	}

	/// <summary>Particle system as state: plays (playOnAwake when enabled), a non-looping one stops after its duration;
	/// particles outlive the emission by startLifetime (IsAlive) unless cleared. Stand-in is a Behaviour to hear enable/disable.</summary>
	public class ParticleSystem : Behaviour
	{
		public float duration = 5f, startLifetime = 5f, startSize = 1f;
		public bool loop = true, playOnAwake = true, enableEmission = true;
		[NonSerialized] bool playing;
		[NonSerialized] float time, lingering;

		public bool isPlaying { get { return playing; } }
		public bool IsAlive() { return IsAlive(true); }
		public bool IsAlive(bool withChildren) { return Systems(withChildren).Any(p => p.playing || p.lingering > 0f); }

		IEnumerable<ParticleSystem> Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			foreach (ParticleSystem p in Systems(withChildren))
				if (!p.playing) { p.playing = true; p.time = 0f; }
		}
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem p in Systems(withChildren))
				if (p.playing) { p.playing = false; p.lingering = p.startLifetime; }
		}
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.lingering = 0f; }

		internal override void Enabled() { base.Enabled(); if (playOnAwake) Play(false); }
		internal override void Disabled() { base.Disabled(); playing = false; lingering = 0f; }
		internal override void EngineUpdate(float dt)
		{
			lingering = Math.Max(0f, lingering - dt);
			if (!playing) return;
			time += dt;
			if (!loop && time >= duration) { playing = false; lingering = startLifetime; }
		}
	}

	/// <summary>The legacy particle emitter: Emit() adds a burst of minEmission..maxEmission particles.</summary>
	public class ParticleEmitter : Component
	{
		public float minEmission = 50f, maxEmission = 50f;
		public int particleCount;
		public void Emit() { particleCount += Mathf.RoundToInt(Random.Range(minEmission, maxEmission)); }
	}
}
