// Stand-in for Unity's 2D physics: Rigidbody2D, Collider2D shapes, Physics2D queries, trigger/collision messages (overlap tests and push-out, no solver).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		Vector2 vel;
		float angVel;
		public float gravityScale = 1f, mass = 1f, drag;
		public bool isKinematic;
		bool sleeping;
		Vector2 force;
		Vector2? movePos;
		float? moveRot;

		public Vector2 velocity { get { return vel; } set { vel = value; sleeping = false; } }
		public float angularVelocity { get { return angVel; } set { angVel = value; sleeping = false; } }
		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}
		public float rotation
		{
			get { return transform.eulerAngles.z; }
			set { Vector3 e = transform.eulerAngles; transform.eulerAngles = new Vector3(e.x, e.y, value); }
		}
		public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
		{
			if (isKinematic) return;
			sleeping = false;
			if (mode == ForceMode2D.Force) force += f; else vel += f / mass;
		}
		/// <summary>
		/// The point argument is ignored here, so this is plain AddForce with no torque, whereas
		/// Unity's AddForceAtPosition also turns the body when the point is off its centre of mass.
		/// </summary>
		public void AddForceAtPosition(Vector2 f, Vector2 at, ForceMode2D mode = ForceMode2D.Force) { AddForce(f, mode); }
		public void MovePosition(Vector2 p) { movePos = p; }
		public void MoveRotation(float angle) { moveRot = angle; }
		public void Sleep() { sleeping = true; vel = Vector2.zero; angVel = 0f; }
		internal bool Dynamic { get { return !isKinematic; } }

		internal void Step(float dt)
		{
			if (movePos.HasValue) { position = movePos.Value; movePos = null; }
			if (moveRot.HasValue) { rotation = moveRot.Value; moveRot = null; }
			if (sleeping) { force = Vector2.zero; return; }
			if (!isKinematic)
			{
				vel += (Physics2D.gravity * gravityScale + force / mass) * dt;
				vel *= Mathf.Clamp01(1f - drag * dt);
			}
			force = Vector2.zero;
			if (vel != Vector2.zero) position += vel * dt;
			if (angVel != 0f) rotation += angVel * dt;
		}
	}

	// A collider's world shape: a circle (c, r) or a convex polygon (poly, centre c).
	internal struct Shape2D
	{
		public Vector2 c;
		public float r;
		public Vector2[] poly;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
		internal virtual Shape2D Shape() { return new Shape2D { c = transform.TransformPoint(offset) }; }
		public Bounds bounds
		{
			get
			{
				Shape2D s = Shape();
				if (s.poly == null) return new Bounds(s.c, new Vector3(s.r * 2f, s.r * 2f, 0f));
				Vector2 min = s.poly[0], max = s.poly[0];
				foreach (Vector2 p in s.poly) { min = Physics2D.Min(min, p); max = Physics2D.Max(max, p); }
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override Shape2D Shape()
		{
			Vector3 s = transform.lossyScale;
			return new Shape2D { c = transform.TransformPoint(offset), r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)) };
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override Shape2D Shape()
		{
			Vector2 h = size * 0.5f;
			Transform t = transform;
			return new Shape2D
			{
				c = t.TransformPoint(offset),
				poly = new Vector2[] { t.TransformPoint(offset + new Vector2(-h.x, -h.y)), t.TransformPoint(offset + new Vector2(h.x, -h.y)),
					t.TransformPoint(offset + new Vector2(h.x, h.y)), t.TransformPoint(offset + new Vector2(-h.x, h.y)) }
			};
		}
	}

	public struct ContactPoint2D
	{
		public Vector2 point, normal;
	}

	public class Collision2D
	{
		public Collider2D collider, otherCollider;
		public Rigidbody2D rigidbody, otherRigidbody;
		/// <summary>
		/// Each touching pair carries exactly one contact point here, where a Unity Collision2D can
		/// report two.
		/// </summary>
		public ContactPoint2D[] contacts;
		public Vector2 relativeVelocity;
		internal bool trigger;
		public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
		public Transform transform { get { return gameObject.transform; } }
	}

	public struct RaycastHit2D
	{
		public Vector2 point, normal;
		public float distance, fraction;
		public Collider2D collider;
		public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public class ConstantForce2D : Behaviour
	{
		public Vector2 force;
		/// <summary>
		/// Only the world-space force is applied each step; Unity's ConstantForce2D also has
		/// relativeForce and torque, which this stub lacks.
		/// </summary>
		internal void Apply()
		{
			Rigidbody2D rb = GetComponent<Rigidbody2D>();
			if (rb != null) rb.AddForce(force);
		}
	}

	// Effectors push the bodies inside the trigger collider on their object.
	public class Effector2D : Behaviour
	{
		public float forceMagnitude;
		internal virtual void Apply(Collider2D area, Rigidbody2D rb) { }
	}

	public class AreaEffector2D : Effector2D
	{
		public float forceAngle;
		internal override void Apply(Collider2D area, Rigidbody2D rb)
		{
			float a = (forceAngle + transform.eulerAngles.z) * Mathf.Deg2Rad;
			rb.AddForce(new Vector2(Mathf.Cos(a), Mathf.Sin(a)) * forceMagnitude);
		}
	}

	public class PointEffector2D : Effector2D
	{
		internal override void Apply(Collider2D area, Rigidbody2D rb)
		{
			Vector2 d = rb.position - (Vector2)transform.position;
			if (d != Vector2.zero) rb.AddForce(d.normalized * forceMagnitude);
		}
	}

	// Joints: components only (no file reads or sets a joint's fields).
	public class HingeJoint2D : Behaviour { }

	/// <summary>
	/// Both joint classes are empty components that bind and pull nothing, while Unity's
	/// HingeJoint2D and SpringJoint2D tie a body to another body or to a point in the world.
	/// </summary>
	public class SpringJoint2D : Behaviour { }

	// A layer collision matrix (2D and 3D each hold one, as Unity's project settings do): a bit for each pair of layers that never meet.
	internal class LayerMatrix
	{
		readonly int[] ignored = new int[32];
		public void Set(int layer1, int layer2, bool ignore)
		{
			if (ignore) { ignored[layer1] |= 1 << layer2; ignored[layer2] |= 1 << layer1; }
			else { ignored[layer1] &= ~(1 << layer2); ignored[layer2] &= ~(1 << layer1); }
		}
		public bool Get(int layer1, int layer2) { return (ignored[layer1] & 1 << layer2) != 0; }
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~4, AllLayers = -1, IgnoreRaycastLayer = 4;
		public static Vector2 gravity = new Vector2(0f, -9.81f);
		public static bool queriesHitTriggers = true;
		static HashSet<(int, int)> ignored = new HashSet<(int, int)>();
		static Dictionary<(int, int), Collision2D> touching = new Dictionary<(int, int), Collision2D>();

		static (int, int) Key(Collider2D a, Collider2D b) { int x = a.GetInstanceID(), y = b.GetInstanceID(); return x < y ? (x, y) : (y, x); }
		public static void IgnoreCollision(Collider2D a, Collider2D b) { IgnoreCollision(a, b, true); }
		public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore)
		{
			if (ignore) ignored.Add(Key(a, b)); else ignored.Remove(Key(a, b));
		}

		// the project's layer collision matrix
		static readonly LayerMatrix ignoredLayers = new LayerMatrix();
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { ignoredLayers.Set(layer1, layer2, ignore); }
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignoredLayers.Get(layer1, layer2); }

		static List<Collider2D> Live() { return Engine.All<Collider2D>().Where(c => c.isActiveAndEnabled).ToList(); }

		// ---- the fixed step ----
		public static void Simulate(float step)
		{
			foreach (ConstantForce2D f in Engine.All<ConstantForce2D>()) if (f.isActiveAndEnabled) f.Apply();
			List<Collider2D> cols = Live();
			foreach (Collider2D area in cols)
			{
				// Any active effector on a trigger collider's object acts here, with no
				// usedByEffector flag checked, while Unity applies an effector only through
				// colliders marked usedByEffector.
				Effector2D eff = area.isTrigger ? area.GetComponent<Effector2D>() : null;
				if (eff == null || !eff.isActiveAndEnabled) continue;
				foreach (Collider2D other in cols)
				{
					Rigidbody2D rb = other.attachedRigidbody;
					if (rb != null && other != area && rb != area.attachedRigidbody && Overlap(other.Shape(), area.Shape(), out _, out _, out _)) eff.Apply(area, rb);
				}
			}
			foreach (Rigidbody2D rb in Engine.All<Rigidbody2D>()) if (rb.gameObject.activeInHierarchy) rb.Step(step);

			Rigidbody2D[] bodies = cols.Select(c => c.attachedRigidbody).ToArray();
			Bounds[] boxes = cols.Select(c => c.bounds).ToArray();
			var now = new Dictionary<(int, int), Collision2D>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider2D a = cols[i], b = cols[j];
					Rigidbody2D ra = bodies[i], rb = bodies[j];
					bool trigger = a.isTrigger || b.isTrigger;
					if (ra == rb || !trigger && !(ra != null && ra.Dynamic) && !(rb != null && rb.Dynamic)) continue;
					if (GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
					Bounds ba = boxes[i], bb = boxes[j];
					if (ba.min.x > bb.max.x || bb.min.x > ba.max.x || ba.min.y > bb.max.y || bb.min.y > ba.max.y) continue;
					if (ignored.Contains(Key(a, b)) || !Overlap(a.Shape(), b.Shape(), out Vector2 n, out float depth, out Vector2 point)) continue;
					// n points from b to a. info is what b receives (a is "the other"); contact normals point at the receiver.
					Vector2 va = ra != null ? ra.velocity : Vector2.zero, vb = rb != null ? rb.velocity : Vector2.zero;
					now[Key(a, b)] = new Collision2D
					{
						collider = a, otherCollider = b, rigidbody = ra, otherRigidbody = rb, trigger = trigger, relativeVelocity = va - vb,
						contacts = new[] { new ContactPoint2D { point = point, normal = -n } }
					};
					if (!trigger) PushApart(ra, rb, n, depth);
				}
			var before = touching;
			touching = now;
			HashSet<Collider2D> all = new HashSet<Collider2D>(Engine.All<Collider2D>());
			foreach (var p in now) Send(p.Value, before.ContainsKey(p.Key) ? "Stay2D" : "Enter2D");
			foreach (var p in before)
			{
				Collider2D a = p.Value.collider, b = p.Value.otherCollider;
				// a pair whose collider left the world without being destroyed (Engine.Reset) is dropped silently
				if (!now.ContainsKey(p.Key) && (all.Contains(a) || a.destroyed) && (all.Contains(b) || b.destroyed)) Send(p.Value, "Exit2D");
			}
		}

		/// <summary>Unity's callbacks on disable: colliders being destroyed leave their contacts at once, while their objects are whole.</summary>
		internal static void Leave(Collider2D[] going)
		{
			foreach (var p in touching.Where(p => going.Contains(p.Value.collider) || going.Contains(p.Value.otherCollider)).ToList())
			{
				touching.Remove(p.Key);
				Send(p.Value, "Exit2D");
			}
		}

		/// <summary>
		/// With no solver, a solid contact only moves the dynamic bodies apart along n, split
		/// evenly when both are dynamic whatever their masses, and removes the velocity that closes
		/// the gap; Unity's solver also weighs mass and applies friction and bounce.
		/// </summary>
		static void PushApart(Rigidbody2D ra, Rigidbody2D rb, Vector2 n, float depth)
		{
			bool da = ra != null && ra.Dynamic, db = rb != null && rb.Dynamic;
			float share = da && db ? 0.5f : 1f;
			if (da) { ra.position += n * depth * share; float v = Vector2.Dot(ra.velocity, n); if (v < 0f) ra.velocity -= n * v; }
			if (db) { rb.position -= n * depth * share; float v = Vector2.Dot(rb.velocity, n); if (v > 0f) rb.velocity -= n * v; }
		}

		static void Send(Collision2D c, string what)
		{
			ContactPoint2D k = c.contacts[0];
			Collision2D mirror = new Collision2D
			{
				collider = c.otherCollider, otherCollider = c.collider, rigidbody = c.otherRigidbody, otherRigidbody = c.rigidbody, relativeVelocity = -c.relativeVelocity,
				contacts = new[] { new ContactPoint2D { point = k.point, normal = -k.normal } }
			};
			string message = "On" + (c.trigger ? "Trigger" : "Collision") + what;
			Deliver(c.collider, c.rigidbody, message, c.trigger ? (object)c.otherCollider : mirror);
			Deliver(c.otherCollider, c.otherRigidbody, message, c.trigger ? (object)c.collider : c);
		}

		static void Deliver(Collider2D self, Rigidbody2D body, string message, object arg)
		{
			if (self.destroyed) return;
			self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			if (body != null && !body.destroyed && body.gameObject != self.gameObject) body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		// ---- shape tests ----
		internal static Vector2 Min(Vector2 a, Vector2 b) { return new Vector2(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y)); }
		internal static Vector2 Max(Vector2 a, Vector2 b) { return new Vector2(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y)); }
		static Vector2 Normal(Shape2D s, int i)
		{
			Vector2 a = s.poly[i], b = s.poly[(i + 1) % s.poly.Length], n = new Vector2(b.y - a.y, a.x - b.x).normalized;
			return Vector2.Dot(n, a - s.c) < 0f ? -n : n;
		}

		/// <summary>Overlap of a and b: n points from b to a, depth along n, point roughly on the contact.</summary>
		internal static bool Overlap(Shape2D a, Shape2D b, out Vector2 n, out float depth, out Vector2 point)
		{
			if (a.poly == null && b.poly == null)
			{
				Vector2 d = a.c - b.c;
				float dist = d.magnitude;
				n = dist > 1e-6f ? d / dist : Vector2.up;
				depth = a.r + b.r - dist;
				point = b.c + n * b.r;
				return depth > 0f;
			}
			if (a.poly == null)
			{
				bool hit = Overlap(b, a, out n, out depth, out point);
				n = -n;
				return hit;
			}
			if (b.poly == null)
			{
				// a polygon, b circle: closest point of a to b's centre
				bool inside = true;
				float best = float.MaxValue;
				Vector2 close = b.c, faceN = Vector2.up;
				for (int i = 0; i < a.poly.Length; i++)
				{
					Vector2 e = a.poly[i], f = a.poly[(i + 1) % a.poly.Length], en = Normal(a, i);
					float out1 = Vector2.Dot(b.c - e, en);
					if (out1 > 0f) inside = false;
					float t = Mathf.Clamp01(Vector2.Dot(b.c - e, f - e) / Mathf.Max((f - e).sqrMagnitude, 1e-12f));
					Vector2 q = e + (f - e) * t;
					float dq = (b.c - q).magnitude;
					if (dq < best) { best = dq; close = q; faceN = en; }
				}
				point = close;
				if (inside) { n = faceN * -1f; depth = best + b.r; return true; }
				n = best > 1e-6f ? (close - b.c) / best : -faceN;
				depth = b.r - best;
				return depth > 0f;
			}
			// polygon against polygon: separating axes
			depth = float.MaxValue;
			n = Vector2.up;
			foreach (Shape2D s in new[] { a, b })
				for (int i = 0; i < s.poly.Length; i++)
				{
					Vector2 axis = Normal(s, i);
					Project(a, axis, out float amin, out float amax);
					Project(b, axis, out float bmin, out float bmax);
					float o = Mathf.Min(amax, bmax) - Mathf.Max(amin, bmin);
					if (o <= 0f) { point = Vector2.zero; return false; }
					if (o < depth) { depth = o; n = Vector2.Dot(axis, a.c - b.c) < 0f ? -axis : axis; }
				}
			Vector2 sum = Vector2.zero;
			int count = 0;
			foreach (Vector2 p in a.poly) if (Inside(b, p)) { sum += p; count++; }
			foreach (Vector2 p in b.poly) if (Inside(a, p)) { sum += p; count++; }
			point = count > 0 ? sum / count : (a.c + b.c) * 0.5f;
			return true;
		}

		static void Project(Shape2D s, Vector2 axis, out float min, out float max)
		{
			min = float.MaxValue; max = float.MinValue;
			foreach (Vector2 p in s.poly) { float d = Vector2.Dot(p, axis); min = Mathf.Min(min, d); max = Mathf.Max(max, d); }
		}

		static bool Inside(Shape2D s, Vector2 p)
		{
			if (s.poly == null) return (p - s.c).sqrMagnitude <= s.r * s.r;
			for (int i = 0; i < s.poly.Length; i++) if (Vector2.Dot(p - s.poly[i], Normal(s, i)) > 0f) return false;
			return true;
		}

		/// <summary>Sweeps a circle of radius r (0: a ray) from o along unit d; distance to the first touch and the surface normal.</summary>
		static bool Cast(Shape2D s, Vector2 o, Vector2 d, float r, float max, out float t, out Vector2 n)
		{
			t = 0f; n = -d;
			if (s.poly == null)
			{
				float rr = s.r + r;
				Vector2 m = o - s.c;
				float c = m.sqrMagnitude - rr * rr;
				if (c <= 0f) return true;
				float b = Vector2.Dot(m, d), disc = b * b - c;
				if (b > 0f || disc < 0f) return false;
				t = -b - Mathf.Sqrt(disc);
				n = (o + d * t - s.c).normalized;
				return t <= max;
			}
			float enter = 0f, exit = max;
			bool inside = true;
			for (int i = 0; i < s.poly.Length; i++)
			{
				Vector2 en = Normal(s, i);
				float dist = Vector2.Dot(o - s.poly[i], en) - r, den = Vector2.Dot(d, en);
				if (dist > 0f) inside = false;
				if (Mathf.Abs(den) < 1e-9f) { if (dist > 0f) return false; continue; }
				float ti = -dist / den;
				if (den < 0f) { if (ti > enter) { enter = ti; n = en; } }
				else exit = Mathf.Min(exit, ti);
				if (enter > exit) return false;
			}
			if (inside) { t = 0f; n = -d; return true; }
			t = enter;
			return true;
		}

		static bool Accepts(Collider2D c, int layerMask) { return (layerMask & 1 << c.gameObject.layer) != 0 && (queriesHitTriggers || !c.isTrigger); }

		static List<RaycastHit2D> CastAll(Vector2 origin, Vector2 direction, float r, float distance, int layerMask)
		{
			var hits = new List<RaycastHit2D>();
			Vector2 d = direction.normalized;
			if (float.IsInfinity(distance)) distance = float.MaxValue / 4f;
			foreach (Collider2D c in Live())
			{
				if (!Accepts(c, layerMask) || !Cast(c.Shape(), origin, d, r, distance, out float t, out Vector2 n)) continue;
				Vector2 centre = origin + d * t;
				hits.Add(new RaycastHit2D { collider = c, distance = t, fraction = distance > 0f ? t / distance : 0f, normal = n, point = t == 0f ? origin : centre - n * r });
			}
			return hits.OrderBy(h => h.distance).ToList();
		}

		static int Fill(List<RaycastHit2D> found, RaycastHit2D[] results)
		{
			int n = Math.Min(found.Count, results.Length);
			for (int i = 0; i < n; i++) results[i] = found[i];
			return n;
		}

		// ---- queries ----
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return CastAll(origin, direction, 0f, distance, layerMask).FirstOrDefault();
		}
		public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Fill(CastAll(origin, direction, 0f, distance, layerMask), results);
		}
		public static int LinecastNonAlloc(Vector2 start, Vector2 end, RaycastHit2D[] results, int layerMask = DefaultRaycastLayers)
		{
			return Fill(CastAll(start, end - start, 0f, (end - start).magnitude, layerMask), results);
		}
		public static int CircleCastNonAlloc(Vector2 origin, float radius, Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Fill(CastAll(origin, direction, radius, distance, layerMask), results);
		}

		static Collider2D[] OverlapShape(Shape2D s, int layerMask)
		{
			return Live().Where(c => Accepts(c, layerMask) && Overlap(c.Shape(), s, out _, out _, out _)).ToArray();
		}
		public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask = DefaultRaycastLayers)
		{
			Collider2D[] found = OverlapShape(new Shape2D { c = point, r = radius }, layerMask);
			int n = Math.Min(found.Length, results.Length);
			Array.Copy(found, results, n);
			return n;
		}
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
		{
			return OverlapShape(new Shape2D { c = point, r = radius }, layerMask);
		}
		public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers)
		{
			Vector2 lo = Physics2D.Min(pointA, pointB), hi = Physics2D.Max(pointA, pointB);
			return OverlapShape(new Shape2D { c = (lo + hi) * 0.5f, poly = new[] { lo, new Vector2(hi.x, lo.y), hi, new Vector2(lo.x, hi.y) } }, layerMask);
		}
	}
}
