using UnityEngine;

// The interpolations of Mathfx: from start to end as value goes from 0 to 1.
public static class Mathfx {
	
	// Boing: overshoots the end and settles back on it.
	public static float Berp(float start, float end, float value) {
		value = Mathf.Clamp01(value);
		value = (Mathf.Sin(value * Mathf.PI * (0.2f + 2.5f * value * value * value)) * (float)System.Math.Pow(1f - value, 2.2f) + value) * (1f + (1.2f * (1f - value)));
		return start + (end - start) * value;
	}
	
	// Ease in: starts slowly, along a cosine.
	public static float Coserp(float start, float end, float value) {
		// The value is not clamped. Lerp clamps the eased factor, so results can fall back: a
		// value of 4 gives start.
		return Mathf.Lerp(start, end, 1f - Mathf.Cos(value * Mathf.PI * 0.5f));
	}
	
	// Ease out: ends slowly, along a sine.
	public static float Sinerp(float start, float end, float value) {
		// A value of 2 gives start again, since sin(π) is 0.
		return Mathf.Lerp(start, end, Mathf.Sin(value * Mathf.PI * 0.5f));
	}
}
