// Stand-in for Unity Ads 1.x (UnityEngine.Advertisements): no ad service; an ad shown is reported as watched to the end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Finished
	}

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;

		public static void Initialize(string appId, bool testMode)
		{
			initialized = true;
		}

		public static bool isReady(string zoneId = null)
		{
			return initialized;
		}

		public static void Show(string zoneId = null, ShowOptions options = null)
		{
			if (options != null && options.resultCallback != null)
				options.resultCallback(initialized ? ShowResult.Finished : ShowResult.Failed);
		}
	}
}
