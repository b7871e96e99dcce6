// Stand-in for Unity's physics, kept plain: box and sphere colliders from the transform, raycasts, trigger and collision messages from overlaps, rigidbodies moved by velocity and gravity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform => collider != null ? collider.transform : null;
		public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
	}

	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 size => extents * 2;
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;
		public bool Intersects(Bounds o) => min.x < o.max.x && max.x > o.min.x && min.y < o.max.y && max.y > o.min.y && min.z < o.max.z && max.z > o.min.z;
		public bool Contains(Vector3 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; } }
		internal bool IsBody { get { for (Transform t = transform; t != null; t = t.parent) if (t.GetComponent<Rigidbody>() != null || t.GetComponent<CharacterController>() != null) return true; return false; } }
		internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;

		internal virtual Vector3 LocalCenter => Vector3.zero;
		internal virtual Vector3 LocalSize => Vector3.one;

		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				Vector3 half = Vector3.Scale(LocalSize, Abs(t.lossyScale)) * 0.5f;
				Quaternion r = t.rotation;
				Vector3 ax = r * new Vector3(half.x, 0, 0), ay = r * new Vector3(0, half.y, 0), az = r * new Vector3(0, 0, half.z);
				Vector3 ext = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
				return new Bounds(t.TransformPoint(LocalCenter), ext * 2);
			}
		}

		static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));

		/// <summary>The box in the world: its centre, rotation and half size.</summary>
		(Vector3 center, Quaternion rot, Vector3 half) Box()
		{
			Transform t = transform;
			Vector3 lossy = t.lossyScale;
			return (t.position + t.rotation * Vector3.Scale(lossy, LocalCenter), t.rotation, Vector3.Scale(LocalSize, Abs(lossy)) * 0.5f);
		}

		/// <summary>The point of this collider nearest to <paramref name="p"/> (<paramref name="p"/> itself when inside).</summary>
		internal virtual Vector3 ClosestPoint(Vector3 p)
		{
			var (center, rot, half) = Box();
			Vector3 o = Quaternion.Inverse(rot) * (p - center);
			for (int i = 0; i < 3; i++) o[i] = Mathf.Clamp(o[i], -half[i], half[i]);
			return center + rot * o;
		}

		/// <summary>Distance along the ray to this collider, or null; a ray that starts inside does not hit it.</summary>
		internal virtual float? Hit(Vector3 origin, Vector3 dir, out Vector3 normal)
		{
			var (center, rot, half) = Box();
			Quaternion inv = Quaternion.Inverse(rot);
			Vector3 o = inv * (origin - center), d = inv * dir;
			normal = Vector3.zero;
			if (Math.Abs(o.x) < half.x && Math.Abs(o.y) < half.y && Math.Abs(o.z) < half.z) return null;
			float tmin = 0, tmax = float.MaxValue; int axis = -1; float sign = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f) { if (Math.Abs(o[i]) > half[i]) return null; continue; }
				float t1 = (-half[i] - o[i]) / d[i], t2 = (half[i] - o[i]) / d[i];
				float s = -1;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1; }
				if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return null;
			}
			if (axis < 0) return null;
			Vector3 n = Vector3.zero; n[axis] = sign;
			normal = rot * n;
			return tmin;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override Vector3 LocalCenter => center;
		internal override Vector3 LocalSize => size;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		internal override Vector3 LocalCenter => center;
		internal override Vector3 LocalSize => Vector3.one * radius * 2;
		float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }

		internal override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 c = transform.TransformPoint(center), d = p - c;
			float r = WorldRadius;
			return d.sqrMagnitude <= r * r ? p : c + d.normalized * r;
		}

		/// <summary>Whether <paramref name="other"/> reaches into this sphere (a sphere against a sphere by centre distance).</summary>
		internal bool Touches(Collider other)
		{
			Vector3 c = transform.TransformPoint(center);
			float r = WorldRadius;
			return (other.ClosestPoint(c) - c).sqrMagnitude < r * r;
		}

		internal override float? Hit(Vector3 origin, Vector3 dir, out Vector3 normal)
		{
			float r = WorldRadius;
			Vector3 c = transform.TransformPoint(center);
			Vector3 oc = origin - c;
			normal = Vector3.zero;
			float cc = oc.sqrMagnitude - r * r;
			if (cc < 0) return null;
			float b = Vector3.Dot(oc, dir);
			float disc = b * b - cc;
			if (b > 0 || disc < 0) return null;
			float t = -b - (float)Math.Sqrt(disc);
			normal = (origin + dir * t - c).normalized;
			return t;
		}
	}

	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		/// <summary>
		/// isGrounded is always true in this stub, while Unity's CharacterController reports
		/// whether the last Move touched ground below it.
		/// </summary>
		public bool isGrounded => true;
		public Vector3 velocity { get; private set; }
		internal override Vector3 LocalCenter => center;
		internal override Vector3 LocalSize => new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2);
		/// <summary>
		/// Move here passes straight through colliders and always returns CollisionFlags.None;
		/// Unity's Move slides along colliders and returns the flags for the sides it hit.
		/// </summary>
		public CollisionFlags Move(Vector3 motion) { transform.position += motion; velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero; return CollisionFlags.None; }
	}

	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public Vector3 angularVelocity = Vector3.zero;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool detectCollisions = true;
		public Vector3 position { get => transform.position; set => transform.position = value; }
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

		public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
		public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z), ForceMode.Force);
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}
		public void AddRelativeForce(Vector3 force) => AddForce(transform.rotation * force);
		public void AddTorque(Vector3 torque) { if (!isKinematic) angularVelocity += torque * (Time.fixedDeltaTime / mass); }
		public void AddTorque(float x, float y, float z) => AddTorque(new Vector3(x, y, z));
		/// <summary>
		/// MovePosition sets the transform at once in this stub; in Unity a rigidbody's
		/// MovePosition takes effect during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 p) => transform.position = p;
		public void MoveRotation(Quaternion r) => transform.rotation = r;
		public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }
		/// <summary>
		/// WakeUp does nothing here, because bodies in this stub have no sleep state; in Unity it
		/// wakes a sleeping body.
		/// </summary>
		public void WakeUp() { }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
		public Rigidbody rigidbody => collider.attachedRigidbody;
		public Vector3 relativeVelocity { get; internal set; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;
		static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		static Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();

		internal static void ResetContacts() { ignored.Clear(); contacts.Clear(); }

		public static void IgnoreCollision(Collider a, Collider b) => IgnoreCollision(a, b, true);
		public static void IgnoreCollision(Collider a, Collider b, bool ignore)
		{
			if (a == null || b == null) return;
			if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); } else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
		}

		public static bool Raycast(Vector3 origin, Vector3 direction) => Raycast(origin, direction, out _, float.PositiveInfinity, DefaultRaycastLayers);
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(origin, direction, out _, maxDistance, DefaultRaycastLayers);
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Raycast(origin, direction, out _, maxDistance, layerMask);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default;
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero) return false;
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in Engine.colliders.ToArray())
			{
				if (!c.Live || c.gameObject.layer == 2 || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float? d = c.Hit(origin, dir, out Vector3 normal);
				if (d.HasValue && d.Value <= best)
				{
					best = d.Value; found = true;
					hitInfo = new RaycastHit { collider = c, distance = d.Value, point = origin + dir * d.Value, normal = normal };
				}
			}
			return found;
		}

		/// <summary>One physics step: rigidbodies move, then overlaps send trigger and collision messages.</summary>
		internal static void Step()
		{
			float dt = Time.deltaTime;
			Collider[] live = Engine.colliders.Where(c => c.Live).ToArray();
			Dictionary<Collider, Bounds> box = live.ToDictionary(c => c, c => c.bounds);
			if (dt > 0)
				foreach (Rigidbody rb in live.Select(c => c.attachedRigidbody).Where(r => r != null && !r.isKinematic).Distinct().ToArray())
					Move(rb, dt, live, box);

			Collider[] bodies = live.Where(c => c.IsBody).ToArray();
			Dictionary<(Collider, Collider), bool> now = new Dictionary<(Collider, Collider), bool>();
			foreach (Collider a in bodies)
			{
				Bounds ba = box[a];
				Rigidbody ra = a.attachedRigidbody;
				foreach (Collider b in live)
				{
					if (a == b || ignored.Contains((a, b))) continue;
					if (ra != null && b.attachedRigidbody == ra) continue;
					var key = Key(a, b);
					if (now.ContainsKey(key) || !ba.Intersects(box[b]) || a is SphereCollider sa && !sa.Touches(b) || b is SphereCollider sb && !sb.Touches(a)) continue;
					now[key] = a.isTrigger || b.isTrigger;
				}
			}
			foreach (var pair in now)
			{
				bool trigger = pair.Value;
				bool stay = contacts.ContainsKey(pair.Key);
				string msg = trigger ? (stay ? "OnTriggerStay" : "OnTriggerEnter") : (stay ? "OnCollisionStay" : "OnCollisionEnter");
				Send(pair.Key.Item1, pair.Key.Item2, msg, trigger);
				Send(pair.Key.Item2, pair.Key.Item1, msg, trigger);
			}
			foreach (var pair in contacts)
			{
				if (now.ContainsKey(pair.Key)) continue;
				Collider a = pair.Key.Item1, b = pair.Key.Item2;
				if (!a.Live || !b.Live) continue;
				string msg = pair.Value ? "OnTriggerExit" : "OnCollisionExit";
				Send(a, b, msg, pair.Value);
				Send(b, a, msg, pair.Value);
			}
			contacts = now;
		}

		static (Collider, Collider) Key(Collider a, Collider b) => a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);

		static void Send(Collider to, Collider other, string message, bool trigger)
		{
			if (to.destroyed || !to.gameObject.activeInHierarchy) return;
			object arg = trigger ? (object)other : new Collision { collider = other, relativeVelocity = (other.attachedRigidbody?.velocity ?? Vector3.zero) - (to.attachedRigidbody?.velocity ?? Vector3.zero) };
			to.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>Moves a body by its velocity. Only colliders with no Rigidbody of their own stop it: a body inside one is first pushed
		/// out of it the shortest way, and one that it moves into stops it; another body does not stop it in mid-air.</summary>
		static void Move(Rigidbody rb, float dt, Collider[] live, Dictionary<Collider, Bounds> box)
		{
			if (rb.useGravity) rb.velocity += gravity * dt;
			if (rb.drag > 0) rb.velocity *= Math.Max(0, 1 - rb.drag * dt);
			Collider[] own = live.Where(c => !c.isTrigger && c.attachedRigidbody == rb).ToArray();
			Collider[] solid = live.Where(c => !c.isTrigger && c.attachedRigidbody == null && own.Any(o => !ignored.Contains((o, c)))).ToArray();
			foreach (Collider o in own)
				foreach (Collider s in solid)
					if (!ignored.Contains((o, s)) && o.bounds.Intersects(box[s])) PushOut(rb, o.bounds, box[s]);
			if (rb.velocity == Vector3.zero && rb.angularVelocity == Vector3.zero) return;
			Vector3 old = rb.transform.position;
			Quaternion oldRotation = rb.transform.rotation;
			Bounds[] was = own.Select(o => o.bounds).ToArray();
			rb.transform.position = old + rb.velocity * dt;
			if (rb.angularVelocity != Vector3.zero) rb.transform.rotation = Quaternion.Euler(rb.angularVelocity * (dt * Mathf.Rad2Deg)) * oldRotation;
			for (int i = 0; i < own.Length; i++)
			{
				Collider o = own[i];
				Bounds moved = o.bounds;
				if (solid.Any(s => !ignored.Contains((o, s)) && !was[i].Intersects(box[s]) && moved.Intersects(box[s])))
				{
					rb.transform.position = old;
					rb.transform.rotation = oldRotation;
					rb.velocity = Vector3.zero;
					rb.angularVelocity = Vector3.zero;
					return;
				}
			}
			foreach (Collider o in live.Where(c => c.attachedRigidbody == rb)) box[o] = o.bounds;
		}

		/// <summary>Moves the body along the axis where <paramref name="inside"/> overlaps <paramref name="solid"/> least (up first on a tie)
		/// until they only touch, and stops its motion into the solid.</summary>
		static void PushOut(Rigidbody rb, Bounds inside, Bounds solid)
		{
			Vector3 d = inside.center - solid.center, depth = inside.extents + solid.extents;
			int axis = 1;
			foreach (int i in new[] { 0, 2 }) if (depth[i] - Math.Abs(d[i]) < depth[axis] - Math.Abs(d[axis])) axis = i;
			float sign = d[axis] < 0 ? -1 : 1;
			Vector3 push = Vector3.zero;
			push[axis] = sign * (depth[axis] - Math.Abs(d[axis]));
			rb.transform.position += push;
			Vector3 v = rb.velocity;
			if (v[axis] * sign < 0) { v[axis] = 0; rb.velocity = v; }
		}
	}
}
