// Stand-in for the AdColony 2.x Unity plugin (AdColony): a plain stand-in for a service, not the real SDK.
// A zone is available once configured; ShowV4VC plays one frame later (never inside the call) and reports a rewarded view.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdColonyAd
{
	public bool iapEnabled;

	public string toString()
	{
		return "AdColonyAd(iapEnabled=" + iapEnabled + ")";
	}
}

public static class AdColony
{
	public static Action OnVideoStarted;
	public static Action<bool> OnVideoFinished;
	public static Action<AdColonyAd> OnVideoFinishedWithInfo;
	public static Action<bool, string, int> OnV4VCResult;
	public static Action<bool, string> OnAdAvailabilityChange;

	static List<string> _zones = new List<string>();

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
		foreach (string zone in zoneIds)
		{
			if (_zones.Contains(zone))
				continue;
			_zones.Add(zone);
			EngineHost.NextFrame(delegate
			{
				if (OnAdAvailabilityChange != null)
					OnAdAvailabilityChange(true, zone);
			});
		}
	}

	public static bool IsV4VCAvailable(string zoneId)
	{
		return _zones.Contains(zoneId);
	}

	public static bool ShowV4VC(bool showPopups, string zoneId)
	{
		if (!IsV4VCAvailable(zoneId))
			return false;

		EngineHost.NextFrame(delegate
		{
			if (OnVideoStarted != null)
				OnVideoStarted();
			Console.WriteLine("[phone] ad (AdColony video) watched");
			if (OnVideoFinished != null)
				OnVideoFinished(true);
			if (OnVideoFinishedWithInfo != null)
				OnVideoFinishedWithInfo(new AdColonyAd());
			if (OnV4VCResult != null)
				OnV4VCResult(true, "reward", 1);
		});
		return true;
	}

	public static void notifyIAPComplete(string productId, string transactionId, string currencyCode, double price, int quantity = 1)
	{
	}
}
