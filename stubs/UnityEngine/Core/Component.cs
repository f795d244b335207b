// Stand-in for Unity's UnityEngine.Component, Behaviour, MonoBehaviour, YieldInstruction, Coroutine, WaitForSeconds (engine not available here).
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public T GetComponent<T>() where T : Component
		{
			return go.GetComponent<T>();
		}

		public T[] GetComponents<T>() where T : Component
		{
			return go.GetComponents<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return go.GetComponentInChildren<T>();
		}
	}

	public class Behaviour : Component
	{
		internal bool on = true, awake, started;

		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value)
					return;
				on = value;
				if (awake && go.Live)
					Host.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.it = routine;
			co.owner = this;
			Host.Advance(co);
			if (!co.done)
				Host.routines.Add(co);
			return co;
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator it;
		internal MonoBehaviour owner;
		internal bool done;
		internal object wait;
		internal float until;
		internal int frame;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
