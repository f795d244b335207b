// The start: does the host's part (the Unity player and the scenes its editor would hold) and plays the game from typed commands.
using System;
using System.IO;
using System.Globalization;
using UnityEngine;

public static class Program
{
	const string Help = "commands: load SCENE | tap X Z | press W | release W | click W | drag W DX | key KEY | hold KEY [X Z] | free KEY | mic LOUDNESS | wait SECONDS | show NAME | quit";

	public static int Main(string[] args)
	{
		// The save folder comes from GAME_DATA; when that is unset, a folder under the system temp
		// path is used. It is created if missing.
		Host.PersistentDataPath = Environment.GetEnvironmentVariable("GAME_DATA") ?? Path.Combine(Path.GetTempPath(), "prison-break-save");
		Directory.CreateDirectory(Host.PersistentDataPath);
		Scenes.RegisterAll();
		// With a file argument, commands are read from that file; otherwise they are read from
		// standard input.
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		Console.WriteLine(Help);
		// The opening scene is loaded and one frame runs before any command is read.
		Host.LoadScene("opening");
		Host.Step();
		string line;
		while ((line = input.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank lines and lines starting with "#" are skipped and are not echoed.
			if (line.Length == 0 || line.StartsWith("#"))
			{
				continue;
			}
			Console.WriteLine("> " + line);
			// Words are split on single spaces with empty entries dropped, so repeated spaces do
			// not shift the argument positions.
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w[0] == "quit")
			{
				break;
			}
			// A failing command prints its message. When reading from a file, the program then
			// exits with code 1; on the console it keeps reading.
			try
			{
				Run(w);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
				if (args.Length > 0)
				{
					return 1;
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// Parsing uses the invariant culture, so "1.5" means one and a half whatever the machine's
	/// locale is.
	/// </summary>
	static float F(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The name must match a KeyCode member exactly, for example "Mouse0" or "Space"; otherwise
	/// Enum.Parse throws.
	/// </summary>
	static KeyCode Key(string name)
	{
		return (KeyCode)Enum.Parse(typeof(KeyCode), name);
	}

	/// <summary>
	/// Runs one command, then advances the host by at least one frame. A missing argument word
	/// throws an index error, and an unknown command throws with the help text; Main catches both.
	/// </summary>
	public static void Run(string[] w)
	{
		switch (w[0])
		{
			case "load":
				Host.LoadScene(w[1]);
				Host.Step();
				break;
			case "tap":
				Scenes.Tap(new Vector3(F(w[1]), 0, F(w[2])));
				break;
			case "press":
				Scenes.Find(w[1]).SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
				Host.Step();
				break;
			case "release":
				Scenes.Find(w[1]).SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				Host.Step();
				break;
			case "click":
				Scenes.Click(w[1]);
				break;
			case "drag":
				Scenes.Drag(w[1], F(w[2]));
				break;
			case "key":
				Host.PressKey(Key(w[1]));
				Host.Step();
				break;
			case "hold":
				// With coordinates, the mouse is aimed at world (X, 0, Z) before the key is held.
				if (w.Length > 3)
				{
					Scenes.Aim(new Vector3(F(w[2]), 0, F(w[3])));
				}
				Host.HoldKey(Key(w[1]), true);
				Host.Step();
				break;
			case "free":
				Host.HoldKey(Key(w[1]), false);
				Host.Step();
				break;
			case "mic":
				// The loudness is set on every MicControlC in the scene.
				foreach (MicControlC mic in UnityEngine.Object.FindObjectsOfType(typeof(MicControlC)))
				{
					mic.loudness = F(w[1]);
				}
				Host.Step();
				break;
			case "wait":
				Host.RunSeconds(F(w[1]));
				break;
			case "show":
				Console.WriteLine(Scenes.Describe(Scenes.Find(w[1])));
				break;
			default:
				throw new ArgumentException(Help);
		}
	}
}
