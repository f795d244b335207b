// Stand-in for the Unity player itself: scenes, prefabs, the frame loop, input, screen, data path and log that the host sets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static float DeltaTime;
		public static TextWriter Log = Console.Out;
		public static Vector3 MousePosition;
		public static int ScreenWidth = 1280, ScreenHeight = 720;
		public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-persistent");

		internal static List<GameObject> objects;
		internal static List<Coroutine> routines;
		internal static List<KeyValuePair<Object, float>> doomed;
		internal static Dictionary<string, Action> scenes;
		internal static List<string> order;
		internal static Dictionary<string, GameObject> prefabs;
		internal static List<AsyncOperation> loads;
		internal static HashSet<KeyCode> keys, lastKeys, holds, presses;
		internal static int suspend, frame;
		static AsyncOperation pending;
		static bool inFrame;
		static Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();

		static Host()
		{
			Reset();
		}

		public static void Reset()
		{
			if (objects != null)
				foreach (GameObject g in objects)
					Mark(g);
			objects = new List<GameObject>();
			routines = new List<Coroutine>();
			doomed = new List<KeyValuePair<Object, float>>();
			scenes = new Dictionary<string, Action>();
			order = new List<string>();
			prefabs = new Dictionary<string, GameObject>();
			loads = new List<AsyncOperation>();
			keys = new HashSet<KeyCode>();
			lastKeys = new HashSet<KeyCode>();
			holds = new HashSet<KeyCode>();
			presses = new HashSet<KeyCode>();
			suspend = 0;
			pending = null;
			inFrame = false;
			DeltaTime = 1f / 30f;
			MousePosition = Vector3.zero;
			Time.deltaTime = Time.time = Time.realtimeSinceStartup = 0f;
			Time.timeScale = 1f;
			Application.loadedLevel = -1;
			Application.loadedLevelName = "";
			Physics.Reset();
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
			if (!order.Contains(name))
				order.Add(name);
		}

		public static void RegisterPrefab(string name, GameObject prefab)
		{
			prefabs[name] = prefab;
		}

		public static GameObject NewPrefab(string name)
		{
			GameObject g = new GameObject(name);
			g.asset = true;
			return g;
		}

		public static void LoadScene(string name)
		{
			Application.LoadLevel(name);
		}

		public static void PressKey(KeyCode key)
		{
			presses.Add(key);
		}

		public static void HoldKey(KeyCode key, bool held)
		{
			if (held)
				holds.Add(key);
			else
				holds.Remove(key);
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++)
				Step();
		}

		public static void RunSeconds(float seconds)
		{
			RunFrames((int)Math.Ceiling(seconds / DeltaTime - 1e-3));
		}

		public static void Step()
		{
			inFrame = true;
			frame++;
			Time.deltaTime = DeltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += DeltaTime;
			lastKeys = keys;
			keys = new HashSet<KeyCode>(holds);
			keys.UnionWith(presses);
			presses.Clear();
			List<Behaviour> bs = new List<Behaviour>();
			foreach (GameObject g in objects.ToArray())
				if (g.Live)
					foreach (Component c in g.comps)
						if (c is Behaviour)
							bs.Add((Behaviour)c);
			foreach (Behaviour b in bs)
				if (Runs(b) && !b.started)
				{
					b.started = true;
					IEnumerator e = Call(b, "Start") as IEnumerator;
					if (e != null && b is MonoBehaviour)
						((MonoBehaviour)b).StartCoroutine(e);
				}
			foreach (Behaviour b in bs)
				if (Runs(b) && b.started)
					Call(b, "Update");
			foreach (Coroutine co in routines.ToArray())
				if (!co.done && Ready(co))
					Advance(co);
			routines.RemoveAll(co => co.done);
			foreach (Behaviour b in bs)
				if (Runs(b) && b.started)
					Call(b, "LateUpdate");
			Physics.Step();
			Camera.RenderAll();
			foreach (AsyncOperation op in loads.ToArray())
			{
				op.progress = Math.Min(0.9f, op.progress + 0.3f);
				if (op.progress >= 0.9f && op.allowSceneActivation)
				{
					loads.Remove(op);
					pending = op;
				}
			}
			Predicate<KeyValuePair<Object, float>> due = d => d.Value <= Time.time + 1e-4f;
			List<KeyValuePair<Object, float>> kill = doomed.FindAll(due);
			doomed.RemoveAll(due);
			foreach (KeyValuePair<Object, float> d in kill)
				Kill(d.Key);
			inFrame = false;
			if (pending != null)
			{
				AsyncOperation op = pending;
				pending = null;
				Load(op);
			}
		}

		static bool Runs(Behaviour b)
		{
			return b.on && b.awake && !b.dead && b.go.Live;
		}

		internal static AsyncOperation Request(string name, bool async)
		{
			if (!scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			AsyncOperation op = new AsyncOperation();
			op.scene = name;
			if (async)
				loads.Add(op);
			else if (inFrame)
				pending = op;
			else
				Load(op);
			return op;
		}

		static void Load(AsyncOperation op)
		{
			foreach (GameObject g in objects.ToArray())
				if (g.transform.par == null && !g.keep && !g.asset)
					Kill(g);
			Application.loadedLevel = order.IndexOf(op.scene);
			Application.loadedLevelName = op.scene;
			suspend++;
			try
			{
				scenes[op.scene]();
			}
			finally
			{
				suspend--;
			}
			foreach (GameObject g in objects.ToArray())
				if (g.transform.par == null)
					WakeTree(g);
			op.progress = 1f;
			op.isDone = true;
		}

		internal static void Advance(Coroutine co)
		{
			bool more = false;
			try
			{
				more = co.it.MoveNext();
			}
			catch (Exception e)
			{
				Log.WriteLine(e);
			}
			co.done = !more;
			co.frame = frame;
			co.wait = more ? co.it.Current : null;
			if (co.wait is WaitForSeconds)
				co.until = Time.time + ((WaitForSeconds)co.wait).seconds;
		}

		static bool Ready(Coroutine co)
		{
			if (co.frame == frame)
				return false;
			if (co.wait is WaitForSeconds)
				return Time.time + 1e-4f >= co.until;
			if (co.wait is Coroutine)
				return ((Coroutine)co.wait).done;
			if (co.wait is AsyncOperation)
				return ((AsyncOperation)co.wait).isDone;
			return true;
		}

		internal static void Stop(Behaviour b)
		{
			foreach (Coroutine co in routines)
				if ((object)co.owner == b)
					co.done = true;
		}

		internal static void Kill(Object o)
		{
			if (!o || o is Transform)
				return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				Change(g, delegate { g.self = false; });
				List<GameObject> nodes = new List<GameObject>();
				Collect(g, nodes);
				foreach (GameObject n in nodes)
					foreach (Component c in n.comps.ToArray())
						if (c is Behaviour && ((Behaviour)c).awake && !c.dead)
							Call(c, "OnDestroy");
				Mark(g);
				if (g.transform.par != null)
					g.transform.par.kids.Remove(g.transform);
				objects.RemoveAll(x => x.dead);
				return;
			}
			Behaviour b = o as Behaviour;
			if (b != null)
			{
				if (b.awake && b.on && b.go.Live)
					Call(b, "OnDisable");
				Stop(b);
				if (b.awake)
					Call(b, "OnDestroy");
			}
			if (o is Component)
				((Component)o).go.comps.Remove((Component)o);
			o.dead = true;
		}

		static void Mark(GameObject g)
		{
			g.dead = true;
			foreach (Component c in g.comps)
				c.dead = true;
			foreach (Transform k in g.transform.kids)
				Mark(k.go);
		}

		static void Collect(GameObject g, List<GameObject> l)
		{
			l.Add(g);
			foreach (Transform k in g.transform.kids)
				Collect(k.go, l);
		}

		internal static void Change(GameObject g, Action act)
		{
			List<GameObject> nodes = new List<GameObject>();
			Collect(g, nodes);
			List<bool> was = nodes.ConvertAll(n => n.Live);
			act();
			if (suspend > 0)
				return;
			for (int i = 0; i < nodes.Count; i++)
				if (nodes[i].Live != was[i])
					foreach (Component c in nodes[i].comps.ToArray())
					{
						Behaviour b = c as Behaviour;
						if (b == null || b.dead)
							continue;
						if (was[i])
						{
							if (b.awake && b.on)
								Call(b, "OnDisable");
							Stop(b);
						}
						else if (!b.awake)
							Wake(b);
						else if (b.on)
							Call(b, "OnEnable");
					}
		}

		internal static void Wake(Behaviour b)
		{
			if (b.awake || suspend > 0 || !b.go.Live)
				return;
			b.awake = true;
			Call(b, "Awake");
			if (b.on && !b.dead && b.go.Live)
				Call(b, "OnEnable");
		}

		internal static void WakeTree(GameObject g)
		{
			if (!g.Live)
				return;
			foreach (Component c in g.comps.ToArray())
				if (c is Behaviour)
					Wake((Behaviour)c);
			foreach (Transform k in g.transform.kids.ToArray())
				WakeTree(k.go);
		}

		internal static MethodInfo Method(Type t, string name)
		{
			Tuple<Type, string> key = Tuple.Create(t, name);
			MethodInfo m;
			if (methods.TryGetValue(key, out m))
				return m;
			for (Type x = t; m == null && x != typeof(Component); x = x.BaseType)
				foreach (MethodInfo c in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (c.Name == name && c.GetParameters().Length < 2)
					{
						m = c;
						break;
					}
			return methods[key] = m;
		}

		internal static object Call(Component c, string name, object arg = null)
		{
			MethodInfo m = Method(c.GetType(), name);
			if (m == null)
				return null;
			try
			{
				return m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Log.WriteLine(e.InnerException);
				return null;
			}
		}
	}
}
