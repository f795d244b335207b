// Stand-in for Unity's UnityEngine.Physics (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in Live())
			{
				float d;
				if ((1 << c.gameObject.layer & layerMask) == 0 || !c.Cast(ray, out d) || d > distance || found && d >= hitInfo.distance)
					continue;
				found = true;
				hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = c };
			}
			return found;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}

		static List<Collider> Live()
		{
			List<Collider> list = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = (Collider)o;
				if (c.Live)
					list.Add(c);
			}
			return list;
		}

		// Touching pairs of the last step; the value tells a trigger pair from a solid one.
		static Dictionary<Tuple<Collider, Collider>, bool> pairs = new Dictionary<Tuple<Collider, Collider>, bool>();

		internal static void Reset()
		{
			pairs.Clear();
		}

		// Called once a frame after the Update pass: trigger and collision messages.
		internal static void Step()
		{
			// A step here only sends messages and never pushes solid colliders apart or moves
			// them, unlike Unity, which resolves the contact.
			List<Collider> live = Live();
			int n = live.Count;
			Bounds[] box = new Bounds[n];
			Rigidbody[] body = new Rigidbody[n];
			for (int i = 0; i < n; i++)
			{
				box[i] = live[i].bounds;
				body[i] = live[i].Body;
			}
			var now = new Dictionary<Tuple<Collider, Collider>, bool>();
			for (int i = 0; i < n; i++)
			{
				for (int j = i + 1; j < n; j++)
				{
					Collider a = live[i], b = live[j];
					if (!box[i].Intersects(box[j]) || a.gameObject == b.gameObject || body[i] != null && body[i] == body[j] || !Collider.Overlap(a, b))
						continue;
					// As in Unity, a pair reports only when one side has a Rigidbody.
					bool trigger = a.isTrigger || b.isTrigger;
					if (body[i] != null || body[j] != null)
						now[a.GetInstanceID() < b.GetInstanceID() ? Tuple.Create(a, b) : Tuple.Create(b, a)] = trigger;
				}
			}
			var old = pairs;
			pairs = now;
			bool was;
			foreach (var p in now)
				Send(p.Key, p.Value, old.TryGetValue(p.Key, out was) && was == p.Value ? "Stay" : "Enter");
			foreach (var p in old)
				if (!now.TryGetValue(p.Key, out was) || was != p.Value)
					Send(p.Key, p.Value, "Exit");
		}

		static void Send(Tuple<Collider, Collider> pair, bool trigger, string phase)
		{
			Send(pair.Item1, pair.Item2, trigger, phase);
			Send(pair.Item2, pair.Item1, trigger, phase);
		}

		static void Send(Collider self, Collider other, bool trigger, string phase)
		{
			GameObject g = self.gameObject;
			if (!g || !g.activeInHierarchy)
				return;
			if (trigger)
				g.SendMessage("OnTrigger" + phase, other, SendMessageOptions.DontRequireReceiver);
			else
				g.SendMessage("OnCollision" + phase, new Collision(other), SendMessageOptions.DontRequireReceiver);
		}
	}
}
