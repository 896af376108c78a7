// Stand-in for Unity's player loop: the driver Engine (scenes, frames, fixed steps, messages, coroutines, invokes, cloning, input).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		static List<Component> toWake = new List<Component>();
		static List<(Object obj, float at)> toDestroy = new List<(Object, float)>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<string> sceneOrder = new List<string>();
		static int building;
		static float fixedAccumulator;
		internal static AsyncOperation pendingLoad;
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static HashSet<KeyCode> downNext = new HashSet<KeyCode>(), upNext = new HashSet<KeyCode>();

		/// <summary>Builds a scene that has no builder of its own (null: an empty scene).</summary>
		public static Action<string> FallbackScene;
		/// <summary>Script execution order by class name (lower runs first), as Unity's project setting.</summary>
		public static Dictionary<string, int> ExecutionOrder = new Dictionary<string, int>();
		/// <summary>Every line printed through Debug and print.</summary>
		public static List<string> Log = new List<string>();
		public static Action<string> OnLog;
		public static bool QuitRequested;
		static bool quitSent;

		internal class Invocation { public MonoBehaviour owner; public string method; public float at, rate; }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; if (!sceneOrder.Contains(name)) sceneOrder.Add(name); }
		public static bool HasScene(string name) { return scenes.ContainsKey(name); }
		internal static int SceneIndex(string name) { return sceneOrder.IndexOf(name); }
		internal static string SceneName(int index) { return index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : null; }

		/// <summary>Empties the world: objects, coroutines, invokes, input, time and the registered scenes.</summary>
		public static void Reset()
		{
			objects.Clear(); coroutines.Clear(); invokes.Clear(); toWake.Clear(); toDestroy.Clear();
			scenes.Clear(); sceneOrder.Clear(); pendingLoad = null; building = 0; fixedAccumulator = 0;
			held.Clear(); down.Clear(); up.Clear(); downNext.Clear(); upNext.Clear();
			Time.Reset(); Screen.Reset(); Application.loadedLevelName = ""; Log.Clear(); QuitRequested = quitSent = false; GUILayout.clicked = null;
			EventSystems.EventSystem.current = null;
		}

		public static void LoadFirst(string name) { LoadNow(name); }

		/// <summary>Creates objects with their fields set, then wakes them as a scene load does.</summary>
		public static void Build(Action build)
		{
			building++;
			try { build(); }
			finally { building--; }
			if (building == 0) WakeQueued();
		}

		/// <summary>Marks a hierarchy as a prefab: outside the scene, never found, never woken; Instantiate wakes its clones.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			foreach (Transform t in go.transform.Hierarchy())
			{
				t.gameObject.isPrefab = true;
				objects.Remove(t.gameObject);
				toWake.RemoveAll(c => c.owner == t.gameObject);
			}
			return go;
		}

		public static void Press(KeyCode key) { if (held.Add(key)) downNext.Add(key); }
		public static void Release(KeyCode key) { if (held.Remove(key)) upNext.Add(key); }

		/// <summary>A click on the GUI button with this label, answered by GUILayout.Button in the next OnGUI pass.</summary>
		public static void Click(string label) { GUILayout.clicked = label; }

		/// <summary>The game closes: OnApplicationQuit to every live behaviour, once (after Application.Quit's frame, or when the start ends).</summary>
		public static void Quit()
		{
			if (quitSent) return;
			quitSent = true;
			foreach (MonoBehaviour b in All<MonoBehaviour>().Where(b => b.owner.activeInHierarchy)) Call(b, "OnApplicationQuit");
		}

		public static IEnumerable<T> All<T>() { return objects.Where(g => g.Live).SelectMany(g => g.components).Where(c => !c.destroyed).OfType<T>().ToList(); }

		// ---- the frame ----
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		static void Frame()
		{
			down = downNext; downNext = new HashSet<KeyCode>();
			up = upNext; upNext = new HashSet<KeyCode>();
			Time.BeginFrame();
			RunStarts();
			fixedAccumulator += Time.deltaTime;
			while (Time.fixedDeltaTime > 0 && fixedAccumulator >= Time.fixedDeltaTime)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				Time.fixedTime += Time.fixedDeltaTime;
				foreach (MonoBehaviour b in Behaviours()) Call(b, "FixedUpdate");
				Physics2D.Simulate(Time.fixedDeltaTime);
				Physics.Simulate(Time.fixedDeltaTime);
				Time.inFixedStep = false;
				ResumeCoroutines(w => w is WaitForFixedUpdate);
				RunStarts();
			}
			foreach (MonoBehaviour b in Behaviours()) Call(b, "Update");
			ResumeCoroutines(w => !(w is WaitForFixedUpdate || w is WaitForEndOfFrame));
			RunInvokes();
			foreach (Component c in All<Component>()) if (c.owner.activeInHierarchy && (!(c is Behaviour b) || b.enabled)) c.EngineUpdate(Time.deltaTime);
			foreach (MonoBehaviour b in Behaviours()) Call(b, "LateUpdate");
			foreach (MonoBehaviour b in Behaviours()) Call(b, "OnGUI");
			GUILayout.clicked = null;
			ResumeCoroutines(w => w is WaitForEndOfFrame);
			foreach (var d in toDestroy.Where(d => d.at <= Time.time).ToList()) { toDestroy.Remove(d); DestroyNow(d.obj); }
			if (pendingLoad != null && pendingLoad.ready) { AsyncOperation op = pendingLoad; pendingLoad = null; LoadNow(op.sceneName); op.Done(); }
			else if (pendingLoad != null) pendingLoad.Advance();
			if (QuitRequested) Quit();
		}

		static List<MonoBehaviour> Behaviours()
		{
			return Sorted(All<MonoBehaviour>().Where(b => b.started && b.IsEnabledLive));
		}
		static List<T> Sorted<T>(IEnumerable<T> items) where T : Component
		{
			return items.OrderBy(c => ExecutionOrder.TryGetValue(c.GetType().Name, out int o) ? o : 0).ToList();
		}

		static void RunStarts()
		{
			for (List<MonoBehaviour> pending; (pending = Sorted(All<MonoBehaviour>().Where(b => !b.started && b.awoken && b.IsEnabledLive))).Count > 0;)
				foreach (MonoBehaviour b in pending)
				{
					if (!b.IsEnabledLive) continue; // disabled by an earlier Start: starts when enabled again
					b.started = true;
					Call(b, "Start");
				}
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.Where(i => i.at <= Time.time).ToList())
			{
				if (!invokes.Contains(i)) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (i.rate > 0) i.at += i.rate; else invokes.Remove(i);
				Call(i.owner, i.method);
			}
		}

		// ---- lifecycle ----
		internal static void Woken(Component c)
		{
			if (building > 0 || c.owner.isPrefab) { toWake.Add(c); return; }
			if (c.owner.activeInHierarchy) Awaken(c);
		}

		static void WakeQueued()
		{
			List<Component> queue = Sorted(toWake.Where(c => !c.owner.isPrefab));
			toWake.Clear();
			foreach (Component c in queue) if (!c.destroyed && c.owner.activeInHierarchy) Awaken(c);
		}

		internal static void WakeHierarchy(GameObject go)
		{
			if (building > 0 || go.isPrefab) return;
			foreach (Component c in Sorted(go.transform.Hierarchy().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components).Where(c => !c.awoken)))
				Awaken(c);
		}

		static void Awaken(Component c)
		{
			if (c.awoken) return;
			c.awoken = true;
			toWake.Remove(c);
			c.EngineAwake();
			if (c is MonoBehaviour m) Call(m, "Awake");
			if (c is Behaviour b && b.IsEnabledLive) b.Enabled();
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			toDestroy.Add((obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			Physics2D.Leave(obj is GameObject g ? g.GetComponentsInChildren<Collider2D>(true) : new[] { obj as Collider2D });
			if (obj is GameObject go)
			{
				// as Unity: the whole hierarchy is disabled (OnDisable) before anything in it is destroyed
				foreach (Behaviour b in go.transform.Hierarchy().Reverse().SelectMany(t => t.gameObject.components).OfType<Behaviour>().ToList())
					if (b.IsEnabledLive && b.awoken) b.Disabled();
				foreach (Transform t in go.transform.Hierarchy().Reverse().ToList())
				{
					foreach (Component c in t.gameObject.components.ToList()) DestroyComponent(c, false);
					t.gameObject.destroyed = true;
					objects.Remove(t.gameObject);
					StopCoroutinesOf(t.gameObject);
				}
				if (go.transform.parentRef != null) go.transform.parentRef.children.Remove(go.transform);
			}
			else if (obj is Component c && !(c is Transform)) { DestroyComponent(c); c.owner.components.Remove(c); }
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool disable = true)
		{
			if (disable && c is Behaviour b && b.IsEnabledLive && b.awoken) b.Disabled();
			c.destroyed = true;
			if (c.awoken) { c.EngineDestroy(); if (c is MonoBehaviour m) Call(m, "OnDestroy"); }
			coroutines.RemoveAll(k => k.owner == (object)c);
			invokes.RemoveAll(i => i.owner == (object)c);
		}

		// ---- scenes ----
		internal static void LoadNow(string name)
		{
			foreach (GameObject go in objects.Where(g => g.transform.parentRef == null && !g.persistent && !g.destroyed).ToList()) DestroyNow(go);
			toDestroy.RemoveAll(d => d.obj.destroyed);
			Application.loadedLevelName = name;
			Time.levelLoadTime = Time.time;
			Debug.Log("[scene] " + name);
			Build(() =>
			{
				if (scenes.TryGetValue(name, out Action build)) build();
				else if (FallbackScene != null) FallbackScene(name);
			});
			int index = SceneIndex(name);
			foreach (MonoBehaviour b in All<MonoBehaviour>().Where(b => b.IsEnabledLive).ToList()) Call(b, "OnLevelWasLoaded", index);
		}

		// ---- messages ----
		static Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name, object arg)
		{
			MethodInfo one = FindMethod(type, name, 1), none = FindMethod(type, name, 0);
			if (one != null && (arg == null || one.GetParameters()[0].ParameterType.IsInstanceOfType(arg) || Convertible(arg, one.GetParameters()[0].ParameterType))) return one;
			return none;
		}
		static bool Convertible(object arg, Type t) { return arg is IConvertible && t.IsPrimitive; }

		static MethodInfo FindMethod(Type type, string name, int args)
		{
			var key = (type, name, args);
			if (methodCache.TryGetValue(key, out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethod);
			return methodCache[key] = m;
		}

		/// <summary>Calls a message on one behaviour; an IEnumerator result starts as a coroutine. False if it has no such method.</summary>
		internal static bool Call(MonoBehaviour b, string name, object arg = null) { return Invoke(b, name, arg); }
		internal static bool Call(Behaviour b, string name) { return b is MonoBehaviour m && Invoke(m, name, null); }

		static bool Invoke(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = FindMethod(b.GetType(), name, arg);
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { Coerce(arg, m.GetParameters()[0].ParameterType) };
			object result;
			try { result = m.Invoke(b, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return true; }
			// Any message returning IEnumerator runs as a coroutine here, Update or OnGUI
			// included; Unity does this only for messages that may be coroutines, such as Start.
			if (result is IEnumerator routine) StartCoroutine(b, routine, null);
			return true;
		}
		static object Coerce(object arg, Type t)
		{
			if (arg == null || t.IsInstanceOfType(arg)) return arg;
			if (arg is IConvertible && t.IsPrimitive) return Convert.ChangeType(arg, t);
			return arg;
		}

		internal static bool Dispatch(GameObject go, string name, object arg)
		{
			if (!go || !go.activeInHierarchy) return false;
			bool got = false;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
				if (!b.destroyed) got |= Invoke(b, name, arg);
			return got;
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t;
				try { t = a.GetTypes().FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x)); }
				catch (ReflectionTypeLoadException) { continue; }
				if (t != null) return t;
			}
			return null;
		}
		internal static bool IsNamed(Type t, string name) { for (; t != null; t = t.BaseType) if (t.Name == name) return true; return false; }

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.owner.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			if (c.done) return;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more) { Finish(c); return; }
			object y = c.routine.Current;
			if (y is IEnumerator nested && !(y is Coroutine)) y = StartCoroutine(c.owner, nested, null);
			c.wait = y;
			c.waitUntil = y is WaitForSeconds s ? Time.time + s.seconds : y is WaitForSecondsRealtime r ? Time.realtimeSinceStartup + r.seconds : 0f;
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			coroutines.Remove(c);
		}

		static void ResumeCoroutines(Func<object, bool> phase)
		{
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done || !coroutines.Contains(c) || !phase(c.wait) || c.resumedFrame == Time.frameCount && !(c.wait is WaitForFixedUpdate)) continue;
				bool ready = c.wait switch
				{
					WaitForSeconds _ => Time.time >= c.waitUntil,
					WaitForSecondsRealtime _ => Time.realtimeSinceStartup >= c.waitUntil,
					Coroutine n => n.done,
					AsyncOperation op => op.isDone,
					CustomYieldInstruction cy => !cy.keepWaiting,
					_ => true
				};
				if (!ready) continue;
				c.resumedFrame = Time.frameCount;
				Advance(c);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToList()) Finish(c);
		}
		internal static void StopCoroutinesOf(GameObject go)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner.owner.transform.IsChildOf(go.transform)).ToList()) Finish(c);
		}

		// ---- cloning ----
		internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (!(original is GameObject) && !(original is Component))
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, original.GetType(), typeof(object), new Dictionary<Object, Object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var pairs = new List<(Component from, Component to)>();
			GameObject root = null;
			foreach (Transform t in source.transform.Hierarchy())
			{
				GameObject o = t.gameObject;
				GameObject c = new GameObject(o == source ? o.name + "(Clone)" : o.name) { tag = o.tag, layer = o.layer };
				c.selfActive = o.selfActive;
				map[o] = c;
				foreach (Component comp in o.components)
				{
					Component to;
					if (comp is Transform)
					{
						if (comp.GetType() != typeof(Transform)) c.AddComponent(comp.GetType());
						to = c.transform;
					}
					else
					{
						to = (Component)Activator.CreateInstance(comp.GetType(), true);
						c.Attach(to);
					}
					map[comp] = to;
					pairs.Add((comp, to));
				}
				if (o == source) root = c;
				else c.transform.SetParent((Transform)map[o.transform.parent], false);
			}
			foreach (var (from, to) in pairs) CopyFields(from, to, from.GetType(), typeof(Component), map);
			Transform rt = root.transform;
			if (parent != null) rt.SetParent(parent, worldPositionStays);
			if (position.HasValue) { rt.position = position.Value; rt.rotation = rotation.Value; }
			foreach (var (from, to) in pairs) Woken(to);
			return map[original];
		}

		static void CopyFields(object from, object to, Type type, Type stop, Dictionary<Object, Object> map)
		{
			for (Type t = type; t != null && t != stop && t != typeof(Object); t = t.BaseType)
			{
				bool own = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized) continue;
					// Any public field is copied whatever its type; Unity's Instantiate copies
					// only fields its serializer supports, so a public Dictionary field keeps its
					// value in the clone here but not under Unity.
					if (!own && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (v is Array a)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list) copy.Add(Remap(e, map));
				return copy;
			}
			// An instance of a plain class, or a collection other than an array or List, is shared
			// by original and clone; Unity's serializer gives the clone its own copy of a
			// Serializable class field.
			return v;
		}
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal object wait;
		internal float waitUntil;
		internal int resumedFrame = -1;
		internal bool done;
	}
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForSecondsRealtime : YieldInstruction { internal float seconds; public WaitForSecondsRealtime(float time) { seconds = time; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string sceneName;
		/// <summary>
		/// Loading takes a fixed two calls of Advance whatever the scene, with progress 0, then
		/// 0.45, then 0.9; in Unity the time taken and the progress steps depend on the scene's
		/// load.
		/// </summary>
		internal bool ready { get { return allowSceneActivation && frames >= 2; } }
		int frames;
		public bool allowSceneActivation = true;
		public bool isDone { get; private set; }
		public float progress { get { return isDone ? 1f : Mathf.Min(0.9f, frames * 0.45f); } }
		public int priority;
		internal void Advance() { frames++; }
		internal void Done() { isDone = true; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSave = 52, HideAndDontSave = 61 }
}
