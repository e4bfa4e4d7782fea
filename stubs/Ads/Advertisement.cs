// Stand-in for Unity Ads 1.x (UnityEngine.Advertisements): a plain stand-in for a service, not the real SDK.
// An ad is ready once initialised; Show completes one frame later (never inside the call) with ShowResult.Finished.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool _isInitialized;

		public static bool allowPrecache;

		public static bool isSupported
		{
			get { return true; }
		}

		public static bool isInitialized
		{
			get { return _isInitialized; }
		}

		public static void Initialize(string appId, bool testMode)
		{
			_isInitialized = true;
		}

		public static bool isReady()
		{
			return _isInitialized;
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			EngineHost.NextFrame(delegate
			{
				ShowResult result = _isInitialized ? ShowResult.Finished : ShowResult.Failed;
				Console.WriteLine("[phone] ad (Unity Ads video) " + (result == ShowResult.Finished ? "watched" : "failed"));
				if (options != null && options.resultCallback != null)
					options.resultCallback(result);
			});
		}
	}
}
