// Stand-in for Unity's UnityEngine.Application, AsyncOperation, Resources, TextAsset, Time, Screen, Input, KeyCode, Debug (engine not available here).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static int targetFrameRate { get; set; }

		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(Host.PersistentDataPath); return Host.PersistentDataPath; }
		}

		public static void LoadLevel(string name)
		{
			Host.Request(name, false);
		}

		public static void LoadLevel(int index)
		{
			LoadLevel(index >= 0 && index < Host.order.Count ? Host.order[index] : index.ToString());
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			return Host.Request(levelName, true);
		}
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		internal string scene;

		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			GameObject g;
			if (Host.prefabs.TryGetValue(path, out g))
			{
				if (systemTypeInstance.IsInstanceOfType(g))
					return g;
				if (typeof(Component).IsAssignableFrom(systemTypeInstance))
					return g.GetComponent(systemTypeInstance);
			}
			string f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) || !File.Exists(f))
				return null;
			TextAsset t = new TextAsset(File.ReadAllText(f));
			t.name = Path.GetFileName(path);
			return t;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.progress = 1f;
			op.isDone = true;
			return op;
		}
	}

	public sealed class TextAsset : Object
	{
		internal TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; private set; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get { return Host.ScreenWidth; } }
		public static int height { get { return Host.ScreenHeight; } }
	}

	public enum KeyCode
	{
		None = 0,
		F1 = 282,
		F2 = 283,
		Mouse0 = 323,
		Mouse1 = 324,
		Joystick1Button0 = 350,
		Joystick1Button1 = 351
	}

	public static class Input
	{
		public static Vector3 mousePosition { get { return Host.MousePosition; } }

		public static bool GetKeyDown(KeyCode key)
		{
			return Host.keys.Contains(key) && !Host.lastKeys.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return !Host.keys.Contains(key) && Host.lastKeys.Contains(key);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Host.Log.WriteLine(message == null ? "Null" : message.ToString());
		}

		public static void LogError(object message)
		{
			Log(message);
		}

		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}
	}
}
