// The host's scenes: registers what the Unity editor's scenes and prefabs would hold, and turns taps and clicks into input.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Maps each wired widget to its click action. Click looks the widget up here after sending its
	/// press messages.
	/// </summary>
	static readonly Dictionary<GameObject, Action> clicks = new Dictionary<GameObject, Action>();

	public static void RegisterAll()
	{
		RegisterMenus();
		RegisterStage();
	}

	/// <summary>
	/// A child takes its parent's layer, and x, y, z are local, so they are relative to the parent.
	/// </summary>
	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.layer = parent.layer;
		}
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static UILabel Label(string name, GameObject parent, string text = "")
	{
		UILabel label = Obj(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	public static GameObject Button(string name, GameObject parent, Action onClick)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<UISprite>();
		go.AddComponent<UIButton>();
		Wire(go, onClick);
		return go;
	}

	public static void Wire(GameObject widget, Action onClick)
	{
		// Wiring the same object again replaces its earlier action.
		clicks[widget] = onClick;
	}

	public static BoxCollider Box(GameObject go, float sx, float sy, float sz, bool trigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(sx, sy, sz);
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// GameObject.Find only finds active objects, so an inactive or absent name throws with that
	/// name in the message.
	/// </summary>
	public static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null)
		{
			throw new ArgumentException("no active object named " + name);
		}
		return go;
	}

	/// <summary>
	/// A disabled UIButton blocks the whole click: no press messages and no wired action. An object
	/// without a UIButton, such as the store door holder, is still clicked. The sequence is press
	/// true, a frame, press false, the wired action, then another frame.
	/// </summary>
	public static void Click(string name)
	{
		GameObject go = Find(name);
		UIButton button = go.GetComponent<UIButton>();
		if (button != null && !button.isEnabled)
		{
			Console.WriteLine(name + " is disabled");
			return;
		}
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		Host.Step();
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		Action onClick;
		if (clicks.TryGetValue(go, out onClick))
		{
			onClick();
		}
		Host.Step();
	}

	/// <summary>
	/// Converts the world point to viewport coordinates (0 to 1) and scales them to pixels. For
	/// example, the viewport center (0.5, 0.5) on an 800 by 600 screen gives a mouse position of
	/// (400, 300).
	/// </summary>
	public static void Aim(Vector3 world)
	{
		Vector3 v = Camera.main.WorldToViewportPoint(world);
		Host.MousePosition = new Vector3(v.x * Screen.width, v.y * Screen.height, 0);
	}

	public static void Tap(Vector3 world)
	{
		Aim(world);
		Host.HoldKey(KeyCode.Mouse0, true);
		Host.Step();
		Host.HoldKey(KeyCode.Mouse0, false);
		Host.Step();
	}

	/// <summary>
	/// Builds a one-line summary. Each part appears only when the object has that component, and
	/// alpha is shown only when it is below 1.
	/// </summary>
	public static string Describe(GameObject go)
	{
		StringBuilder s = new StringBuilder(go.name);
		s.Append(go.activeInHierarchy ? " active" : " inactive");
		Vector3 p = go.transform.position;
		s.AppendFormat(" at ({0:0.##}, {1:0.##}, {2:0.##})", p.x, p.y, p.z);
		UILabel label = go.GetComponent<UILabel>();
		if (label != null)
		{
			s.Append(" text \"" + label.text + "\"");
		}
		UISprite sprite = go.GetComponent<UISprite>();
		if (sprite != null)
		{
			s.Append(" sprite " + sprite.spriteName + " fill " + sprite.fillAmount);
		}
		UIButton button = go.GetComponent<UIButton>();
		if (button != null)
		{
			s.Append(button.isEnabled ? " enabled" : " disabled");
		}
		UIWidget widget = go.GetComponent<UIWidget>();
		if (widget != null && widget.alpha < 1)
		{
			s.AppendFormat(" alpha {0:0.##}", widget.alpha);
		}
		Camera cam = go.GetComponent<Camera>();
		if (cam != null)
		{
			s.AppendFormat(" size {0:0.##}", cam.orthographicSize);
		}
		AudioSource audio = go.GetComponent<AudioSource>();
		if (audio != null && audio.clip != null)
		{
			s.Append((audio.isPlaying ? " playing " : " stopped ") + audio.clip.name);
		}
		iCloudManager cloud = go.GetComponent<iCloudManager>();
		if (cloud != null)
		{
			s.Append(" " + cloud.Stored.Count + " keys: " + string.Join(" ", cloud.Stored.Keys));
		}
		GooglePlayManager play = go.GetComponent<GooglePlayManager>();
		if (play != null)
		{
			// Only achievements with progress or an unlocked state are listed.
			foreach (GPAchievement a in play.Achievements.FindAll(x => x.currentSteps > 0 || x.state == GPAchievementState.STATE_UNLOCKED))
			{
				s.Append(" " + a.name + " " + a.currentSteps + (a.state == GPAchievementState.STATE_UNLOCKED ? " unlocked" : ""));
			}
		}
		return s.ToString();
	}
}
