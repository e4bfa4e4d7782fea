/*
 * Settings popup that labels its buttons on Start and handles each button. The sound and push
 * toggles flip a GameManager flag and redraw ON or OFF. The links open external pages. Tutorial
 * and credits record this popup in PopupManager history, hide it and show another popup. Cloud
 * load chains confirm popups and Google Play callbacks: check the connection, list saved games,
 * load the first snapshot, pass its string to GameManager, then reload through the Loading scene.
 * Each Google Play handler unsubscribes itself when it fires, and every request is covered by a
 * WaitingPopup.
 */
using UnityEngine;

// 옵션 팝업
public class SettingPopup : UIBase
{	
	// Text
	public UILabel titleLabel;
	public UILabel titleShadowLabel;
	
	public UILabel soundLabel;
	public UILabel pushLabel;
	
	public UILabel btnSoundLabel;
	public UILabel btnLoadLabel;
	public UILabel btnPushLabel;
	public UILabel btnTutorialLabel;
	public UILabel btnRateLabel;
	public UILabel btnLicenceCreditLabel;
	public UILabel btnAgreementLabel;
	
	public override void Start()
	{		
		base.Start();

		SoundManager.instance.PlayEffect (eEffectSoundType.PopupOpen);
		
		titleLabel.text 					= I2.Loc.LocalizationManager.GetTermTranslation ("Option");
		titleShadowLabel.text 				= titleLabel.text;
		
		soundLabel.text 		= I2.Loc.LocalizationManager.GetTermTranslation ("Sound");
		pushLabel.text 			= I2.Loc.LocalizationManager.GetTermTranslation ("PushNoti");
		
		btnLoadLabel.text 		= I2.Loc.LocalizationManager.GetTermTranslation ("LoadFromServer");
		btnTutorialLabel.text 	= I2.Loc.LocalizationManager.GetTermTranslation ("TutorialSeeAgain");
		btnRateLabel.text 		= I2.Loc.LocalizationManager.GetTermTranslation ("RateThisApp");
		btnLicenceCreditLabel.text 		= I2.Loc.LocalizationManager.GetTermTranslation ("Credits");
		btnAgreementLabel.text 		= I2.Loc.LocalizationManager.GetTermTranslation ("Agrement");
		
		// The toggle labels reflect the current GameManager flags; "ON" and "OFF" are fixed
		// strings, not localized terms.
		btnSoundLabel.text 		= Singleton<GameManager>.instance.settingSound ? "ON" : "OFF";
		btnPushLabel.text 		= Singleton<GameManager>.instance.settingPush ? "ON" : "OFF";
	}
	
	public void OnClickSound(){
		SoundManager.instance.PlayEffect (eEffectSoundType.MenuClick);
		
		// The old value is read before flipping. True here means sound was just turned off, so the
		// BGM stops; false means it was just turned on, so the GameMain BGM starts.
		bool settingSound = Singleton<GameManager>.instance.settingSound;
		Singleton<GameManager>.instance.SetSettingSound (!settingSound);
		
		if (settingSound == true) {
			SoundManager.instance.StopBGM(eSceneType.GameMain);
		} else {
			SoundManager.instance.PlayBGM(eSceneType.GameMain);
		}
		
		// The label reads the flag back after the set, so it shows what SetSettingSound stored
		// rather than the locally computed value.
		btnSoundLabel.text 		= Singleton<GameManager>.instance.settingSound ? "ON" : "OFF";
	}
	
