// Stand-in for the Android Native plugin's AdMob (AndroidAdMobController, GoogleMobileAdBanner): a plain stand-in for a
// service, not the real plugin. Banners load one frame after they are created and show and hide; an interstitial is
// shown and closed one frame after it is started.
using System;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 67	// events the game subscribes to that this stand-in never raises

public enum GADBannerSize
{
	BANNER
}

public class GoogleMobileAdBanner
{
	public event Action<GoogleMobileAdBanner> OnLoadedAction;
	public event Action<GoogleMobileAdBanner> OnFailedLoadingAction;
	public event Action<GoogleMobileAdBanner> OnOpenedAction;
	public event Action<GoogleMobileAdBanner> OnClosedAction;
	public event Action<GoogleMobileAdBanner> OnLeftApplicationAction;

	int _id;
	bool _visible;
	internal bool destroyed;

	internal GoogleMobileAdBanner(int id)
	{
		_id = id;
		EngineHost.NextFrame(delegate
		{
			if (!destroyed && OnLoadedAction != null)
				OnLoadedAction(this);
		});
	}

	public int id
	{
		get { return _id; }
	}

	public void Show()
	{
		if (_visible || destroyed)
			return;
		_visible = true;
		Console.WriteLine("[phone] ad banner " + _id + " shown");
	}

	public void Hide()
	{
		if (!_visible)
			return;
		_visible = false;
		Console.WriteLine("[phone] ad banner " + _id + " hidden");
	}
}

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
	public event Action OnInterstitialLoaded;
	public event Action OnInterstitialOpened;
	public event Action OnInterstitialClosed;
	public event Action OnInterstitialFailedLoading;
	public event Action OnInterstitialLeftApplication;

	bool _isInited;
	string _bannersUnitId = string.Empty;
	string _interstitialUnitId = string.Empty;
	int _lastBannerId;
	List<GoogleMobileAdBanner> _banners = new List<GoogleMobileAdBanner>();

	public bool IsInited
	{
		get { return _isInited; }
	}

	public string BannersUunitId
	{
		get { return _bannersUnitId; }
	}

	public string InterstisialUnitId
	{
		get { return _interstitialUnitId; }
	}

	public void Init(string bannersUnitId, string interstitialUnitId)
	{
		_bannersUnitId = bannersUnitId;
		_interstitialUnitId = interstitialUnitId;
		_isInited = true;
	}

	public void SetBannersUnitID(string id)
	{
		_bannersUnitId = id;
	}

	public void SetInterstisialsUnitID(string id)
	{
		_interstitialUnitId = id;
	}

	/// <summary>
	/// This stub ignores anchor and size, and its banner only logs; the plugin places a banner of
	/// that size at that anchor.
	/// </summary>
	public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		GoogleMobileAdBanner banner = new GoogleMobileAdBanner(++_lastBannerId);
		_banners.Add(banner);
		return banner;
	}

	public void DestroyBanner(int id)
	{
		GoogleMobileAdBanner banner = _banners.Find(delegate(GoogleMobileAdBanner b) { return b.id == id; });
		if (banner == null)
			return;
		banner.Hide();
		banner.destroyed = true;
		_banners.Remove(banner);
	}

	/// <summary>
	/// This stub always reports loaded, opened and closed one frame later and never raises
	/// OnInterstitialFailedLoading, unlike the plugin, whose load can fail.
	/// </summary>
	public void StartInterstitialAd()
	{
		EngineHost.NextFrame(delegate
		{
			if (OnInterstitialLoaded != null)
				OnInterstitialLoaded();
			if (OnInterstitialOpened != null)
				OnInterstitialOpened();
			Console.WriteLine("[phone] ad (AdMob interstitial) shown and closed");
			if (OnInterstitialClosed != null)
				OnInterstitialClosed();
		});
	}
}
