// Stand-in for Unity's physics, plainly: axis-aligned boxes and spheres, rigidbodies with gravity,
// forces and drag, trigger and collision enter/exit messages, and raycasts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		internal Rigidbody attachedRigidbody { get { return gameObject.rigidbody; } }
		internal Vector3 Center { get { return transform.position; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;
		/// <summary>
		/// These bounds ignore the object's rotation and stay aligned with the world axes, unlike
		/// Unity's BoxCollider, which turns with its transform.
		/// </summary>
		internal Vector3 Min { get { return transform.position + center - Half; } }
		internal Vector3 Max { get { return transform.position + center + Half; } }
		Vector3 Half
		{
			get { Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); }
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal float Radius
		{
			get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag;
		public float mass = 1;
		public bool useGravity = true;
		[NonSerialized] internal Vector3 force;
		/// <summary>A force over one physics step.</summary>
		public void AddForce(Vector3 f) { force += f; }
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
		public float distance;
	}

	public struct LayerMask
	{
		int mValue;
		public static implicit operator int(LayerMask m) { return m.mValue; }
		public static implicit operator LayerMask(int v) { LayerMask m; m.mValue = v; return m; }
	}

	public static class Physics
	{
		const float Touching = 1e-3f;
		static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static readonly HashSet<KeyValuePair<Collider, Collider>> contacts = new HashSet<KeyValuePair<Collider, Collider>>();

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			return Raycast(ray, out hitInfo, distance, -1);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			hitInfo.distance = float.PositiveInfinity;
			foreach (Collider c in Host.FindAll<Collider>())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t = Hit(ray, c);
				if (t >= 0 && t <= distance && t < hitInfo.distance)
				{
					hitInfo.distance = t;
					hitInfo.point = ray.origin + ray.direction * t;
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider != null;
		}

		static float Hit(Ray ray, Collider c)
		{
			SphereCollider s = c as SphereCollider;
			if (s != null)
			{
				Vector3 o = ray.origin - s.Center;
				float b = Vector3.Dot(o, ray.direction), q = o.sqrMagnitude - s.Radius * s.Radius, d = b * b - q;
				if (d < 0) return -1;
				float t = -b - (float)Math.Sqrt(d);
				return t >= 0 ? t : (q <= 0 ? 0 : -1);
			}
			BoxCollider box = (BoxCollider)c;
			float near = 0, far = float.PositiveInfinity;
			Vector3 min = box.Min, max = box.Max;
			float[] o3 = { ray.origin.x, ray.origin.y, ray.origin.z }, d3 = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d3[i]) < 1e-8f)
				{
					if (o3[i] < lo[i] || o3[i] > hi[i]) return -1;
					continue;
				}
				float t1 = (lo[i] - o3[i]) / d3[i], t2 = (hi[i] - o3[i]) / d3[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far ? near : -1;
		}

		internal static void Step(float dt)
		{
			foreach (Rigidbody rb in Host.FindAll<Rigidbody>())
			{
				if (rb.useGravity) rb.velocity += gravity * dt;
				rb.velocity += rb.force * (dt / rb.mass);
				rb.force = Vector3.zero;
				rb.velocity = rb.velocity * Mathf.Clamp01(1 - rb.drag * dt);
				rb.transform.position += rb.velocity * dt;
			}
			List<Collider> colliders = new List<Collider>(Host.FindAll<Collider>());
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (a.gameObject == b.gameObject || (!a.attachedRigidbody && !b.attachedRigidbody)) continue;
					if (b is SphereCollider && !(a is SphereCollider)) { Collider t = a; a = b; b = t; }
					Vector3 normal;
					float depth;
					if (!Overlap(a, b, out normal, out depth)) continue;
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a, b);
					now.Add(pair);
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger) Resolve(a.attachedRigidbody, b.attachedRigidbody, normal, depth);
					if (!contacts.Contains(pair)) Message(a, b, trigger, "Enter");
				}
			foreach (KeyValuePair<Collider, Collider> pair in contacts)
				if (!now.Contains(pair) && pair.Key && pair.Value) Message(pair.Key, pair.Value, pair.Key.isTrigger || pair.Value.isTrigger, "Exit");
			contacts.Clear();
			contacts.UnionWith(now);
		}

		static void Message(Collider a, Collider b, bool trigger, string phase)
		{
			if (trigger)
			{
				a.gameObject.SendMessage("OnTrigger" + phase, b);
				b.gameObject.SendMessage("OnTrigger" + phase, a);
			}
			else
			{
				a.gameObject.SendMessage("OnCollision" + phase, new Collision { gameObject = b.gameObject });
				b.gameObject.SendMessage("OnCollision" + phase, new Collision { gameObject = a.gameObject });
			}
		}

		/// <summary>a is a sphere; the normal points from b towards a.</summary>
		static bool Overlap(Collider a, Collider b, out Vector3 normal, out float depth)
		{
			normal = Vector3.zero;
			depth = 0;
			SphereCollider s = a as SphereCollider;
			// Only a sphere against a box or another sphere can overlap in this stub, so two boxes
			// never collide, unlike in Unity.
			if (s == null) return false;
			Vector3 c = s.Center, q;
			BoxCollider box = b as BoxCollider;
			if (box != null)
			{
				Vector3 min = box.Min, max = box.Max;
				q = new Vector3(Mathf.Clamp(c.x, min.x, max.x), Mathf.Clamp(c.y, min.y, max.y), Mathf.Clamp(c.z, min.z, max.z));
				if (q == c)
				{
					normal = new Vector3(0, 1, 0);
					depth = s.Radius + max.y - c.y;
					return true;
				}
			}
			else q = b.Center;
			float r = s.Radius + (box != null ? 0 : ((SphereCollider)b).Radius);
			float dist = Vector3.Distance(c, q);
			if (dist > r + Touching) return false;
			normal = dist > 1e-6f ? (c - q) / dist : new Vector3(0, 1, 0);
			depth = Math.Max(0, r - dist);
			return true;
		}

		/// <summary>
		/// Contacts in this stub remove only the closing speed along the normal and split the push
		/// evenly, with no friction, bounce or mass; Unity's solver uses the physic materials and
		/// the masses of the bodies.
		/// </summary>
		static void Resolve(Rigidbody a, Rigidbody b, Vector3 n, float depth)
		{
			if (a && b)
			{
				a.transform.position += n * (depth / 2);
				b.transform.position -= n * (depth / 2);
				float va = Vector3.Dot(a.velocity, n), vb = Vector3.Dot(b.velocity, n);
				if (va - vb < 0)
				{
					a.velocity += n * (vb - va);
					b.velocity += n * (va - vb);
				}
				return;
			}
			if (!a) { a = b; n = -n; }
			a.transform.position += n * depth;
			float v = Vector3.Dot(a.velocity, n);
			if (v < 0) a.velocity -= n * v;
		}
	}
}
