// Stand-in for Unity's 3D physics: Rigidbody, Collider shapes, ConstantForce, Physics queries, LayerMask, trigger/collision messages (overlap tests and push-out, no solver).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	public struct LayerMask
	{
		int mask;
		public int value { get { return mask; } set { mask = value; } }
		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int v) { return new LayerMask { mask = v }; }
		/// <summary>
		/// Only the built-in layer names are known, with index 3 unnamed. A user layer name gives
		/// -1 from NameToLayer and is dropped by GetMask, while Unity reads user layers from the
		/// project settings.
		/// </summary>
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public static string LayerToName(int layer) { return layer >= 0 && layer < names.Length ? names[layer] : ""; }
		public static int NameToLayer(string name) { return string.IsNullOrEmpty(name) ? -1 : Array.IndexOf(names, name); }
		public static int GetMask(params string[] layerNames) { return layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | 1 << l); }
	}

	public class Rigidbody : Component
	{
		Vector3 vel, angVel, force;
		public float mass = 1f, drag;
		public bool useGravity = true, isKinematic, detectCollisions = true;
		/// <summary>
		/// Set only by Sleep, and cleared by setting a velocity or adding force. Bodies never fall
		/// asleep on their own here, while Unity puts a body to sleep once its energy drops below
		/// sleepThreshold.
		/// </summary>
		bool sleeping;

		public Vector3 velocity { get { return vel; } set { vel = value; sleeping = false; } }
		public Vector3 angularVelocity { get { return angVel; } set { angVel = value; sleeping = false; } }
		internal Vector3 position { get { return transform.position; } set { transform.position = value; } }
		internal Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			sleeping = false;
			if (mode == ForceMode.Force) force += f;
			else if (mode == ForceMode.Acceleration) force += f * mass;
			else vel += mode == ForceMode.Impulse ? f / mass : f;
		}
		public void AddRelativeForce(Vector3 f, ForceMode mode = ForceMode.Force) { AddForce(transform.TransformDirection(f), mode); }
		public void AddRelativeForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddRelativeForce(new Vector3(x, y, z), mode); }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			Vector3 d = position - (explosionPosition - Vector3.up * upwardsModifier);
			float dist = d.magnitude;
			if (explosionRadius > 0f && dist > explosionRadius) return;
			float scale = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
			AddForce((dist > 1e-6f ? d / dist : Vector3.up) * explosionForce * scale, mode);
		}
		public void Sleep() { sleeping = true; vel = angVel = Vector3.zero; }
		internal bool Dynamic { get { return !isKinematic; } }

		internal void Step(float dt)
		{
			if (sleeping || isKinematic) { force = Vector3.zero; return; }
			vel += ((useGravity ? Physics.gravity : Vector3.zero) + force / mass) * dt;
			vel *= Mathf.Clamp01(1f - drag * dt);
			force = Vector3.zero;
			if (vel != Vector3.zero) position += vel * dt;
			if (angVel != Vector3.zero) rotation = Quaternion.AngleAxis(angVel.magnitude * Mathf.Rad2Deg * dt, angVel) * rotation;
		}
	}

	public class ConstantForce : Behaviour
	{
		public Vector3 force, relativeForce;
		internal void Apply()
		{
			Rigidbody rb = GetComponent<Rigidbody>();
			if (rb != null) rb.AddForce(force + transform.TransformDirection(relativeForce));
		}
	}

	// A collider's world shape: a sphere (c, r) or a box (c, half extents h along the transform's axes).
	internal struct Shape3D
	{
		public Vector3 c, h;
		public float r;
		public Quaternion q;
		public bool box;
		public Vector3 Local(Vector3 p) { return Quaternion.Inverse(q) * (p - c); }
		public Bounds Bounds()
		{
			if (!box) return new Bounds(c, Vector3.one * r * 2f);
			Vector3 x = q * new Vector3(h.x, 0f, 0f), y = q * new Vector3(0f, h.y, 0f), z = q * new Vector3(0f, 0f, h.z);
			return new Bounds(c, new Vector3(Mathf.Abs(x.x) + Mathf.Abs(y.x) + Mathf.Abs(z.x), Mathf.Abs(x.y) + Mathf.Abs(y.y) + Mathf.Abs(z.y), Mathf.Abs(x.z) + Mathf.Abs(y.z) + Mathf.Abs(z.z)) * 2f);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		internal virtual Shape3D Shape() { return new Shape3D { c = transform.position, q = Quaternion.identity }; }
		internal bool Live { get { return enabled && gameObject.activeInHierarchy; } }
		public Bounds bounds { get { return Shape().Bounds(); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Shape3D Shape()
		{
			Vector3 s = transform.lossyScale;
			return new Shape3D { c = transform.TransformPoint(center), r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))), q = Quaternion.identity };
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Shape3D Shape()
		{
			Vector3 s = transform.lossyScale;
			return new Shape3D { c = transform.TransformPoint(center), box = true, q = transform.rotation, h = new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) * 0.5f };
		}
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}

	public class Collision
	{
		public Collider collider;
		public Rigidbody rigidbody;
		public ContactPoint[] contacts;
		public Vector3 relativeVelocity;
		internal Collider self;
		internal bool trigger;
		public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
		public Transform transform { get { return gameObject.transform; } }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4, AllLayers = -1, IgnoreRaycastLayer = 4;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public static bool queriesHitTriggers = true;
		static Dictionary<(int, int), Collision> touching = new Dictionary<(int, int), Collision>();

		static List<Collider> Live() { return Engine.All<Collider>().Where(c => c.Live).ToList(); }

		// the project's layer collision matrix
		static readonly LayerMatrix ignoredLayers = new LayerMatrix();
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { ignoredLayers.Set(layer1, layer2, ignore); }
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignoredLayers.Get(layer1, layer2); }

		// ---- the fixed step ----
		public static void Simulate(float step)
		{
			foreach (ConstantForce f in Engine.All<ConstantForce>()) if (f.isActiveAndEnabled) f.Apply();
			foreach (Rigidbody rb in Engine.All<Rigidbody>()) if (rb.gameObject.activeInHierarchy) rb.Step(step);
			List<Collider> cols = Live();
			Rigidbody[] bodies = cols.Select(c => c.attachedRigidbody).ToArray();
			Bounds[] boxes = cols.Select(c => c.bounds).ToArray();
			var now = new Dictionary<(int, int), Collision>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					bool trigger = a.isTrigger || b.isTrigger;
					if (ra == rb || ra != null && !ra.detectCollisions || rb != null && !rb.detectCollisions) continue;
					if (GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
					// Trigger pairs pass this test even when neither collider has a Rigidbody, so
					// two static colliders, one of them a trigger, still get trigger messages;
					// Unity sends none unless at least one side has a Rigidbody.
					if (!trigger && !(ra != null && ra.Dynamic) && !(rb != null && rb.Dynamic) || !boxes[i].Intersects(boxes[j])) continue;
					if (!Overlap(a.Shape(), b.Shape(), out Vector3 n, out float depth, out Vector3 point)) continue;
					// n points from b to a. The record is what b receives (a is "the other"); contact normals point at the receiver.
					Vector3 va = ra != null ? ra.velocity : Vector3.zero, vb = rb != null ? rb.velocity : Vector3.zero;
					int x = a.GetInstanceID(), y = b.GetInstanceID();
					now[x < y ? (x, y) : (y, x)] = new Collision { collider = a, rigidbody = ra, self = b, trigger = trigger, relativeVelocity = va - vb, contacts = new[] { new ContactPoint { point = point, normal = -n } } };
					if (!trigger) PushApart(ra, rb, n, depth);
				}
			var before = touching;
			touching = now;
			HashSet<Collider> all = new HashSet<Collider>(Engine.All<Collider>());
			foreach (var p in now) Send(p.Value, before.ContainsKey(p.Key) ? "Stay" : "Enter");
			foreach (var p in before)
			{
				Collider a = p.Value.collider, b = p.Value.self;
				if (!now.ContainsKey(p.Key) && (all.Contains(a) || a.destroyed) && (all.Contains(b) || b.destroyed)) Send(p.Value, "Exit");
			}
		}

		static void PushApart(Rigidbody ra, Rigidbody rb, Vector3 n, float depth)
		{
			bool da = ra != null && ra.Dynamic, db = rb != null && rb.Dynamic;
			float share = da && db ? 0.5f : 1f;
			if (da) { ra.position += n * depth * share; float v = Vector3.Dot(ra.velocity, n); if (v < 0f) ra.velocity -= n * v; }
			if (db) { rb.position -= n * depth * share; float v = Vector3.Dot(rb.velocity, n); if (v > 0f) rb.velocity -= n * v; }
		}

		static void Send(Collision c, string what)
		{
			string message = "On" + (c.trigger ? "Trigger" : "Collision") + what;
			Collision mirror = new Collision
			{
				collider = c.self, rigidbody = c.self.attachedRigidbody, self = c.collider, relativeVelocity = -c.relativeVelocity,
				contacts = new[] { new ContactPoint { point = c.contacts[0].point, normal = -c.contacts[0].normal } }
			};
			Deliver(c.collider, c.rigidbody, message, c.trigger ? (object)c.self : mirror);
			Deliver(c.self, mirror.rigidbody, message, c.trigger ? (object)c.collider : c);
		}

		static void Deliver(Collider self, Rigidbody body, string message, object arg)
		{
			if (self.destroyed) return;
			self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			if (body != null && !body.destroyed && body.gameObject != self.gameObject) body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		// ---- shape tests ----
		static Vector3 Clamp(Vector3 p, Vector3 h) { return new Vector3(Mathf.Clamp(p.x, -h.x, h.x), Mathf.Clamp(p.y, -h.y, h.y), Mathf.Clamp(p.z, -h.z, h.z)); }

		/// <summary>Overlap of a and b: n points from b to a, depth along n. Boxes against boxes compare their world bounds.</summary>
		static bool Overlap(Shape3D a, Shape3D b, out Vector3 n, out float depth, out Vector3 point)
		{
			if (!a.box && !b.box)
			{
				Vector3 d = a.c - b.c;
				float dist = d.magnitude;
				n = dist > 1e-6f ? d / dist : Vector3.up;
				depth = a.r + b.r - dist;
				point = b.c + n * b.r;
				return depth > 0f;
			}
			if (!a.box)
			{
				bool hit = Overlap(b, a, out n, out depth, out point);
				n = -n;
				return hit;
			}
			if (!b.box)
			{
				// a box, b sphere: closest point of the box to the sphere's centre, in the box's frame
				Vector3 l = a.Local(b.c), q = Clamp(l, a.h);
				if (q == l)
				{
					Vector3 gap = a.h - new Vector3(Mathf.Abs(l.x), Mathf.Abs(l.y), Mathf.Abs(l.z));
					Vector3 face = gap.x <= gap.y && gap.x <= gap.z ? new Vector3(Mathf.Sign(l.x), 0f, 0f) : gap.y <= gap.z ? new Vector3(0f, Mathf.Sign(l.y), 0f) : new Vector3(0f, 0f, Mathf.Sign(l.z));
					n = -(a.q * face);
					depth = Mathf.Min(gap.x, Mathf.Min(gap.y, gap.z)) + b.r;
					point = b.c;
					return true;
				}
				point = a.c + a.q * q;
				Vector3 off = point - b.c;
				float dist = off.magnitude;
				n = off / dist;
				depth = b.r - dist;
				return depth > 0f;
			}
			// Rotated boxes are tested by their axis-aligned world bounds, which reach past the
			// corners, so pairs can touch here that Unity's oriented box test would keep apart.
			Bounds ba = a.Bounds(), bb = b.Bounds();
			Vector3 lo = new Vector3(Mathf.Max(ba.min.x, bb.min.x), Mathf.Max(ba.min.y, bb.min.y), Mathf.Max(ba.min.z, bb.min.z));
			Vector3 hi = new Vector3(Mathf.Min(ba.max.x, bb.max.x), Mathf.Min(ba.max.y, bb.max.y), Mathf.Min(ba.max.z, bb.max.z)), o = hi - lo;
			point = (lo + hi) * 0.5f;
			n = Vector3.up; depth = 0f;
			if (o.x <= 0f || o.y <= 0f || o.z <= 0f) return false;
			Vector3 s = a.c - b.c;
			if (o.x <= o.y && o.x <= o.z) { n = new Vector3(Mathf.Sign(s.x), 0f, 0f); depth = o.x; }
			else if (o.y <= o.z) { n = new Vector3(0f, Mathf.Sign(s.y), 0f); depth = o.y; }
			else { n = new Vector3(0f, 0f, Mathf.Sign(s.z)); depth = o.z; }
			return true;
		}

		/// <summary>Sweeps a sphere of radius r (0: a ray) from o along unit d; distance to the first touch and the surface normal.</summary>
		static bool Cast(Shape3D s, Vector3 o, Vector3 d, float r, float max, out float t, out Vector3 n)
		{
			t = 0f; n = -d;
			if (!s.box)
			{
				float rr = s.r + r;
				Vector3 m = o - s.c;
				float c = m.sqrMagnitude - rr * rr;
				// An origin already inside the grown sphere counts as a hit at distance 0, while
				// Unity's Raycast and SphereCast skip colliders that contain the origin or that
				// the sphere already overlaps.
				if (c <= 0f) return true;
				float b = Vector3.Dot(m, d), disc = b * b - c;
				if (b > 0f || disc < 0f) return false;
				t = -b - Mathf.Sqrt(disc);
				n = (o + d * t - s.c).normalized;
				return t <= max;
			}
			// slabs in the box's frame, the box grown by r
			Vector3 lo = s.Local(o), ld = Quaternion.Inverse(s.q) * d, h = s.h + Vector3.one * r;
			float[] P = { lo.x, lo.y, lo.z }, V = { ld.x, ld.y, ld.z }, E = { h.x, h.y, h.z };
			float enter = float.NegativeInfinity, exit = max;
			Vector3 ln = Vector3.zero;
			for (int k = 0; k < 3; k++)
			{
				float p = P[k], v = V[k], e = E[k];
				if (Mathf.Abs(v) < 1e-9f) { if (p < -e || p > e) return false; continue; }
				float t1 = (-e - p) / v, t2 = (e - p) / v;
				float near = Mathf.Min(t1, t2), far = Mathf.Max(t1, t2);
				if (near > enter) { enter = near; float sg = v > 0f ? -1f : 1f; ln = new Vector3(k == 0 ? sg : 0f, k == 1 ? sg : 0f, k == 2 ? sg : 0f); }
				exit = Mathf.Min(exit, far);
				if (enter > exit || exit < 0f) return false;
			}
			// As with spheres, a start inside the grown box is a hit at distance 0, while Unity
			// reports no hit for that collider.
			if (enter <= 0f) return true;
			t = enter;
			n = s.q * ln;
			return true;
		}

		static bool Accepts(Collider c, int layerMask) { return (layerMask & 1 << c.gameObject.layer) != 0 && (queriesHitTriggers || !c.isTrigger); }

		static List<RaycastHit> CastAll(Vector3 origin, Vector3 direction, float r, float distance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			Vector3 d = direction.normalized;
			if (float.IsInfinity(distance)) distance = float.MaxValue / 4f;
			foreach (Collider c in Live())
			{
				if (!Accepts(c, layerMask) || !Cast(c.Shape(), origin, d, r, distance, out float t, out Vector3 n)) continue;
				hits.Add(new RaycastHit { collider = c, distance = t, normal = n, point = t == 0f ? origin : origin + d * t - n * r });
			}
			return hits.OrderBy(h => h.distance).ToList();
		}

		// ---- queries ----
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = CastAll(origin, direction, 0f, maxDistance, layerMask).FirstOrDefault();
			return hitInfo.collider != null;
		}
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = CastAll(origin, direction, radius, maxDistance, layerMask).FirstOrDefault();
			return hitInfo.collider != null;
		}
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return CastAll(origin, direction, radius, maxDistance, layerMask).ToArray();
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			Shape3D s = new Shape3D { c = position, r = radius, q = Quaternion.identity };
			return Live().Where(c => Accepts(c, layerMask) && Overlap(c.Shape(), s, out _, out _, out _)).ToArray();
		}
	}
}
