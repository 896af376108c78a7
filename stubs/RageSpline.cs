// Stand-in for RageSpline (asset store vector shapes): a closed polyline through `points` (local space); t in 0..1 runs
// around it, each of the N segments taking 1/N of t as RageSpline's does.
using System.Collections.Generic;
using UnityEngine;

public class RageSpline : MonoBehaviour
{
	public List<Vector3> points = new List<Vector3>();
	public Color fillColor1 = Color.white;
	public Color fillColor2 = Color.white;

	public void SetFillColor1(Color color) { fillColor1 = color; }
	public void SetFillColor2(Color color) { fillColor2 = color; }

	int Count { get { return points.Count; } }
	Vector3 Point(int i) { return points[((i % Count) + Count) % Count]; }
	static float Wrap(float t) { return t - (float)System.Math.Floor(t); }
	int Segment(float t) { return System.Math.Min((int)(Wrap(t) * Count), Count - 1); }
	float SegmentLocalLength(int i) { return (Point(i + 1) - Point(i)).magnitude; }

	float LocalLength()
	{
		float length = 0f;
		for (int i = 0; i < Count; i++) length += SegmentLocalLength(i);
		return length;
	}

	Vector3 LocalPosition(float t)
	{
		if (Count == 1) return points[0];
		float s = Wrap(t) * Count;
		int i = Segment(t);
		return Vector3.Lerp(Point(i), Point(i + 1), s - i);
	}

	public Vector3 GetPositionWorldSpace(float splinePosition)
	{
		return transform.TransformPoint(LocalPosition(splinePosition));
	}

	// The world length of the outline.
	public float GetLength()
	{
		float length = 0f;
		for (int i = 0; i < Count; i++) length += (transform.TransformPoint(Point(i + 1)) - transform.TransformPoint(Point(i))).magnitude;
		return length;
	}

	// The length of the segment at splinePosition relative to the mean segment (1 on an even spline), so that
	// t += speed * dt / GetLength() / GetSegmentLength(t) moves at an even speed.
	public float GetSegmentLength(float splinePosition)
	{
		float mean = LocalLength() / Count;
		return mean > 0f ? SegmentLocalLength(Segment(splinePosition)) / mean : 1f;
	}

	// The outward normal of the shape at splinePosition, in world space.
	public Vector3 GetNormal(float splinePosition)
	{
		int i = Segment(splinePosition);
		Vector3 d = Point(i + 1) - Point(i);
		float area = 0f;
		for (int k = 0; k < Count; k++) area += Point(k).x * Point(k + 1).y - Point(k + 1).x * Point(k).y;
		Vector3 n = area > 0f ? new Vector3(d.y, -d.x, 0f) : new Vector3(-d.y, d.x, 0f);
		return transform.TransformDirection(n.normalized);
	}

	// The t of the outline point nearest to a world position (accuracy: RageSpline's sample count; exact here).
	public float GetNearestSplinePositionWorldSpace(Vector3 position, int accuracy)
	{
		Vector3 p = transform.InverseTransformPoint(position);
		p.z = 0f;
		float best = 0f, bestDistance = float.MaxValue;
		for (int i = 0; i < Count; i++)
		{
			Vector3 a = Point(i), b = Point(i + 1), ab = b - a;
			a.z = 0f; ab.z = 0f;
			float f = ab.sqrMagnitude > 0f ? Mathf.Clamp01(Vector3.Dot(p - a, ab) / ab.sqrMagnitude) : 0f;
			float distance = (a + ab * f - p).sqrMagnitude;
			if (distance < bestDistance) { bestDistance = distance; best = (i + f) / Count; }
		}
		return best;
	}
}
