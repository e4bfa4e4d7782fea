/*
 * Drives a Google Play Services panel with leaderboard, achievement and login/logout buttons.
 * m_loginState records the player's chosen login state separately from the live connection state.
 * A logout only flips that flag, and the leaderboard and achievements open only when both the flag
 * and the connection say connected. Connection events update the flag and relabel the button
 * through RefreshBtnLogOut. isClickBtnLogout blocks repeat presses and decides whether a result
 * popup is shown.
 */
using UnityEngine;

public class RankingPopup : UIBase
{
	public UILabel titleLabel;
	public UILabel titleShadowLabel;
	public UILabel btnLeaderBoardLabel;
	public UILabel btnAchievementLabel;
	public UILabel btnLogOutLabel;
	public UILabel tipLabel;
	/// <summary>
	/// Set by a login/logout press and cleared by RefreshBtnLogOut. While it is set, further
	/// presses are ignored, and the connect and disconnect handlers show a result popup.
	/// </summary>
	public bool isClickBtnLogout = false;

	/// <summary>
	/// Player-chosen login state; it can be false while Google Play is still connected, after a
	/// logout press.
	/// </summary>
	private bool m_loginState = true;

	public override void Start()
	{
		base.Start();
		
		titleLabel.text = "Google Play Service";
		titleShadowLabel.text = titleLabel.text;
		btnLeaderBoardLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("LeaderBoard");
		btnAchievementLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Achievement");

		// The flag is taken from the live connection state each time the panel starts.
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
			m_loginState = true;
		else
			m_loginState = false;

		// A connection attempt still in progress when the panel opens is cancelled before the
		// button is labelled.
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTING)
			GooglePlayConnection.instance.cancel();

		RefreshBtnLogOut();

