// Stand-in for the OneSignal Unity SDK: only the nested types the project's OneSignalPlatform interface names; push notifications are not rebuilt.
using System.Collections.Generic;
using UnityEngine;

public class OneSignal : MonoBehaviour
{
	public enum LOG_LEVEL
	{
	}

	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);
}

namespace OneSignalPush.MiniJSON
{
	// OneSignalPlatform.cs imports this SDK namespace but uses nothing from it; a namespace needs one type to exist.
	internal static class Empty
	{
	}
}
