// Stand-in for Unity's screen and settings: Screen, Resolution, Display, QualitySettings, Cursor, Gizmos and GUILayout.
using System;

namespace UnityEngine
{
	public struct Resolution
	{
		public int width, height, refreshRate;
		public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
	}

	/// <summary>A 1920x1080 screen; SetResolution changes it.</summary>
	public static class Screen
	{
		static Resolution current;
		public static bool fullScreen;
		public static Resolution[] resolutions
		{
			// The stub always returns these four fixed modes at 60 Hz. Unity lists the modes the
			// monitor actually supports.
			get { return new[] { R(1280, 720), R(1366, 768), R(1600, 900), R(1920, 1080) }; }
		}
		public static Resolution currentResolution { get { return current; } }
		public static int width { get { return current.width; } }
		public static int height { get { return current.height; } }

		static Screen() { Reset(); }
		static Resolution R(int w, int h) { return new Resolution { width = w, height = h, refreshRate = 60 }; }

		public static void SetResolution(int width, int height, bool fullscreen) { SetResolution(width, height, fullscreen, 60); }
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			// The size changes at once here. Unity applies a resolution switch only after the
			// current frame has finished.
			current = new Resolution { width = width, height = height, refreshRate = preferredRefreshRate == 0 ? 60 : preferredRefreshRate };
			fullScreen = fullscreen;
		}

		/// <summary>Back to the start: screen, displays, quality, cursor (for Engine.Reset).</summary>
		internal static void Reset()
		{
			current = R(1920, 1080);
			fullScreen = true;
			Display.displays = new[] { new Display() };
			QualitySettings.Reset();
			Cursor.visible = true;
		}
	}

	public class Display
	{
		public static Display[] displays = { new Display() };
		public static Display main { get { return displays[0]; } }
		public int renderingWidth = 1920, renderingHeight = 1080;
		public RenderBuffer colorBuffer, depthBuffer;
		public void SetRenderingResolution(int w, int h) { renderingWidth = w; renderingHeight = h; }
	}

	public static class QualitySettings
	{
		static int level;
		public static int antiAliasing;
		public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = Mathf.Clamp(index, 0, names.Length - 1); }
		internal static void Reset() { level = names.Length - 1; antiAliasing = 0; }
	}

	public static class Cursor
	{
		public static bool visible = true;
	}

	/// <summary>Editor drawing: nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawIcon(Vector3 center, string name) { }
	}

	/// <summary>Immediate-mode GUI with no pointer: a button is clicked by its label (Engine.Click), for one OnGUI pass.</summary>
	public static class GUILayout
	{
		internal static string clicked;
		public static void BeginVertical() { }
		public static void EndVertical() { }
		public static bool Button(string text) { return text == clicked; }
	}
}
