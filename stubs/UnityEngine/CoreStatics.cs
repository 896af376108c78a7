// Stand-in for Unity's Time, Input, Application, Debug, Resources, SceneManagement and the script attributes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Each frame advances game time by exactly this sixtieth of a second times timeScale,
		/// whatever real time has passed; Unity measures the real duration of each frame instead.
		/// </summary>
		public const float frameDelta = 1f / 60f;
		static float scale = 1f;
		internal static bool inFixedStep;
		internal static float levelLoadTime;
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float fixedTime { get; internal set; }
		/// <summary>
		/// Advances only when a frame is begun, by the fixed frame length, rather than reading a
		/// clock; in Unity this is real elapsed time and keeps growing while the game is paused.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		public static int frameCount { get; private set; }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta * scale; } }
		public static float unscaledDeltaTime { get { return frameDelta; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime = 0.02f;
		public static float maximumDeltaTime = 0.3333333f;
		public static float timeScale { get { return scale; } set { scale = Mathf.Max(0f, value); } }

		internal static void BeginFrame()
		{
			frameCount++;
			time += frameDelta * scale;
			unscaledTime += frameDelta;
		}
		internal static void Reset()
		{
			time = unscaledTime = fixedTime = levelLoadTime = 0f;
			frameCount = 0; scale = 1f; fixedDeltaTime = 0.02f; inFixedStep = false;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static Vector3 mousePosition;
		public static bool GetKey(KeyCode key) { return Engine.held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return Engine.down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return Engine.up.Contains(key); }
		public static bool anyKey { get { return Engine.held.Count > 0; } }
		public static bool anyKeyDown { get { return Engine.down.Count > 0; } }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		LeftShift = 304, RightShift = 303, LeftControl = 306, RightControl = 305,
		Mouse0 = 323, Mouse1, Mouse2,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6, JoystickButton7
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, LinuxPlayer = 13, LinuxEditor = 16, PS4 = 25, PSP2 = 24 }

	public static class Application
	{
		public static string loadedLevelName = "";
		public static int loadedLevel { get { return Engine.SceneIndex(loadedLevelName); } }
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		/// <summary>
		/// Fixed values here, while Unity reports whether the editor is running and whether play
		/// mode is active.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate = -1;
		public static bool runInBackground;
		static string dataPath;
		/// <summary>Where saves go: FORMA8_DATA, else the user's local application data folder.</summary>
		public static string persistentDataPath
		{
			get
			{
				string p = dataPath ?? Environment.GetEnvironmentVariable("FORMA8_DATA")
					?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Forma8");
				Directory.CreateDirectory(p);
				return p;
			}
			set { dataPath = value; }
		}
		public static void LoadLevel(string name) { AsyncOperation op = LoadLevelAsync(name); op.Advance(); op.Advance(); }
		public static void LoadLevel(int index) { LoadLevel(Engine.SceneName(index)); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation { sceneName = name };
			Engine.pendingLoad = op;
			return op;
		}
		public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(Engine.SceneName(index)); }
		public static void Quit() { Engine.QuitRequested = true; Debug.Log("[quit]"); }
	}

	public static class Resources
	{
		public static AsyncOperation UnloadUnusedAssets() { AsyncOperation op = new AsyncOperation(); op.Done(); return op; }
	}

	public static class Debug
	{
		public static bool isDebugBuild = true;
		public static void Log(object message) { Write(message?.ToString() ?? "Null"); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Write("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Write("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { Write("Exception: " + e); }
		/// <summary>
		/// The drawing helpers and Break have empty bodies, while in Unity they draw lines in the
		/// Scene view and pause the editor.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void Break() { }
		static void Write(string line)
		{
			Engine.Log.Add(line);
			Engine.OnLog?.Invoke(line);
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	/// <summary>
	/// These attribute constructors discard their arguments, while Unity's versions keep them in
	/// public fields such as header, min and max.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
	[AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } public RequireComponent(Type a, Type b) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }
	public struct Scene
	{
		public string name;
		public int buildIndex;
		public bool isLoaded;
		public bool IsValid() { return name != null; }
	}
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }
		/// <summary>
		/// The mode is ignored, so Additive behaves like Single; Unity keeps the scenes already
		/// loaded and adds the new one.
		/// </summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Application.LoadLevel(sceneName); }
		public static void LoadScene(int index) { Application.LoadLevel(index); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Application.LoadLevelAsync(sceneName); }
		public static Scene GetActiveScene() { return new Scene { name = Application.loadedLevelName, buildIndex = Application.loadedLevel, isLoaded = true }; }
	}
}
