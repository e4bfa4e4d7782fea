// Stand-in for the Facebook SDK (FB) and the Android Native plugin's SPFacebook wrapper: a plain stand-in for a service,
// not the real SDK. Init and Login succeed one frame later; no Graph API exists here.
using System;
using UnityEngine;

#pragma warning disable 67	// OnFocusChangedAction is subscribed by the game but never raised here

public class FBResult
{
}

public static class FB
{
	public static bool IsInitialized { get; internal set; }
}

public class SPFacebook : SA_Singleton<SPFacebook>
{
	public event Action OnInitCompleteAction;
	public event Action<bool> OnFocusChangedAction;
	public event Action<FBResult> OnAuthCompleteAction;

	bool _isLoggedIn;

	public bool IsLoggedIn
	{
		get { return _isLoggedIn; }
	}

	public void Init()
	{
		EngineHost.NextFrame(delegate
		{
			FB.IsInitialized = true;
			if (OnInitCompleteAction != null)
				OnInitCompleteAction();
		});
	}

	public void Login()
	{
		EngineHost.NextFrame(delegate
		{
			_isLoggedIn = true;
			Console.WriteLine("[phone] Facebook: signed in");
			if (OnAuthCompleteAction != null)
				OnAuthCompleteAction(new FBResult());
		});
	}
}
