// Stand-in for Unity's UnityEngine.Object, HideFlags, SendMessageOptions, TrackedReference, ExecuteInEditMode (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideAndDontSave = 13 }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class TrackedReference
	{
	}

	public sealed class ExecuteInEditMode : Attribute
	{
	}

	public class Object
	{
		static int ids;
		int id = ++ids;
		string nm = "";
		internal bool dead;

		public HideFlags hideFlags { get; set; }

		public string name
		{
			get { Component c = this as Component; return c != null && c.go != null ? c.go.nm : nm; }
			set { Component c = this as Component; if (c != null && c.go != null) c.go.nm = value; else nm = value; }
		}

		public int GetInstanceID()
		{
			return id;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object o)
		{
			return this == o as Object;
		}

		public override int GetHashCode()
		{
			return id;
		}

		public static implicit operator bool(Object o)
		{
			return (object)o != null && !o.dead;
		}

		public static bool operator ==(Object a, Object b)
		{
			if ((object)a == null || (object)b == null)
				return !a && !b;
			return (object)a == (object)b;
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		internal static GameObject GO(Object o)
		{
			Component c = o as Component;
			return c != null ? c.go : o as GameObject;
		}

		public static Object Instantiate(Object original)
		{
			GameObject g = GO(original);
			return Clone(original, g ? g.transform.position : Vector3.zero, g ? g.transform.rotation : Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, position, rotation);
		}

		static Object Clone(Object o, Vector3 pos, Quaternion rot)
		{
			GameObject g = GO(o);
			if (!o)
				throw new ArgumentException("The Object you want to instantiate is null.");
			if (!g)
			{
				Object c = (Object)o.MemberwiseClone();
				c.id = ++ids;
				c.nm = o.nm + "(Clone)";
				return c;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root;
			Host.suspend++;
			try
			{
				root = Copy(g, map, null);
				foreach (KeyValuePair<Object, Object> p in map)
					if (p.Key is Component && !(p.Key is Transform))
						CopyFields((Component)p.Key, (Component)p.Value, map);
				root.name = g.name + "(Clone)";
				root.transform.position = pos;
				root.transform.rotation = rot;
			}
			finally
			{
				Host.suspend--;
			}
			Host.WakeTree(root);
			return map[o];
		}

		static GameObject Copy(GameObject g, Dictionary<Object, Object> map, Transform parent)
		{
			GameObject n = new GameObject(g.name);
			n.tag = g.tag;
			n.layer = g.layer;
			n.self = g.self;
			map[g] = n;
			map[g.transform] = n.transform;
			Transform t = n.transform;
			t.par = parent;
			if (parent != null)
				parent.kids.Add(t);
			t.localPosition = g.transform.localPosition;
			t.localRotation = g.transform.localRotation;
			t.localScale = g.transform.localScale;
			for (int i = 1; i < g.comps.Count; i++)
			{
				Component k = (Component)Activator.CreateInstance(g.comps[i].GetType(), true);
				n.Attach(k);
				map[g.comps[i]] = k;
			}
			foreach (Transform c in g.transform.kids)
				Copy(c.gameObject, map, t);
			return n;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			// Every instance field declared from the concrete type up to MonoBehaviour, Behaviour
			// or Component is copied, private and non-serialized ones included, whereas Unity's
			// Instantiate copies only serialized fields.
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(to, Remap(f.GetValue(from), map));
			if (from is Behaviour)
				((Behaviour)to).on = ((Behaviour)from).on;
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			Object r;
			if (o != null)
				return map.TryGetValue(o, out r) ? r : v;
			Array a = v as Array;
			if (a != null && a.Rank == 1)
			{
				a = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++)
					a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v)
					l.Add(Remap(e, map));
				return l;
			}
			return v;
		}

		public static void Destroy(Object obj, float t = 0f)
		{
			if (obj)
				Host.doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static void DestroyObject(Object obj, float t = 0f)
		{
			Destroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			Host.Kill(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = GO(target);
			if (g)
				g.transform.root.gameObject.keep = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> l = new List<Object>();
			foreach (GameObject g in Host.objects)
			{
				if (!g.Live)
					continue;
				if (type.IsInstanceOfType(g))
					l.Add(g);
				foreach (Component c in g.comps)
					if (type.IsInstanceOfType(c))
						l.Add(c);
			}
			Object[] a = (Object[])Array.CreateInstance(type, l.Count);
			l.CopyTo(a);
			return a;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] a = FindObjectsOfType(type);
			return a.Length > 0 ? a[0] : null;
		}
	}
}
