// Stand-in for Stan's Assets Android Native AndroidMessage: no dialog is shown, its text goes to the log.
using UnityEngine;

public static class AndroidMessage
{
	public static void Create(string title, string message)
	{
		Debug.Log(title + " " + message);
	}
}