		// Handlers are attached only while the connection is not initialized. OnDestroy detaches
		// all four either way, and removing a handler that was never added has no effect.
		if(!GooglePlayConnection.instance.isInitialized)
		{
			GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
			GooglePlayConnection.ActionConnectionStateChanged += ActionConnectionStateChanged;
			GooglePlayConnection.ActionPlayerConnected += ActionPlayConnected;
			GooglePlayConnection.ActionPlayerDisconnected += ActionPlayDisConnected;
		}
	}

	void OnDestroy()
	{
		GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
		GooglePlayConnection.ActionConnectionStateChanged -= ActionConnectionStateChanged;
		GooglePlayConnection.ActionPlayerConnected -= ActionPlayConnected;
		GooglePlayConnection.ActionPlayerDisconnected -= ActionPlayDisConnected;
	}

	/// <summary>
	/// There are three outcomes. When logged out by choice, a two-button popup asks to log in, and
	/// its confirm runs OnClickLogIn. When connected, the leaderboard opens. Otherwise a notice
	/// says Google login is required. Each popup first pushes this panel onto the history list.
	/// </summary>
	public void OnClickLeaderBoard()
	{
		if(m_loginState == false)
		{
			Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
			CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
			popup.Init(I2.Loc.LocalizationManager.GetTermTranslation("LoginRequired"), I2.Loc.LocalizationManager.GetTermTranslation("LoginRequiredDesc"), string.Empty, OnClickLogIn, CommonPopup.ButtonType.Two);
		}
		else if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
			GooglePlayManager.instance.ShowLeaderBoardsUI();
		}
		else
		{
			Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
			CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
			popup.Init(I2.Loc.LocalizationManager.GetTermTranslation("GoogleLoginRequired"), I2.Loc.LocalizationManager.GetTermTranslation("GoogleLoginRequiredDesc"));
		}
	}

	/// <summary>
	/// Same three-way choice as OnClickLeaderBoard, opening achievements instead.
	/// </summary>
	public void OnClickAchievement()
	{
		if(m_loginState == false)
		{
			Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
			CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
			popup.Init(I2.Loc.LocalizationManager.GetTermTranslation("LoginRequired"), I2.Loc.LocalizationManager.GetTermTranslation("LoginRequiredDesc"), string.Empty, OnClickLogIn, CommonPopup.ButtonType.Two);
		}
		else if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
			GooglePlayManager.instance.ShowAchievementsUI();
		}
		else
		{
			Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
			CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
			popup.Init(I2.Loc.LocalizationManager.GetTermTranslation("GoogleLoginRequired"), I2.Loc.LocalizationManager.GetTermTranslation("GoogleLoginRequiredDesc"));
		}
	}

	/// <summary>
	/// Logout doesn't disconnect from Google Play. It clears the flag and calls the disconnect
	/// handler directly, which shows the logout popup because isClickBtnLogout is set, then
	/// relabels the button.
	/// </summary>
	public void OnClickLogOut()
	{
		if( isClickBtnLogout )
			return;
		isClickBtnLogout = true;

		if(m_loginState == false)
		{
			OnClickLogIn();
		}
		else if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
			m_loginState = false;
			ActionPlayDisConnected();
		}
		else
		{
			Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
			CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
			popup.Init(I2.Loc.LocalizationManager.GetTermTranslation("GoogleLoginRequired"), I2.Loc.LocalizationManager.GetTermTranslation("GoogleLoginRequiredDesc"));
			// The press flag is reset here because no RefreshBtnLogOut call follows on this path.
			isClickBtnLogout = false;
		}
	}

	/// <summary>
	/// When already connected, it sets the flag and runs the connect handler at once. Otherwise it
	/// shows "Connecting" and starts a connection whose result arrives through the subscribed
	/// events.
	/// </summary>
	void OnClickLogIn()
	{
		m_loginState = true;
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
			ActionPlayConnected();
		}
		else
		{
			btnLogOutLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Connecting");
			tipLabel.gameObject.SetActive(true);
			GooglePlayConnection.instance.connect();
		}
	}

	/// <summary>
	/// The chosen login state is checked before the live state, so a session still connected after
	/// a logout reads "Login". Ends by clearing isClickBtnLogout, which ends the current button
	/// action.
	/// </summary>
	void RefreshBtnLogOut()
	{
		if(m_loginState == false)
		{
			btnLogOutLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Login");
			tipLabel.gameObject.SetActive(false);
		}
		else if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
			btnLogOutLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Logout");
			tipLabel.gameObject.SetActive(false);
		}
		else if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTING)
		{
			btnLogOutLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Connecting");
			tipLabel.gameObject.SetActive(true);
		}
		else
		{
			btnLogOutLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("GoogleLoginFail");
			tipLabel.gameObject.SetActive(false);
		}

		isClickBtnLogout = false;
	}

	private void ActionConnectionResultReceived(GooglePlayConnectionResult result) 
	{
		if(result.IsSuccess) 
		{
			Debug.Log("RankingPopup:: ActionConnectionResultReceived - Google Play Connected!");
		}
		else 
		{
			Debug.Log("RankingPopup:: ActionConnectionResultReceived - Google Play Connection Failed. with code: " + result.code.ToString());
		}
	}

	private void ActionConnectionStateChanged(GPConnectionState state) 
	{
		Debug.Log("RankingPopup:: ActionConnectionStateChanged - state: " + state);
		// Only CONNECTED and DISCONNECTED change the flag; any other state just relabels the
		// button.
		if(state == GPConnectionState.STATE_CONNECTED)
			m_loginState = true;
		else if(state == GPConnectionState.STATE_DISCONNECTED)
			m_loginState = false;

		RefreshBtnLogOut();
	}

	/// <summary>
	/// Shows the login-success popup only when the connection came from a button press.
	/// </summary>
	private void ActionPlayConnected() 
	{
		Debug.Log("RankingPopup:: ActionPlayConnected - state: " + GooglePlayConnection.state);
		if( isClickBtnLogout )
		{
			Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
			CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
			popup.Init(I2.Loc.LocalizationManager.GetTermTranslation("LoginSuccess"), I2.Loc.LocalizationManager.GetTermTranslation("LoginSuccessDesc"));
		}
		RefreshBtnLogOut();
	}

	/// <summary>
	/// Also called directly by OnClickLogOut, not only by the disconnect event.
	/// </summary>
	private void ActionPlayDisConnected() 
	{
		Debug.Log("RankingPopup:: ActionPlayDisConnected - state: " + GooglePlayConnection.state);
		if( isClickBtnLogout )
		{
			Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
			CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
			popup.Init(I2.Loc.LocalizationManager.GetTermTranslation("Logout"), I2.Loc.LocalizationManager.GetTermTranslation("LogoutDesc"));
		}
		RefreshBtnLogOut();
	}
}
