// Stand-in for the Android Native plugin's Google Play sign-in (GooglePlayConnection): a plain stand-in for a service, not the real plugin.
// connect() signs in one frame later and raises the state, result and player events; cancel() drops a pending connect.
// The sign-in lives with the singleton object: once that is destroyed (EngineHost.Reset), state reads as disconnected.
using System;
using UnityEngine;

public enum GPConnectionState
{
	STATE_DISCONNECTED,
	STATE_CONNECTING,
	STATE_CONNECTED
}

public enum GP_ConnectionResultCode
{
	SUCCESS
}

public class GooglePlayConnectionResult
{
	public GP_ConnectionResultCode code = GP_ConnectionResultCode.SUCCESS;

	public bool IsSuccess
	{
		get { return code == GP_ConnectionResultCode.SUCCESS; }
	}
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;
	public static event Action<GPConnectionState> ActionConnectionStateChanged;
	public static event Action ActionPlayerConnected;
	public static event Action ActionPlayerDisconnected;

	static GPConnectionState _state = GPConnectionState.STATE_DISCONNECTED;
	static GooglePlayConnection _owner;
	static int _attempt;

	bool _isInitialized;

	public static GPConnectionState state
	{
		get
		{
			if (_owner == null)
				_state = GPConnectionState.STATE_DISCONNECTED;
			return _state;
		}
	}

	// True once this object has made a connection.
	public bool isInitialized
	{
		get { return _isInitialized; }
	}

	// A second call while connecting restarts the pending connect.
	public void connect()
	{
		if (state == GPConnectionState.STATE_CONNECTED)
			return;

		_owner = this;
		_state = GPConnectionState.STATE_CONNECTING;
		int attempt = ++_attempt;
		EngineHost.NextFrame(delegate
		{
			if (attempt != _attempt || _state != GPConnectionState.STATE_CONNECTING)
				return;

			_state = GPConnectionState.STATE_CONNECTED;
			_isInitialized = true;
			Console.WriteLine("[phone] Google Play: signed in");

			if (ActionConnectionStateChanged != null)
				ActionConnectionStateChanged(_state);
			if (ActionConnectionResultReceived != null)
				ActionConnectionResultReceived(new GooglePlayConnectionResult());
			if (ActionPlayerConnected != null)
				ActionPlayerConnected();
		});
	}

	public void cancel()
	{
		if (state != GPConnectionState.STATE_CONNECTING)
			return;

		_attempt++;
		_state = GPConnectionState.STATE_DISCONNECTED;
	}

	// Not called by the game; signs out and raises the events one frame later.
	public void disconnect()
	{
		if (state == GPConnectionState.STATE_DISCONNECTED)
			return;

		_attempt++;
		_state = GPConnectionState.STATE_DISCONNECTED;
		Console.WriteLine("[phone] Google Play: signed out");
		EngineHost.NextFrame(delegate
		{
			if (ActionConnectionStateChanged != null)
				ActionConnectionStateChanged(GPConnectionState.STATE_DISCONNECTED);
			if (ActionPlayerDisconnected != null)
				ActionPlayerDisconnected();
		});
	}
}
