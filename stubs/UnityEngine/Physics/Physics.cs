// Stand-in for Unity's Physics (engine stand-in, plain physics): rays and spheres against the active colliders'
// boxes (a MeshCollider's triangles), and the step that moves rigidbodies and reports first contacts.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		const float Eps = 1e-3f;

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		// Enabled colliders of active objects.
		static List<Collider> Live()
		{
			var live = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>()) if (c.enabled) live.Add(c);
			return live;
		}

		// The nearest hit within the distance among colliders whose layer is in the mask.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool hit = false;
			foreach (Collider c in Live())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float d;
				if (!c.Cast(ray, hit ? hitInfo.distance : distance, out d)) continue;
				hit = true;
				hitInfo.collider = c;
				hitInfo.distance = d;
				hitInfo.point = ray.GetPoint(d);
			}
			return hit;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			Vector3 d = end - start;
			return Raycast(new Ray(start, d), out hitInfo, d.magnitude, layerMask);
		}

		// Colliders whose box reaches the sphere.
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			var found = new List<Collider>();
			foreach (Collider c in Live())
			{
				Bounds b = c.bounds;
				if ((Closest(b, position) - position).sqrMagnitude <= radius * radius) found.Add(c);
			}
			return found.ToArray();
		}

		static Vector3 Closest(Bounds b, Vector3 p)
		{
			Vector3 lo = b.min, hi = b.max;
			return new Vector3(Mathf.Clamp(p.x, lo.x, hi.x), Mathf.Clamp(p.y, lo.y, hi.y), Mathf.Clamp(p.z, lo.z, hi.z));
		}

		static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }

		static Vector3 Along(int axis, float d) { return new Vector3(axis == 0 ? d : 0f, axis == 1 ? d : 0f, axis == 2 ? d : 0f); }

		// Slab test: the distance along the ray to where it enters the box (0 from inside).
		internal static bool RayBox(Ray ray, Bounds b, out float distance)
		{
			float tmin = 0f, tmax = float.MaxValue;
			distance = 0f;
			for (int a = 0; a < 3; a++)
			{
				float o = Get(ray.origin, a), d = Get(ray.direction, a), lo = Get(b.min, a), hi = Get(b.max, a);
				if (Mathf.Abs(d) < 1e-8f)
				{
					if (o < lo || o > hi) return false;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				tmin = Mathf.Max(tmin, t1);
				tmax = Mathf.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			distance = tmin;
			return true;
		}

		// Colliders of one body, or one under the other's transform, do not meet.
		static bool Ignored(Collider a, Collider b)
		{
			if (ReferenceEquals(a, b)) return true;
			Rigidbody ra = a.attachedRigidbody;
			if (ra != null && ReferenceEquals(ra, b.attachedRigidbody)) return true;
			return Under(a.transform, b.transform) || Under(b.transform, a.transform);
		}

		static bool Under(Transform t, Transform root)
		{
			for (; t != null; t = t.parent) if (ReferenceEquals(t, root)) return true;
			return false;
		}

		internal struct Stop
		{
			public Collider collider;
			public int axis, sign;
			public Vector3 point;
		}

		// Moves the mover's box by the motion along y, x then z; each leg ends at the near side of any solid box
		// it would cross (boxes it already overlaps let it out). Returns the motion made.
		internal static Vector3 Sweep(Collider mover, Vector3 motion, List<Stop> stops)
		{
			Bounds body = mover.bounds;
			Bounds area = body;
			area.Encapsulate(body.min + motion);
			area.Encapsulate(body.max + motion);
			area.extents += Vector3.one * Eps;
			var boxes = new List<Bounds>();
			var owners = new List<Collider>();
			foreach (Collider c in Live())
			{
				if (c.isTrigger || Ignored(mover, c)) continue;
				c.Boxes(area, boxes);
				while (owners.Count < boxes.Count) owners.Add(c);
			}
			Vector3 done = Vector3.zero;
			foreach (int a in new[] { 1, 0, 2 })
			{
				float d = Get(motion, a);
				if (d == 0f) continue;
				Vector3 lo = body.min, hi = body.max;
				int by = -1;
				for (int i = 0; i < boxes.Count; i++)
				{
					Vector3 bl = boxes[i].min, bh = boxes[i].max;
					bool across = true;
					for (int o = 0; o < 3; o++)
						if (o != a && !(Get(lo, o) + Eps < Get(bh, o) && Get(hi, o) - Eps > Get(bl, o))) across = false;
					if (!across) continue;
					if (d > 0f && Get(hi, a) <= Get(bl, a) + Eps && Get(hi, a) + d > Get(bl, a)) { d = Get(bl, a) - Get(hi, a); by = i; }
					else if (d < 0f && Get(lo, a) >= Get(bh, a) - Eps && Get(lo, a) + d < Get(bh, a)) { d = Get(bh, a) - Get(lo, a); by = i; }
				}
				Vector3 leg = Along(a, d);
				body.center += leg;
				done += leg;
				if (by >= 0)
					stops.Add(new Stop { collider = owners[by], axis = a, sign = Get(motion, a) < 0f ? -1 : 1, point = Closest(boxes[by], body.center) });
			}
			return done;
		}

		// Pairs touching after the last step, both ways round.
		static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

		// Moves each non-kinematic body (gravity, forces, velocity; solid ones stop at solid colliders, losing
		// the speed on that axis), then sends OnCollisionEnter / OnTriggerEnter to both sides of each pair
		// that has come to touch; character controllers and kinematic bodies meet triggers only.
		internal static void Simulate(float dt)
		{
			var now = new HashSet<(Collider, Collider)>();
			var enter = new List<(Collider a, Collider b, Vector3 point)>();
			List<Collider> live = Live();
			foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
			{
				Collider own = rb.GetComponentInChildren<Collider>();
				if (own != null && !own.enabled) own = null;
				if (!rb.isKinematic)
				{
					rb.velocity += (rb.m_Force / rb.mass + (rb.useGravity ? gravity : Vector3.zero)) * dt;
					rb.m_Force = Vector3.zero;
					Vector3 motion = rb.velocity * dt;
					if (own != null && !own.isTrigger)
					{
						var stops = new List<Stop>();
						rb.transform.position += Sweep(own, motion, stops);
						foreach (Stop s in stops)
						{
							rb.velocity -= Along(s.axis, Get(rb.velocity, s.axis));
							Touch(own, s.collider, s.point, now, enter);
						}
					}
					else rb.transform.position += motion;
				}
				if (own != null) Meet(own, live, rb.isKinematic, now, enter);
			}
			foreach (Collider c in live) if (c is CharacterController) Meet(c, live, true, now, enter);
			s_Touching = now;
			foreach (var e in enter)
			{
				if (e.a == null || e.b == null) continue;
				if (e.a.isTrigger || e.b.isTrigger)
				{
					e.a.gameObject.SendMessage("OnTriggerEnter", e.b, SendMessageOptions.DontRequireReceiver);
					e.b.gameObject.SendMessage("OnTriggerEnter", e.a, SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					var contact = new ContactPoint[] { new ContactPoint { point = e.point } };
					e.a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = e.b, contacts = contact }, SendMessageOptions.DontRequireReceiver);
					e.b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = e.a, contacts = contact }, SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		// The mover against every other collider whose boxes reach its box.
		static void Meet(Collider mover, List<Collider> live, bool triggersOnly, HashSet<(Collider, Collider)> now, List<(Collider, Collider, Vector3)> enter)
		{
			Bounds body = mover.bounds;
			var boxes = new List<Bounds>();
			foreach (Collider c in live)
			{
				if (triggersOnly && !mover.isTrigger && !c.isTrigger) continue;
				if (Ignored(mover, c)) continue;
				boxes.Clear();
				c.Boxes(body, boxes);
				if (boxes.Count > 0) Touch(mover, c, Closest(boxes[0], body.center), now, enter);
			}
		}

		static void Touch(Collider a, Collider b, Vector3 point, HashSet<(Collider, Collider)> now, List<(Collider, Collider, Vector3)> enter)
		{
			if (!now.Add((a, b))) return;
			now.Add((b, a));
			if (!s_Touching.Contains((a, b))) enter.Add((a, b, point));
		}
	}
}
