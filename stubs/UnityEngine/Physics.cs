// Stand-in for UnityEngine.Physics: gravity, trigger and contact messages between collider boxes, and ray tests.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		// Boxes this close count as touching, so a body resting on a surface stays in contact.
		const float Touch = 0.01f;
		static HashSet<(Collider, Collider)> s_Triggers = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> s_Contacts = new HashSet<(Collider, Collider)>();

		public static Vector3 gravity { get; } = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			List<RaycastHit> hits = Cast(ray, 0f, distance, layerMask);
			hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
			return hits.Count > 0;
		}

		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float distance, int layerMask)
		{
			return Cast(new Ray(origin, direction), radius, distance, layerMask).ToArray();
		}

		// Hits nearest first; a collider the cast starts inside is not hit, as in the engine.
		static List<RaycastHit> Cast(Ray ray, float radius, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Live())
			{
				if (((1 << c.gameObject.layer) & layerMask) == 0)
					continue;
				Bounds b = c.bounds;
				b.extents += Vector3.one * radius;
				float t;
				if (!b.IntersectRay(ray, out t) || t <= 0f || t > distance)
					continue;
				Vector3 p = ray.GetPoint(t), lo = c.bounds.min, hi = c.bounds.max;
				p = new Vector3(Mathf.Clamp(p.x, lo.x, hi.x), Mathf.Clamp(p.y, lo.y, hi.y), Mathf.Clamp(p.z, lo.z, hi.z));
				hits.Add(new RaycastHit(c, p, t));
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}

		// Called by the engine after each fixed step.
		// Engine.Reset: no pairs touching.
		internal static void Reset()
		{
			s_Triggers.Clear();
			s_Contacts.Clear();
		}

		internal static void EngineStep(float dt)
		{
			List<Collider> live = Live();
			List<Rigidbody> bodies = live.ConvertAll(c => c.GetComponent<Rigidbody>());
			HashSet<(Collider, Collider)> triggers = new HashSet<(Collider, Collider)>();
			HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider a = live[i], b = live[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					if (!On(a) || !On(b) || a.gameObject == b.gameObject)
						continue;
					if (a.isTrigger || b.isTrigger)
					{
						if ((ra != null || rb != null || a is CharacterController || b is CharacterController) && Overlap(a.bounds, b.bounds, 0f))
						{
							triggers.Add((a, b));
							triggers.Add((b, a));
							Exchange(a, b, s_Triggers.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
						}
						continue;
					}
					ra = ra != null && !ra.isKinematic ? ra : null;
					rb = rb != null && !rb.isKinematic ? rb : null;
					if (ra == null && rb == null || !Overlap(Swept(a, ra), Swept(b, rb), Touch))
						continue;
					contacts.Add((a, b));
					contacts.Add((b, a));
					if (!s_Contacts.Contains((a, b)))
					{
						a.gameObject.SendMessage("OnCollisionEnter", new Collision(b), SendMessageOptions.DontRequireReceiver);
						b.gameObject.SendMessage("OnCollisionEnter", new Collision(a), SendMessageOptions.DontRequireReceiver);
					}
					if (ra == null || rb == null)
						PushOut(ra ?? rb, ra != null ? a : b, ra != null ? b : a);
				}
			}
			HashSet<Collider> still = new HashSet<Collider>(live);
			foreach ((Collider a, Collider b) in s_Triggers)
				if (!triggers.Contains((a, b)) && still.Contains(a) && still.Contains(b) && On(a) && On(b))
					a.gameObject.SendMessage("OnTriggerExit", b, SendMessageOptions.DontRequireReceiver);
			s_Triggers = triggers;
			s_Contacts = contacts;
		}

		static void Exchange(Collider a, Collider b, string message)
		{
			a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
			b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
		}

		// Moves a body that entered the solid this step back out across the side it came in by (one that was already in it,
		// such as a placed one, by the shortest way), and stops its motion into it.
		static void PushOut(Rigidbody body, Collider mine, Collider other)
		{
			Bounds m = mine.bounds, o = other.bounds;
			Vector3 best = Vector3.zero, shortestSide = Vector3.zero;
			float least = float.PositiveInfinity, shortest = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				Vector3 axis = i == 0 ? Vector3.right : i == 1 ? Vector3.up : Vector3.forward;
				float step = Vector3.Dot(body.m_Step, axis), lo = Vector3.Dot(m.min, axis), hi = Vector3.Dot(m.max, axis);
				float olo = Vector3.Dot(o.min, axis), ohi = Vector3.Dot(o.max, axis);
				if (lo - step >= ohi - Touch && ohi - lo < least)
				{
					least = ohi - lo;
					best = axis;
				}
				else if (hi - step <= olo + Touch && hi - olo < least)
				{
					least = hi - olo;
					best = -axis;
				}
				if (Mathf.Min(ohi - lo, hi - olo) < shortest)
				{
					shortest = Mathf.Min(ohi - lo, hi - olo);
					shortestSide = ohi - lo < hi - olo ? axis : -axis;
				}
			}
			if (float.IsInfinity(least))
			{
				least = shortest;
				best = shortestSide;
			}
			if (least <= 0f || float.IsInfinity(least))
				return;
			body.transform.position += best * least;
			float into = Vector3.Dot(body.velocity, best);
			if (into < 0f)
				body.velocity -= best * into;
		}

		// The collider's box, stretched back over the step its body just moved so a fast body cannot pass through.
		static Bounds Swept(Collider c, Rigidbody body)
		{
			Bounds b = c.bounds;
			if (body != null)
			{
				b.Encapsulate(b.min - body.m_Step);
				b.Encapsulate(b.max - body.m_Step);
			}
			return b;
		}

		// Whether the boxes overlap or are no further apart than the margin.
		static bool Overlap(Bounds a, Bounds b, float margin)
		{
			Vector3 lo = a.min, hi = a.max, blo = b.min, bhi = b.max;
			return lo.x <= bhi.x + margin && blo.x <= hi.x + margin && lo.y <= bhi.y + margin && blo.y <= hi.y + margin
				&& lo.z <= bhi.z + margin && blo.z <= hi.z + margin;
		}

		static bool On(Collider c)
		{
			return c.enabled && c.gameObject.activeInHierarchy;
		}

		static List<Collider> Live()
		{
			List<Collider> list = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
				if (On((Collider)o))
					list.Add((Collider)o);
			return list;
		}

		// A local vector scaled by the transform's world scale (rotation is ignored).
		internal static Vector3 Scaled(Vector3 v, Transform t)
		{
			Vector3 s = t.lossyScale;
			return new Vector3(v.x * Mathf.Abs(s.x), v.y * Mathf.Abs(s.y), v.z * Mathf.Abs(s.z));
		}
	}
}