	public void OnClickLoad(){
		SoundManager.instance.PlayEffect (eEffectSoundType.MenuClick);
		
		// With no network, only a notice is shown. Otherwise a confirm popup runs the load steps
		// only if the user accepts. Each popup shown over this one is preceded by
		// AddHistoryPopup(gameObject).
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			// Notion
			Singleton<PopupManager>.instance.AddHistoryPopup (gameObject);
			CommonPopup popup 	= Singleton<PopupManager>.instance.Show<CommonPopup>();
			popup.Init ( I2.Loc.LocalizationManager.GetTermTranslation ("Networks"), // Title
			                    I2.Loc.LocalizationManager.GetTermTranslation ("NetworkConnectionIsUnstable") // Desc
			);
		} else {
			// Notion
			Singleton<PopupManager>.instance.AddHistoryPopup (gameObject);
			CommonPopup popup 	= Singleton<PopupManager>.instance.Show<CommonPopup>();
			popup.Init ( I2.Loc.LocalizationManager.GetTermTranslation ("Load"), // Title
			                    I2.Loc.LocalizationManager.GetTermTranslation ("LoadDesc"), // Desc
				string.Empty,
				() => {
					// The flow branches on connection state. Connected requests the saved-game
					// list. Disconnected offers sign-in through a two-button popup whose confirm
					// runs OnClickLogIn. Any other state shows a Google login notice.
					if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
					
						// Notion
						WaitingPopup popupWaiting 	= Singleton<PopupManager>.instance.Show<WaitingPopup>(false);
						// TimeOutWaitingPopup is passed as the waiting popup's timeout callback.
						// The same callback is used for every waiting popup in this class.
						popupWaiting.Init (I2.Loc.LocalizationManager.GetTermTranslation ("Connecting"), // Title
						                   I2.Loc.LocalizationManager.GetTermTranslation ("ConnectingDesc"), // Desc
										TimeOutWaitingPopup
						);

						// Load 이벤트 등록
						// Each handler is added just before its request, so the result cannot
						// arrive with no listener; each handler removes itself when it runs.
						GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded += ActionAvailableGameSavesLoaded;
					
						// Load 요청
						SA_Singleton<GooglePlaySavedGamesManager>.instance.LoadAvailableSavedGames();

					} else if (GooglePlayConnection.state == GPConnectionState.STATE_DISCONNECTED) {
						Singleton<PopupManager>.instance.AddHistoryPopup (gameObject);
						CommonPopup popup2 	= Singleton<PopupManager>.instance.Show<CommonPopup>();
						popup2.Init (I2.Loc.LocalizationManager.GetTermTranslation ("LoginRequired"), // Title
						            	I2.Loc.LocalizationManager.GetTermTranslation ("LoginRequiredDesc"), // Desc
										string.Empty,
						            	OnClickLogIn,
										CommonPopup.ButtonType.Two
						);
					} else {
						Singleton<PopupManager>.instance.AddHistoryPopup (gameObject);
						CommonPopup popup2 	= Singleton<PopupManager>.instance.Show<CommonPopup>();
						popup2.Init (I2.Loc.LocalizationManager.GetTermTranslation ("GoogleLoginRequired"), // Title
						            	I2.Loc.LocalizationManager.GetTermTranslation ("GoogleLoginRequiredDesc") // Desc
						);
					}
				}
			);
		}
	}
	
	public void OnClickPush(){
		SoundManager.instance.PlayEffect (eEffectSoundType.MenuClick);
		
		// This works like the sound toggle but has no side effect beyond the flag and its label.
		bool settingPush = Singleton<GameManager>.instance.settingPush;
		Singleton<GameManager>.instance.SetSettingPush (!settingPush);
		
		btnPushLabel.text 		= Singleton<GameManager>.instance.settingPush ? "ON" : "OFF";
	}
	
	/// <summary>
	/// The popup is recorded in history before it is hidden, then the tutorial popup is shown.
	/// </summary>
	public void OnClickTutorial(){
		// Notion
		Singleton<PopupManager>.instance.AddHistoryPopup (gameObject);
				
		// Hide
		Hide ();

		// Show
		Singleton<PopupManager>.instance.Show<TutorialViewPopup>();
	}
	
	public void OnClickRate(){
		SoundManager.instance.PlayEffect (eEffectSoundType.MenuClick);
		
		Application.OpenURL ("market://details?id=com.examplestudio.EmployeeSurvival_en");
	}
	
	/// <summary>
	/// The credits button follows the same history, hide and show order as the tutorial button,
	/// opening SettingDetailPopup.
	/// </summary>
	public void OnClickLicence(){
		SoundManager.instance.PlayEffect (eEffectSoundType.MenuClick);
		
		// Notion
		Singleton<PopupManager>.instance.AddHistoryPopup (gameObject);
		
		// Hide
		Hide ();
		
		// Show
		Singleton<PopupManager>.instance.Show<SettingDetailPopup>();
	}
	
	public void OnClickAgreement(){
		SoundManager.instance.PlayEffect (eEffectSoundType.MenuClick);
		
		Application.OpenURL ("http://blog.example/studio_en/220392279123");
	}
	
	/// <summary>
	/// Shows a waiting popup, subscribes three connection handlers, then calls connect. Because the
	/// handlers are attached before connect, a result that arrives at once still finds them.
	/// </summary>
	private void OnClickLogIn()
	{		
		WaitingPopup popupWaiting 	= Singleton<PopupManager>.instance.Show<WaitingPopup>(false);
		popupWaiting.Init (I2.Loc.LocalizationManager.GetTermTranslation ("Connecting"), // Title
						   I2.Loc.LocalizationManager.GetTermTranslation ("ConnectingDesc"), // Desc
							TimeOutWaitingPopup
		);
		
		// The first player event removes both player handlers, so a repeated sign-in does not
		// stack handlers.
		GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
		GooglePlayConnection.ActionPlayerConnected += ActionPlayConnected;
		GooglePlayConnection.ActionPlayerDisconnected += ActionPlayDisConnected;
		
		SA_Singleton<GooglePlayConnection>.instance.connect ();
	}
	
	/// <summary>
	/// Only unsubscribes itself and logs the outcome with its code. The popup the user sees comes
	/// from the player connected or disconnected handler.
	/// </summary>
	private void ActionConnectionResultReceived(GooglePlayConnectionResult result)
	{
		GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
		
		if(result.IsSuccess) {
			Debug.Log ("SettingPopup:: ActionConnectionResultReceived - Google Play Connected!");
		}else {
			Debug.Log ("SettingPopup:: ActionConnectionResultReceived - Google Play Connection Failed. with code: " + result.code);
		}
	}
	
	/// <summary>
	/// Success path: it removes both player handlers, shows a login success popup over this one,
	/// then closes the waiting popup.
	/// </summary>
	private void ActionPlayConnected() {
		GooglePlayConnection.ActionPlayerConnected -= ActionPlayConnected;
		GooglePlayConnection.ActionPlayerDisconnected -= ActionPlayDisConnected;
		
		Debug.Log ("SettingPopup:: ActionPlayConnected - state: " + GooglePlayConnection.state); 
		
		// Notion
		Singleton<PopupManager>.instance.AddHistoryPopup (gameObject);
		CommonPopup popup 	= Singleton<PopupManager>.instance.Show<CommonPopup>();
		popup.Init ( I2.Loc.LocalizationManager.GetTermTranslation ("LoginSuccess"), // Title
		                    I2.Loc.LocalizationManager.GetTermTranslation ("LoginSuccessDescRetry") // Desc
		);
		
		Singleton<PopupManager>.instance.Close<WaitingPopup>();
	}
	
	/// <summary>
	/// Failure path mirroring ActionPlayConnected: it removes both player handlers, shows a login
	/// fail popup, then closes the waiting popup.
	/// </summary>
	private void ActionPlayDisConnected() {
		GooglePlayConnection.ActionPlayerDisconnected -= ActionPlayDisConnected;
		GooglePlayConnection.ActionPlayerConnected -= ActionPlayConnected;
		
		Debug.Log ("SettingPopup:: ActionPlayDisConnected - state: " + GooglePlayConnection.state); 
		
		// Notion
		Singleton<PopupManager>.instance.AddHistoryPopup (gameObject);
		CommonPopup popup 	= Singleton<PopupManager>.instance.Show<CommonPopup>();
		popup.Init ( I2.Loc.LocalizationManager.GetTermTranslation ("LoginFail"), // Title
		                    I2.Loc.LocalizationManager.GetTermTranslation ("LoginFailDesc") // Desc
		);
		
		Singleton<PopupManager>.instance.Close<WaitingPopup>();
	}
	
	// Load
	private void ActionAvailableGameSavesLoaded(GooglePlayResult result) {
		
		// 중복 처리 방지를 위해 Action 삭제
		GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded -= ActionAvailableGameSavesLoaded;
		
		Debug.Log ("StartMenu:: ActionAvailableGameSavesLoaded - " + result.message + ", isSuccess:" + result.isSuccess); 
		
		if (result.isSuccess) {
			
			int countGameSaves = SA_Singleton<GooglePlaySavedGamesManager>.instance.AvailableGameSaves.Count;
			
			// A count of zero takes the load-failed branch; any positive count offers the load.
			if (countGameSaves <= 0) {
				// Notion
				Singleton<PopupManager>.instance.AddHistoryPopup (gameObject);
				CommonPopup popup 	= Singleton<PopupManager>.instance.Show<CommonPopup>();
				popup.Init ( I2.Loc.LocalizationManager.GetTermTranslation ("LoadFail"), // Title
				                    I2.Loc.LocalizationManager.GetTermTranslation ("LoadFailDesc") // Desc
				);
			} else {
				// Notion
				Singleton<PopupManager>.instance.AddHistoryPopup (gameObject);
				CommonPopup popup 	= Singleton<PopupManager>.instance.Show<CommonPopup>();
				popup.Init ( I2.Loc.LocalizationManager.GetTermTranslation ("Load"), // Title
				                    I2.Loc.LocalizationManager.GetTermTranslation ("LoadDesc"), // Desc
					string.Empty,
					() => {
							// Notion
							WaitingPopup popupWaiting 	= Singleton<PopupManager>.instance.Show<WaitingPopup>(false);
							popupWaiting.Init (I2.Loc.LocalizationManager.GetTermTranslation ("Connecting"), // Title
							                   I2.Loc.LocalizationManager.GetTermTranslation ("ConnectingDesc"), // Desc
												TimeOutWaitingPopup
							);
						
							// Only the first entry of AvailableGameSaves is loaded, by its Title.
							// Its handler is attached just before the request, as in the list
							// step.
							GP_SnapshotMeta snap = SA_Singleton<GooglePlaySavedGamesManager>.instance.AvailableGameSaves[0];
							GooglePlaySavedGamesManager.ActionGameSaveLoaded += ActionGameSaveLoaded;
							SA_Singleton<GooglePlaySavedGamesManager>.instance.LoadSpanshotByName (snap.Title);
					}
				);
			}
		}
		
		// Notion
		Singleton<PopupManager>.instance.Close<WaitingPopup>();
	}
	
	/// <summary>
	/// Handles the snapshot reply. On success the snapshot's string data goes to
	/// SetSaveGameDataJSONStr before the user confirms anything. A failure only logs and closes the
	/// waiting popup.
	/// </summary>
	private void ActionGameSaveLoaded(GP_SpanshotLoadResult result) {
		
		// 중복 처리 방지를 위해 Action 삭제
		GooglePlaySavedGamesManager.ActionGameSaveLoaded -= ActionGameSaveLoaded;
		
		Debug.Log ("StartMenu :: ActionGameSaveLoaded - " + result.message + ", isSuccess: " + result.isSuccess);
		
		if (result.isSuccess) {
			
			// The confirm popup below only resumes, saves and switches scenes; the data itself is
			// handed over here, whether or not the user confirms.
			Singleton<GameManager>.instance.SetSaveGameDataJSONStr(result.Snapshot.stringData);
			
			// Notion
			Singleton<PopupManager>.instance.AddHistoryPopup (gameObject);
			CommonPopup popup 	= Singleton<PopupManager>.instance.Show<CommonPopup>();
			popup.Init ( I2.Loc.LocalizationManager.GetTermTranslation ("LoadSuccess") // Title
			                            , I2.Loc.LocalizationManager.GetTermTranslation ("LoadSuccessDesc") // Desc
			                            , string.Empty
			                            , () => {
					
					// On confirm the game resumes and saves the loaded data locally, then loads
					// the Loading scene with both the previous and next scenes set to GameMain.
					Singleton<GameManager>.instance.SetGameResume();
					Singleton<GameManager>.instance.SaveGameData();
					
					Singleton<GameManager>.instance.SetPrevSceneNum((int)eSceneType.GameMain);
					Singleton<GameManager>.instance.SetNextSceneNum((int)eSceneType.GameMain);
					Application.LoadLevel((int)eSceneType.Loading);
				}
			);
		}
		
		// Notion
		Singleton<PopupManager>.instance.Close<WaitingPopup>();
	}
	
	/// <summary>
	/// This is the timeout callback for the waiting popups. It records this popup in history and
	/// shows the same unstable-network notice as the offline branch of OnClickLoad.
	/// </summary>
	private void TimeOutWaitingPopup()
	{
		// Notion
		Singleton<PopupManager>.instance.AddHistoryPopup (gameObject);
		CommonPopup popup2 	= Singleton<PopupManager>.instance.Show<CommonPopup>();
		popup2.Init ( I2.Loc.LocalizationManager.GetTermTranslation ("Networks") // Title
							, I2.Loc.LocalizationManager.GetTermTranslation ("NetworkConnectionIsUnstable") // Desc
		);
	}
}
