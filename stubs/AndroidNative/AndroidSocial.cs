// Stand-in for the Android Native plugin's sharing and dialogs (AndroidSocialGate, AndroidInstagramManager,
// AndroidTwitterManager, AndroidMessage): a plain stand-in for a service, not the real plugin. Everything succeeds,
// events arrive one frame later, and what a phone would show is printed.
using System;
using UnityEngine;

public static class AndroidSocialGate
{
	public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern)
	{
		Console.WriteLine("[phone] share via " + packageNamePattern + ": " + caption + ": " + message + (texture != null ? " (with image)" : string.Empty));
	}
}

public class InstagramPostResult
{
}

public class AndroidInstagramManager : SA_Singleton<AndroidInstagramManager>
{
	public event Action<InstagramPostResult> OnPostingCompleteAction;

	public void Share(Texture2D texture, string message)
	{
		Console.WriteLine("[phone] share via Instagram: " + message + (texture != null ? " (with image)" : string.Empty));
		EngineHost.NextFrame(delegate
		{
			if (OnPostingCompleteAction != null)
				OnPostingCompleteAction(new InstagramPostResult());
		});
	}
}

public class TWResult
{
	public bool IsSucceeded = true;
}

public class AndroidTwitterManager : SA_Singleton<AndroidTwitterManager>
{
	public event Action<TWResult> OnTwitterInitedAction;
	public event Action<TWResult> OnAuthCompleteAction;

	bool _isInited;
	bool _isAuthed;

	public bool IsInited
	{
		get { return _isInited; }
	}

	public bool IsAuthed
	{
		get { return _isAuthed; }
	}

	public void Init()
	{
		EngineHost.NextFrame(delegate
		{
			_isInited = true;
			if (OnTwitterInitedAction != null)
				OnTwitterInitedAction(new TWResult());
		});
	}

	public void AuthenticateUser()
	{
		EngineHost.NextFrame(delegate
		{
			_isAuthed = true;
			Console.WriteLine("[phone] Twitter: signed in");
			if (OnAuthCompleteAction != null)
				OnAuthCompleteAction(new TWResult());
		});
	}
}

public class AndroidMessage
{
	/// <summary>
	/// Only prints here; the real plugin opens a native alert dialog, while this stub opens none
	/// and never reports how one was closed.
	/// </summary>
	public static AndroidMessage Create(string title, string message)
	{
		Console.WriteLine("[phone] dialog: " + title + ": " + message);
		return new AndroidMessage();
	}
}
