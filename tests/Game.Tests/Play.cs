// Starts the game as the example does, in a fresh engine world with its own save folder.
using System.IO;
using UnityEngine;

public static class Play
{
	public static StringWriter Log;

	public static void Start(string scene, string dir = null)
	{
		Host.Reset();
		Host.PersistentDataPath = dir ?? Directory.CreateTempSubdirectory().FullName;
		Log = new StringWriter();
		Host.Log = Log;
		Scenes.RegisterAll();
		Host.LoadScene(scene);
		Host.Step();
	}

	// Runs typed commands as the example reads them.
	public static void Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			Program.Run(command.Split(' '));
		}
	}

	public static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}
}
