// Stand-in for Unity's UnityEngine.Collider, BoxCollider, SphereCollider, Rigidbody and Collision (engine not available here).
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true, isTrigger;

		// World-space axis-aligned box around the collider.
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		// The Rigidbody on this object or the nearest parent.
		internal Rigidbody Body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null)
						return r;
				}
				return null;
			}
		}

		internal bool Live { get { return this && enabled && gameObject.activeInHierarchy; } }

		// Entry distance of the ray into this collider, or false; a ray starting inside does not hit.
		internal virtual bool Cast(Ray ray, out float distance)
		{
			return bounds.IntersectRay(ray, out distance) && distance >= 0;
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			float d;
			bool hit = Cast(ray, out d) && d <= maxDistance;
			hitInfo = hit ? new RaycastHit { point = ray.GetPoint(d), distance = d, collider = this } : new RaycastHit();
			return hit;
		}

		internal static bool Overlap(Collider a, Collider b)
		{
			SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
			if (sa != null && sb != null)
				return Vector3.Distance(sa.WorldCenter, sb.WorldCenter) <= sa.WorldRadius + sb.WorldRadius;
			if (sa != null || sb != null)
			{
				SphereCollider s = sa ?? sb;
				Collider box = sa != null ? b : a;
				Vector3 c = s.WorldCenter;
				return Vector3.Distance(box.bounds.ClosestPoint(c), c) <= s.WorldRadius;
			}
			return a.bounds.Intersects(b.bounds);
		}

		protected Vector3 World(Vector3 local)
		{
			return transform.position + transform.rotation * Vector3.Scale(local, transform.lossyScale);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Quaternion q = transform.rotation;
				Vector3 e = Vector3.Scale(size, transform.lossyScale) * 0.5f;
				Vector3 r = q * Vector3.right * e.x, u = q * Vector3.up * e.y, f = q * Vector3.forward * e.z;
				Vector3 ext = new Vector3(Math.Abs(r.x) + Math.Abs(u.x) + Math.Abs(f.x), Math.Abs(r.y) + Math.Abs(u.y) + Math.Abs(f.y), Math.Abs(r.z) + Math.Abs(u.z) + Math.Abs(f.z));
				return new Bounds(World(center), ext * 2);
			}
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal Vector3 WorldCenter { get { return World(center); } }

		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}

		public override Bounds bounds
		{
			get { return new Bounds(WorldCenter, Vector3.one * (WorldRadius * 2)); }
		}

		internal override bool Cast(Ray ray, out float distance)
		{
			Vector3 oc = ray.origin - WorldCenter;
			float r = WorldRadius, b = Vector3.Dot(oc, ray.direction), disc = b * b - (oc.sqrMagnitude - r * r);
			distance = -b - (float)Math.Sqrt(Math.Max(disc, 0));
			return disc >= 0 && distance >= 0;
		}
	}

	/// <summary>
	/// Unlike Unity's Rigidbody, this one has no mass, velocity, gravity or forces and moves
	/// nothing; it only marks which colliders share a body.
	/// </summary>
	public class Rigidbody : Component
	{
	}

	/// <summary>
	/// Unlike Unity's Collision, this one carries only the other collider, with no contact points,
	/// impulse or relative velocity.
	/// </summary>
	public class Collision
	{
		internal Collision(Collider other)
		{
			collider = other;
		}

		public Collider collider { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}
}
