// Stand-in for Unity's UnityEngine.GameObject (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool self = true, keep, asset;

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			tag = "Untagged";
			Host.objects.Add(this);
			Attach(new Transform());
			foreach (Type t in components)
				AddComponent(t);
		}

		public string tag { get; set; }
		public int layer { get; set; }
		public Transform transform { get { return (Transform)comps[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && (transform.par == null || transform.par.go.activeInHierarchy); } }
		internal bool Live { get { return !dead && activeInHierarchy && !transform.root.go.asset; } }

		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public void SetActive(bool value)
		{
			if (self != value)
				Host.Change(this, delegate { self = value; });
		}

		internal void Attach(Component c)
		{
			c.go = this;
			comps.Add(c);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is Behaviour)
				Host.Wake((Behaviour)c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in comps)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> l = new List<T>();
			Gather(l, false, true);
			return l.ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] a = GetComponentsInChildren<T>();
			return a.Length > 0 ? a[0] : null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			List<T> l = new List<T>();
			Gather(l, true, includeInactive);
			return l.ToArray();
		}

		void Gather<T>(List<T> l, bool deep, bool inactive) where T : Component
		{
			if (!inactive && !activeInHierarchy)
				return;
			foreach (Component c in comps)
				if (c is T)
					l.Add((T)c);
			if (deep)
				foreach (Transform k in transform.kids)
					k.go.Gather(l, true, inactive);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool got = false;
			foreach (Component c in comps.ToArray())
				if (c is MonoBehaviour && Host.Method(c.GetType(), methodName) != null)
				{
					got = true;
					Host.Call(c, methodName, value);
				}
			if (!got && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject g in Host.objects)
				if (g.Live && g.name == name)
					return g;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Host.objects.FindAll(g => g.Live && g.tag == tag).ToArray();
		}
	}
}
