// Stand-in for Unity Ads 1.x (UnityEngine.Advertisements): a plain stand-in for a service, not the real SDK.
// An ad is ready once initialised; Show completes one frame later (never inside the call) with ShowResult.Finished.
// Test-only switch: NextResult (default Finished) gives the next shown ad's result once, then goes back to Finished;
// nothing in the game or the player sets it.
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
		public static ShowResult NextResult = ShowResult.Finished;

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
			ShowResult result = _isInitialized ? NextResult : ShowResult.Failed;
			NextResult = ShowResult.Finished;
			EngineHost.NextFrame(delegate
			{
				Console.WriteLine("[phone] ad (Unity Ads video) " + (result == ShowResult.Finished ? "watched" : result == ShowResult.Skipped ? "skipped" : "failed"));
				if (options != null && options.resultCallback != null)
					options.resultCallback(result);
			});
		}
	}
}
