/*
 * Runs the main office scene. It rebuilds each desk's saved work, wires callbacks into the
 * characters, the desks and the top and bottom UI, and reacts to their events. Those reactions pay
 * money and experience, drain HP, and roll for promotion, fever time, event stories, hidden
 * sub-grades and game-ending retirements. Most progress and the pause, fever and end flags live in
 * the GameManager singleton, which the handlers check before acting. Popups from PopupManager
 * usually pause the game and resume it from their close callbacks. Google Play achievements,
 * leaderboards, saved games and AdMob banners and interstitials are reached through SA_Singleton
 * controllers whose events are hooked in Awake and released in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;

public class GameMain : MonoBehaviour
{
	#region constant & readonly
	/// <summary>
	/// Delay in seconds before ReturnMyDesk sends the player character back to its own desk after
	/// it helps or pushes a colleague.
	/// </summary>
	private const float RETURN_MY_DESK_TIME = 0.5f;
	/// <summary>
	/// Seconds Update waits, with no help active and the game running, before it rolls the NoWork
	/// ending.
	/// </summary>
	private const float CHECK_NO_WORK_TIME = 10.0f;
	/// <summary>
	/// Banner and interstitial unit ids handed to the AdMob controller. Awake and
	/// OnInterstitialClosed compare the controller's current ids with these and set them again when
	/// they differ.
	/// </summary>
	private const string BANNERS_UNITY_ID = "ca-app-pub-0000000000000000/0000000000";
	private const string INTERSTITIAL_UNITY_ID = "ca-app-pub-0000000000000000/1111111111";
	#endregion

	#region public & protected
	/// <summary>
	/// Background sprite whose name Start builds from GameManager.backgroundImgNum.
	/// </summary>
	public UISprite background;
	public UITop uiTop;
	public UIBottom uiBottom;

	/// <summary>
	/// The player's own character. It walks to a colleague's position by grade when helping, and
	/// MoveMyPosition with the player's grade brings it home.
	/// </summary>
	public MyCharacter myCharcter;
	public EmployerCharacter employerChar;
	public SecretaryCharacter secretaryChar;

	public UILabel alertLabel;
	public UILabel versionLabel;

	public GameObject ADObj;

	/// <summary>
	/// Both lists are indexed by grade minus one: characterList[g - 1] and deskList[g - 1] belong
	/// to grade g. CharactersInit pairs them by the same index, so both must be ordered by grade,
	/// and deskList needs at least as many entries as characterList.
	/// </summary>
	public List<Character> characterList;
	public List<Desk> deskList;
	#endregion

	#region private & local
	/// <summary>
	/// Records which flow asked for the current interstitial, so the interstitial close and failure
	/// handlers know what to do. It returns to None after each close.
	/// </summary>
	ePopupADType m_currPopupADType = ePopupADType.None;

	/// <summary>
	/// m_time counts up from a restart and m_passTime is CHECK_NO_WORK_TIME after that start.
	/// Update compares the two only while m_checkNoWork is true.
	/// </summary>
	float m_time;
	float m_passTime;
	// For LittleBear Event
	bool m_checkNoWork;		

	// For StandBy Character Return My Desk
	bool m_isStanbyReturn;
	/// <summary>
	/// Latches the Android back key so that a second press is ignored. It is cleared when the quit
	/// popup closes or when ShowGameEnd refuses an ending for a President.
	/// </summary>
	bool m_isClickBackButton;
	/// <summary>
	/// Set by the banner's loaded event and cleared by its failed event. While it is true,
	/// OnInterstitialClosed keeps the current bottom banner instead of recreating it.
	/// </summary>
	bool m_isLoadBottomAD;
	
	/// <summary>
	/// Number of help or sleep actions still running. StartHelp and StartSleep add one, and
	/// CheckNoWork and CheckNotWork remove one. Reaching zero or below arms the no-work timer.
	/// </summary>
	int m_totalHelpCount;
	/// <summary>
	/// Counts CheckNotWork calls; every checkNum-th call rolls for the SalaryThief sub-grade.
	/// </summary>
	int m_notWorkCount;
	/// <summary>
	/// Separate counters for answered event stories. CheckSubGradeAngelDevil advances one per
	/// eligible answer and rolls only on every checkNum-th.
	/// </summary>
	int m_checkAngelCount;
	int m_checkDevilCount;
	
	/// <summary>
	/// Taken from GameManager.myPlayerInfo in Awake and used for every stat change in this scene.
	/// </summary>
	PlayerInfo m_myPlayerInfo;
	/// <summary>
	/// The desk the player currently works at, deskList[grade - 1]. Start sets it and
	/// ShowSuccessPopup replaces it after a promotion.
	/// </summary>
	Desk m_myDesk;
	
	/// <summary>
	/// Tweens on the alert label's parent, fetched in Start. ClickHelp replays them when more work
	/// cannot be taken, and OnFinishedAlertObj rewinds them.
	/// </summary>
	TweenAlpha m_alertTA;
	TweenPosition m_alertTP;

	/// <summary>
	/// Bottom banner created in Awake and recreated after an interstitial closes; it stays null
	/// when no-ad was bought.
	/// </summary>
	GoogleMobileAdBanner m_bottomAD;
	#endregion

	#region MonoBehaviour methods
	/// <summary>
	/// If the saved grade exceeds the desk count, Awake logs and returns before any setup, so no
	/// work, characters, listeners or ads are prepared. Otherwise, with no-ad bought, the ad object
	/// is hidden and no banner exists. Without no-ad, the controller is initialised with both unit
	/// ids, or has its ids reset where they differ if already initialised. A bottom-centre banner
	/// is then created if missing and shown.
	/// </summary>
	void Awake()
	{
		m_myPlayerInfo = Singleton<GameManager>.instance.myPlayerInfo;
		if(m_myPlayerInfo.grade > deskList.Count)
		{
			Debug.Log("GameMain:: Awake - my grade is Invalid. grade: " + m_myPlayerInfo.grade + ", desk List Count: " + deskList.Count);
			return;
		}

		versionLabel.text = Singleton<GameManager>.instance.bundleVersion;

		// SetWorkListStr must come before CharactersInit, because CharactersInit picks Working or
		// StandBy from each desk's m_workCount, which only the restored work list fills.
		SetWorkListStr();
		CharactersInit();
		Singleton<GameManager>.instance.CheckTimeAtChargingHP();

		// Init GooglePlay Achievements Updated and Scores Submitted Event Listener 
		GooglePlayManager.ActionAchievementUpdated += OnAchievementUpdated;
		GooglePlayManager.ActionScoreSubmited += OnScoreSubmited;

		// Init GoogleMobileAdService. Banner Event Listener 
		SA_Singleton<AndroidAdMobController>.instance.OnInterstitialLoaded += OnInterstitialLoaded;
		SA_Singleton<AndroidAdMobController>.instance.OnInterstitialOpened += OnInterstitialOpened;
		SA_Singleton<AndroidAdMobController>.instance.OnInterstitialClosed += OnInterstitialClosed;
		SA_Singleton<AndroidAdMobController>.instance.OnInterstitialFailedLoading += OnInterstitialFailedLoading;
		SA_Singleton<AndroidAdMobController>.instance.OnInterstitialLeftApplication += OnInterstitialLeftApplication;

		// Init Google AdMob Bottom Banner
		if(Singleton<GameManager>.instance.buyNoAD)
		{
			ADObj.SetActive(false);
		}
		else
		{
			if(SA_Singleton<AndroidAdMobController>.instance.IsInited)
			{
				// Each id is rewritten only when the controller holds a different one, so an
				// already matching controller is left as is.
				if(!SA_Singleton<AndroidAdMobController>.instance.BannersUunitId.Equals(BANNERS_UNITY_ID))
					SA_Singleton<AndroidAdMobController>.instance.SetBannersUnitID(BANNERS_UNITY_ID);
				if(!SA_Singleton<AndroidAdMobController>.instance.InterstisialUnitId.Equals(INTERSTITIAL_UNITY_ID))
					SA_Singleton<AndroidAdMobController>.instance.SetInterstisialsUnitID(INTERSTITIAL_UNITY_ID);

				// The banner is created only when this component has none yet, and the existing
				// one is shown otherwise.
				if(m_bottomAD == null)
					m_bottomAD = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.BANNER);
				
				m_bottomAD.Show();
			}
			else
			{
				SA_Singleton<AndroidAdMobController>.instance.Init(BANNERS_UNITY_ID, INTERSTITIAL_UNITY_ID);

				if(m_bottomAD == null)
					m_bottomAD = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.BANNER);

				m_bottomAD.Show();
			}
		}
		
		// Init googleMobile Event
		if(m_bottomAD != null)
		{
			// These handlers are hooked only when a banner was created; after a no-ad purchase
			// nothing is subscribed here.
			m_bottomAD.OnLoadedAction += OnLoadedAction;
			m_bottomAD.OnFailedLoadingAction += OnFailedLoadingAction;
			m_bottomAD.OnOpenedAction += OnOpenedAction;
			m_bottomAD.OnClosedAction += OnClosedAction;
			m_bottomAD.OnLeftApplicationAction += OnLeftApplicationAction;
		}
	}
	
	/// <summary>
	/// Start runs after Awake, so m_myPlayerInfo is already cached here. It chooses the player's
	/// desk, places characters, hands callbacks to both UI bars, sets the background, checks the
	/// long-absence ending and prepares the alert.
	/// </summary>
	void Start()
	{
		SoundManager.instance.PlayBGM(eSceneType.GameMain);

		// Grades are 1-based: grade 1 uses deskList[0] and grade 3 uses deskList[2].
		m_myDesk = deskList[m_myPlayerInfo.grade - 1];
		RePositionCharacters();

		uiBottom.SetGameEndCallback(ShowGameEnd);
		// After the bottom UI changes stats, the top bar refreshes and the money check runs with 0
		// added, which never submits to the leaderboard since that needs at least 10. A promotion
		// starts, with the game paused, once experience reaches the grade's threshold.
		uiBottom.SetUITopRefreshCallback(delegate()
		{
			uiTop.Refresh();
			CheckAddMoneyAchievement(0);

			if(CheckPromotion())
			{
				Singleton<GameManager>.instance.SetGamePause();
				ShowPromotion();
			}
		});
		uiBottom.SetShowADCallback(ShowAD);
		uiBottom.SetAchievementClearCallback(AchievementClear);
		uiBottom.SetCheckAddMoneyAchievementCallback(CheckAddMoneyAchievement);
		uiBottom.SetStartSubGradeCallback(StartSubGrade);

		uiTop.SetShowShopCallback(ShowShopPopup);
		uiTop.SetGameEndCallback(ShowGameEnd);
		uiTop.SetAchievementClearCallback(AchievementClear);

		// The number is zero-padded to two digits: backgroundImgNum 3 gives the sprite name
		// Background03.
		background.spriteName = string.Format("Background{0:00}", Singleton<GameManager>.instance.backgroundImgNum);

		// The long-absence ending fires only when both GameManager checks pass. Index 12 goes to
		// ShowGameEnd and from there into the retirement records.
		bool isGameEnd = Singleton<GameManager>.instance.CheckTimeAtGameEnd();
		if(isGameEnd)
		{
			bool checkGameEnd = Singleton<GameManager>.instance.CheckGameEnd(eGameEndType.LongTimeNoSee, 12);
			if(checkGameEnd)
				ShowGameEnd(eGameEndType.LongTimeNoSee, 12);
		}

		alertLabel.text = LocalizationManager.GetTermTranslation("YouCanNotGetAnyMoreWork");
		m_alertTA = alertLabel.parent.GetComponent<TweenAlpha>();
		m_alertTP = alertLabel.parent.GetComponent<TweenPosition>();
		// The tween's start is taken from the parent's current local position before the parent is
		// hidden, so each replay starts where the scene placed it.
		m_alertTP.from = alertLabel.parent.transform.localPosition;
		alertLabel.parent.gameObject.SetActive(false);
	}

	void OnEnable()
	{
		Debug.Log("GameMain:: OnEnable - ");
	}
	
	void Update()
	{
		// Back-key priority: an open tutorial is closed first, otherwise the top popup. Only with
		// no popup open can the key lead to leaving work, and never during fever time.
		if(Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
		{
			// 팝업 우선 순위
			if(Singleton<PopupManager>.instance.GetCurrentPopupCount() > 0)
			{
				if(Singleton<PopupManager>.instance.IsContainPopup<TutorialPopup>())
					Singleton<PopupManager>.instance.Close<TutorialPopup>();
				else
					Singleton<PopupManager>.instance.CloseTopPopup();

				return;
			}

			// 게임종료 우선순위
			if(Singleton<GameManager>.instance.isFeverTime)
				return;

			// Only the first press goes on; later presses return until the latch is cleared.
			if(m_isClickBackButton)
				return;
			else
				m_isClickBackButton = true;

			// The game is paused before either outcome. Either the EarlyLeaveWork ending fires, or
			// the desks' work is saved and a popup asks whether to go home.
			Singleton<GameManager>.instance.SetGamePause();
			bool isGameEnd = Singleton<GameManager>.instance.CheckGameEnd(eGameEndType.EarlyLeaveWork, 16);
			if(isGameEnd)
			{
				ShowGameEnd(eGameEndType.EarlyLeaveWork, 16);
			}
			else
			{
				Debug.Log("GameMain:: Update - Common Popup Close. Save Data.");
				Singleton<GameManager>.instance.SetWorkListStr(GetWorListStr());
				Singleton<GameManager>.instance.SaveGameData();

				CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
				// Confirming schedules notifications through GameManager and then ends the running
				// process.
				popup.Init(LocalizationManager.GetTermTranslation("GoHome"), LocalizationManager.GetTermTranslation("YouWantToGoHome"), string.Empty, delegate()
				{
					Singleton<GameManager>.instance.SettingNotifications();
					System.Diagnostics.Process.GetCurrentProcess().Kill();
					Application.Quit();
				});
				// Closing the popup without confirming clears the latch and resumes, so the back
				// key works again.
				popup.SetCloseCallback(delegate() { m_isClickBackButton = false; Singleton<GameManager>.instance.SetGameResume(); });
			}
		}

		// Past this point, frames do nothing while paused, in fever time or after an ending, so
		// the no-work timer only advances during normal play.
		if(Singleton<GameManager>.instance.isGamePause)
			return;

		if(Singleton<GameManager>.instance.isFeverTime)
			return;

		if(Singleton<GameManager>.instance.isGameEnd)
			return;

		if(m_checkNoWork)
		{
			// Once m_time passes m_passTime with no help active, the NoWork ending is rolled once
			// and the timer is disarmed. For example, a restart with deltaTime 0.016 sets
			// m_passTime to 10.016, so about ten seconds of running frames pass before the roll.
			if(m_time > m_passTime && m_totalHelpCount <= 0)
			{
				bool checkGameEnd = Singleton<GameManager>.instance.CheckGameEnd(eGameEndType.NoWork, 3);
				if(checkGameEnd)
					ShowGameEnd(eGameEndType.NoWork, 3);

				m_checkNoWork = false;
			}
			else
			{
				m_time += Time.deltaTime;
			}
		}
	}

	/// <summary>
	/// The game is resumed in GameManager first, so a pause set during this scene is lifted before
	/// teardown. Every handler added in Awake is then removed and the banner is hidden and
	/// destroyed. The null checks on the controller let teardown run even when the ad singleton no
	/// longer exists.
	/// </summary>
	void OnDestroy()
	{
		// Game Resume
		Singleton<GameManager>.instance.SetGameResume();

		// Clear GooglePlay Achievements Updated and Scores Submitted Event Listener 
		GooglePlayManager.ActionAchievementUpdated -= OnAchievementUpdated;
		GooglePlayManager.ActionScoreSubmited -= OnScoreSubmited;

		// Clear GoogleMobileAdService Interstitial Event Listener 
		if(SA_Singleton<AndroidAdMobController>.instance != null)
		{
			SA_Singleton<AndroidAdMobController>.instance.OnInterstitialLoaded -= OnInterstitialLoaded;
			SA_Singleton<AndroidAdMobController>.instance.OnInterstitialOpened -= OnInterstitialOpened;
			SA_Singleton<AndroidAdMobController>.instance.OnInterstitialClosed -= OnInterstitialClosed;
			SA_Singleton<AndroidAdMobController>.instance.OnInterstitialFailedLoading -= OnInterstitialFailedLoading;
			SA_Singleton<AndroidAdMobController>.instance.OnInterstitialLeftApplication -= OnInterstitialLeftApplication;
		}

		// Clear GoogleMobileAdService Banners Event Listener 
		if(m_bottomAD != null)
		{
			m_bottomAD.OnLoadedAction -= OnLoadedAction;
			m_bottomAD.OnFailedLoadingAction -= OnFailedLoadingAction;
			m_bottomAD.OnOpenedAction -= OnOpenedAction;
			m_bottomAD.OnClosedAction -= OnClosedAction;
			m_bottomAD.OnLeftApplicationAction -= OnLeftApplicationAction;

			m_bottomAD.Hide();
		}

		if(SA_Singleton<AndroidAdMobController>.instance != null && m_bottomAD != null)
			SA_Singleton<AndroidAdMobController>.instance.DestroyBanner(m_bottomAD.id);
	}

	/// <summary>
	/// The desks' current work is pushed into GameManager before saving, so the saved data holds
	/// it. GetWorListStr gives an empty string once the game has ended.
	/// </summary>
	void OnApplicationPause()
	{
		Debug.Log("GameMain:: OnApplicationPause - ");
		// 게임 중 Exception Error 발견하여 OnApplicationFocus() 에서 OnApplicationPause() 로 수정함.
		Singleton<GameManager>.instance.SetWorkListStr(GetWorListStr());
		Singleton<GameManager>.instance.SaveGameData();
	}

	void OnApplicationFocus()
	{
		Debug.Log("GameMain:: OnApplicationFocus - ");
	}

	void OnApplicationQuit()
	{
		Debug.Log("GameMain:: OnApplicationQuit - ");
		// The same save happens on quit: the desk work list first, then the game data.
		Singleton<GameManager>.instance.SetWorkListStr(GetWorListStr());
		Singleton<GameManager>.instance.SaveGameData();
	}
	#endregion

	#region UI Event Methods
	// Called at UIBottom.cs.
	void ShowAD(ePopupADType type)
	{
		// Nothing is requested once no-ad has been bought. Offline, every type except Retirement
		// gets a network popup that pauses until closed, and the popup that asked for the ad
		// (adventure charge or part-time job) is closed. Retirement skips this check and always
		// goes on to the request.
		if(Singleton<GameManager>.instance.buyNoAD)
			return;

		if(Application.internetReachability == NetworkReachability.NotReachable && type != ePopupADType.Retirement)
		{
			Singleton<GameManager>.instance.SetGamePause();
			CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
			popup.Init(LocalizationManager.GetTermTranslation("Networks"), LocalizationManager.GetTermTranslation("NetworkConnectionIsUnstable"));
			popup.SetCloseCallback(delegate() { Singleton<GameManager>.instance.SetGameResume(); });

			if(type == ePopupADType.Adventure)
				Singleton<PopupManager>.instance.Close<AdventureChargePopup>();
			else if(type == ePopupADType.PartTimeJob)
				Singleton<PopupManager>.instance.Close<PartTimeJobPopup>();
			
			return;
		}

		// The requester is stored before the request starts, because the interstitial close and
		// failure handlers read it.
		m_currPopupADType = type;
		SA_Singleton<AndroidAdMobController>.instance.StartInterstitialAd();
	}

	#region only used debug
	public void OnClickResetHP()
	{
		// Debug helper: adds 300 HP and refreshes the top bar; the next two helpers likewise add
		// 500000 money or reset adventures.
		Singleton<GameManager>.instance.myPlayerInfo.AddHP(300);
		uiTop.Refresh();
	}

	public void OnClickBuyMoney()
	{
		Singleton<GameManager>.instance.myPlayerInfo.AddMoney(500000);
		uiTop.Refresh();
	}

	public void OnClickResetAdventure()
	{
		Singleton<GameManager>.instance.myPlayerInfo.ResetNumOfPossibleAdventure();
		uiTop.Refresh();
	}

	public void OnClickUpgradeGrade()
	{
		// Debug helper that runs a full promotion success directly, without the promotion roll.
		ShowSuccessPopup();
	}
	#endregion

	// Called at UIBottom.cs.
	// WorkAddBtn Animation Event 로 등록
	public void OnFinishedAlertObj()
	{
		// Hides the alert and rewinds both tweens so that the next replay from ClickHelp starts at
		// the beginning.
		alertLabel.parent.gameObject.SetActive(false);

		m_alertTA.ResetToBeginning();
		m_alertTP.ResetToBeginning();
	}
	#endregion

	#region Click Character Event Methods
	// Called at Character.cs.
	void StartHelp()
	{
		// Helping a colleague counts as one more active help and disarms the no-work timer. Both
		// timer values are reset here, so a later CheckNoWork starts counting from zero.
		Singleton<GameManager>.instance.ShowTutorialPopupAtGameMain((int)eTutorialType.HelpColleague);

		m_totalHelpCount++;
		m_checkNoWork = false;
		m_time = Time.deltaTime;
		m_passTime = Time.deltaTime + CHECK_NO_WORK_TIME;
	}

	// Called at Character.cs.
	void StartSleep()
	{
		// Low-rank sleep uses the same help bookkeeping as StartHelp, after its own tutorial.
		Singleton<GameManager>.instance.ShowTutorialPopupAtGameMain((int)eTutorialType.LearnSleep);

		m_totalHelpCount++;
		m_checkNoWork = false;
		m_time = Time.deltaTime;
		m_passTime = Time.deltaTime + CHECK_NO_WORK_TIME;
	}

	// Called at Character.cs.
	void ClickHelp(eGrade grade, int workCount)
	{
		// Work is accepted only if it fits the grade's availableWork. With currWorkCount 7 and
		// availableWork 10, workCount 3 gives 10 and is accepted, while workCount 4 gives 11 and
		// plays the alert instead.
		GradeData data = Singleton<GameManager>.instance.GetMyGradeData();
		int totalWorkCount = m_myPlayerInfo.currWorkCount + workCount;
		if(totalWorkCount <= data.availableWork)
		{
			m_myPlayerInfo.AddWork(workCount);
			// The work goes to the player's stats and onto the player's desk, tagged with the
			// colleague's grade.
			m_myDesk.AddWork(grade, workCount);

			myCharcter.MovePostion((int)grade);
			// A pending return is stopped by name before a new one starts, so the half-second
			// delay always counts from the latest click and only one return is pending.
			if(m_isStanbyReturn)
				StopCoroutine("ReturnMyDesk");
			StartCoroutine("ReturnMyDesk");
			m_isStanbyReturn = true;

			// The help that started in StartHelp ends here, which may arm the no-work timer.
			CheckNoWork();
		}
		else
		{
			alertLabel.parent.gameObject.SetActive(true);
			m_alertTA.ResetToBeginning();
			m_alertTA.PlayForward();
			m_alertTP.ResetToBeginning();
			m_alertTP.PlayForward();
		}
	}

	// Called at MyCharacter.cs.
	void ClickMyDesk()
	{
		// Clicking the own desk cancels any pending return and puts the character home at once.
		// Outside fever time, a click with HP at or below zero while work remains rolls OverWork.
		// Each click then costs touchHPConsume HP, even when an ending fired.
		myCharcter.OnClickMyCharacter();
		StopCoroutine("ReturnMyDesk");
		myCharcter.MoveMyPosition(m_myPlayerInfo.grade);
		m_isStanbyReturn = false;

		if(!Singleton<GameManager>.instance.isFeverTime)
		{
			if(m_myPlayerInfo.hp <= 0 && m_myPlayerInfo.currWorkCount > 0)
			{
				bool checkGameEnd = Singleton<GameManager>.instance.CheckGameEnd(eGameEndType.OverWork, 8);
				if(checkGameEnd)
					ShowGameEnd(eGameEndType.OverWork, 8);
			}
		
			int touchHPConsume = Singleton<GameManager>.instance.myPlayerInfo.touchHPConsume;
			Singleton<GameManager>.instance.myPlayerInfo.MinusHP(touchHPConsume);
			uiTop.Refresh();
		}
	}

	// Called at Character.cs.
	void ClickHardWorkLowRank(eGrade grade)
	{
		// Pushing a lower-rank colleague moves the character over with the same return timer and
		// counts the click in GameManager.
		myCharcter.MovePostion((int)grade);
		if(m_isStanbyReturn)
			StopCoroutine("ReturnMyDesk");
		StartCoroutine("ReturnMyDesk");
		m_isStanbyReturn = true;

		Singleton<GameManager>.instance.AddClickLowRankHardWorkCount();

		// Outside fever time, the push can roll OverWork when HP is at or below zero and costs
		// that grade's lowRankTouchHPConsume. Once the click count reaches
		// lowRankEmployeeAngerCheckNum, the count resets and LowRankEmployeeAnger is rolled.
		if(!Singleton<GameManager>.instance.isFeverTime)
		{
			if(m_myPlayerInfo.hp <= 0)
			{
				bool checkGameEnd = Singleton<GameManager>.instance.CheckGameEnd(eGameEndType.OverWork, 8);
				if(checkGameEnd)
					ShowGameEnd(eGameEndType.OverWork, 8);
			}
		
			GradeData data = Singleton<GameManager>.instance.GetGradeData(grade);
			Singleton<GameManager>.instance.myPlayerInfo.MinusHP(data.lowRankTouchHPConsume);

			if(Singleton<GameManager>.instance.clickLowRankHardWorkCount >= Singleton<GameManager>.instance.etcData.lowRankEmployeeAngerCheckNum)
			{
				Singleton<GameManager>.instance.ResetClickLowRankHardWorkCount();

				bool checkGameEnd = Singleton<GameManager>.instance.CheckGameEnd(eGameEndType.LowRankEmployeeAnger, 18);
				if(checkGameEnd)
					ShowGameEnd(eGameEndType.LowRankEmployeeAnger, 18);
			}
		}

		// The grade is checked against the desk count before indexing grade - 1, so a grade
		// without a desk only skips the desk effect.
		if((int)grade <= deskList.Count)
		{
			Desk desk = deskList[(int)grade - 1];
			desk.HardWorkLowRank();
		}

		uiTop.Refresh();
	}

	IEnumerator ReturnMyDesk()
	{
		// After RETURN_MY_DESK_TIME, the own desk resumes work and the character goes home.
		// Clearing m_isStanbyReturn tells the click handlers no return is pending.
		yield return new WaitForSeconds(RETURN_MY_DESK_TIME);

		m_myDesk.DoWork();
		myCharcter.MoveMyPosition(m_myPlayerInfo.grade);
		m_isStanbyReturn = false;
	}
	#endregion

	#region Desk Event Methods
	// Called at Desk.cs.
	void RemoveLowRankWork(int grade, int workCount, int remainWorkCount, int rewardMoney, int rewardExp)
	{
		// Paid when a lower-rank desk reports finished work, unless paused or ended. Pay is per
		// unit with the upgrades added: upgradeLowRankAddMoney 2 and workCount 3 give (1 + 2) * 3
		// = 9 money. Experience uses upgradeLowRankAddExp the same way. The rewardMoney and
		// rewardExp arguments are not used for this pay.
		if(Singleton<GameManager>.instance.isGamePause)
			return;

		if(Singleton<GameManager>.instance.isGameEnd)
			return;

		// 1.1.6 버전 패치 (22.01.10)
		// 하급 직원 일 끝나는 시간 아닌 클릭시 경험치/월급 획득으로 변경
		int setMoney = (1 + m_myPlayerInfo.upgradeLowRankAddMoney) * workCount;
		int setExp = (1 + m_myPlayerInfo.upgradeLowRankAddExp) * workCount;

		m_myPlayerInfo.AddMoney(setMoney);
		CheckAddMoneyAchievement(setMoney);
		m_myPlayerInfo.AddExp(setExp);

		// The grade check guards characterList[grade - 1]. A desk with nothing left puts its
		// character into the completed-work pose.
		if(grade <= characterList.Count)
		{
			// 1.1.6 버전 패치 (22.01.10)
			// 하급 직원 일 클릭 시 업무량 계산에서 일 끝나는 시간 하급 직원 잠듬 모션으로 변경
			if(remainWorkCount == 0)
				characterList[grade - 1].SetLowRankCompleteWork();

			characterList[grade - 1].ShowGainMoneyAni(setMoney);
			characterList[grade - 1].ShowGainExpAni(setExp);
		}

		uiTop.Refresh();

		// During fever time the work still pays but triggers no promotion, fever or story.
		if(Singleton<GameManager>.instance.isFeverTime)
			return;

		// For low-rank work, at most one follow-up fires, checked in this order: promotion, then
		// fever time, then an event story.
		if(CheckPromotion())
		{
			Singleton<GameManager>.instance.SetGamePause();
			ShowPromotion();
		}
		else if(CheckFeverTime())
		{
			// Here the fever tutorial is checked only after CheckFeverTime has already passed its
			// roll. The first such fever shows the tutorial, which starts fever when it closes.
			if(CheckFeverTimeTutorial())
			{
				ShowFeverTimeTutorial();
			}
			else
			{
				Singleton<GameManager>.instance.SetGamePause();
				StartFeverTime();
				employerChar.SetFinishAction(EndFeverTime);
			}
		}
		else if(CheckEventStory())
		{
			StartEventStory();
		}
	}

	// Called at Desk.cs.
	void RemoveWork(int grade, int workCount, int remainWorkCount, int rewardMoney, int rewardExp)
	{
		// Pays for work finished at the player's own desk, using PlayerInfo's own formulas, and
		// shows the gains on the player character. Paused or ended games get nothing.
		if(Singleton<GameManager>.instance.isGamePause)
			return;

		if(Singleton<GameManager>.instance.isGameEnd)
			return;

		int setMoney = m_myPlayerInfo.GetCalculateMoney(workCount, rewardMoney);
		int setExp = m_myPlayerInfo.GetCalculateExp(workCount, rewardExp);

		m_myPlayerInfo.AddMoney(setMoney);
		CheckAddMoneyAchievement(setMoney);
		m_myPlayerInfo.AddExp(setExp);
		myCharcter.ShowGainMoneyAni(setMoney);
		myCharcter.ShowGainExpAni(setExp);

		uiTop.Refresh();

		if(Singleton<GameManager>.instance.isFeverTime)
			return;

		// For own work, the order is: the unseen fever tutorial on a multiple of nine processed
		// works, then promotion, fever time and event story. If none of these fire, WorkMistake is
		// rolled.
		if(CheckFeverTimeTutorial())
		{
			ShowFeverTimeTutorial();
		}
		else if(CheckPromotion())
		{
			// A due promotion can be replaced by the CompanyFold ending. ShowGameEnd has already
			// paused the game then, so the method returns without showing the promotion.
			bool checkGameEnd = Singleton<GameManager>.instance.CheckGameEnd(eGameEndType.CompanyFold, 10);
			if(checkGameEnd)
			{
				ShowGameEnd(eGameEndType.CompanyFold, 10);
				return;
			}

			Singleton<GameManager>.instance.SetGamePause();
			ShowPromotion();
		}
		else if(CheckFeverTime())
		{
			Singleton<GameManager>.instance.SetGamePause();
			StartFeverTime();
			employerChar.SetFinishAction(EndFeverTime);
		}
		else if(CheckEventStory())
		{
			StartEventStory();
		}
		else
		{
			bool checkGameEnd = Singleton<GameManager>.instance.CheckGameEnd(eGameEndType.WorkMistake, 13);
			if(checkGameEnd)
				ShowGameEnd(eGameEndType.WorkMistake, 13);
		}
	}
	#endregion	

	#region Check Methods
	void CheckNotWork()
	{
		// Runs when a character stops working. It ends one help, and arms the no-work timer when
		// none are left.
		m_totalHelpCount--;
		if(m_totalHelpCount <= 0)
		{
			m_checkNoWork = true;
			m_time = Time.deltaTime;
			m_passTime = Time.deltaTime + CHECK_NO_WORK_TIME;
		}

		// Each call is counted. Players without a sub-grade roll SalaryThief on every checkNum-th
		// call.
		m_notWorkCount++;

		// 독립군 또는 창업 중일 때 처리 안 함.
		if(m_myPlayerInfo.subGrade > eSubGrade.None)
			return;

		SubGradeData subGradeData = Singleton<GameManager>.instance.GetSubGradeData(eSubGrade.SalaryThief);
		bool check = (m_notWorkCount % subGradeData.checkNum == 0);
		if(check)
		{
			// Random.Range with ints excludes the maximum, so the roll is 1..1000. It passes when
			// no higher than percent * 10: a percent of 3 wins on rolls 1 to 30.
			int random = Random.Range(1, 1001);
			if(random >= 1 && random <= subGradeData.percent * 10)
			{
				StartSubGrade(eSubGrade.SalaryThief);
			}
		}
	}
	
	void CheckNoWork()
	{
		// Same help bookkeeping as CheckNotWork, without the counting or the SalaryThief roll.
		m_totalHelpCount--;
		if(m_totalHelpCount <= 0)
		{
			m_checkNoWork = true;
			m_time = Time.deltaTime;
			m_passTime = Time.deltaTime + CHECK_NO_WORK_TIME;
		}
	}
	
	bool CheckFeverTimeTutorial()
	{
		bool isTutorialSeen = Singleton<GameManager>.instance.GetTutorialCheck((int)eTutorialType.FeverTime);
		// This is true only while the fever tutorial is unseen and processingWorkCount is a
		// multiple of nine. That includes 0, so a count of 0 passes the multiple check too.
		bool isNinthWork = (m_myPlayerInfo.processingWorkCount % 9 == 0) ? true : false;
		
		if(!isTutorialSeen && isNinthWork)
			return true;
		
		return false;
	}
	
	bool CheckSubGradeAngelDevil(eSubGrade subGrade, int rankType)
	{
		// The roll needs no current sub-grade, grade Senior or above, and an Equal-rank story. Any
		// other subGrade argument never rolls and returns false.
		if(m_myPlayerInfo.subGrade > eSubGrade.None)
			return false;

		// 상급 직원이 아닐 경우 패스
		if(m_myPlayerInfo.grade < (int)eGrade.Senior)
			return false;

		// 일반 직원일 때만 체크함.
		if(rankType != (int)eRankType.Equal)
			return false;

		SubGradeData subGradeData = Singleton<GameManager>.instance.GetSubGradeData(subGrade);
		bool check = false;
		if(subGrade == eSubGrade.Angel)
		{
			// Each sub-grade advances its own counter, so Angel and Devil are spaced
			// independently. Only every checkNum-th eligible answer rolls the 1..1000 chance
			// against percent * 10.
			m_checkAngelCount++;
			check = (m_checkAngelCount % subGradeData.checkNum == 0);
		}
		else if(subGrade == eSubGrade.Devil)
		{
			m_checkDevilCount++;
			check = (m_checkDevilCount % subGradeData.checkNum == 0);
		}

		if(check)
		{
			int random = Random.Range(1, 1001);
			if(random >= 1 && random <= subGradeData.percent * 10)
			{
				return true;
			}
		}

		return false;
	}
	#endregion

	#region FeverTime Methods
	void StartFeverTime()
	{
		// Fever only starts when the popup closes. At that point GameManager, the player, every
		// colleague and every desk switch to fever, the employer walks in and the secretary shows
		// text.
		FeverTimePopup popup = Singleton<PopupManager>.instance.Show<FeverTimePopup>();
		popup.SetCloseCallback(delegate()
		{
			Singleton<GameManager>.instance.StartFeverTime();
			Singleton<GameManager>.instance.SetGameResume();

			myCharcter.StartFeverTime();
			foreach(Character character in characterList)
				character.StartFeverTime();
			foreach(Desk desk in deskList)
				desk.StartFeverTime();

			employerChar.gameObject.SetActive(true);
			employerChar.StartWalkIn();

			secretaryChar.ShowText();
		});

		// FeverTime BGM 작아짐 (22.05.25)
		InvokeRepeating("VolumDownFeverTimeBGM", 4f, 2.5f);
	}

	void VolumDownFeverTimeBGM()
	{
		// Lowers the BGM registered under the StartMenu scene type, the same one EndFeverTime
		// stops.
		SoundManager.instance.SetBGMVolumeDown(eSceneType.StartMenu);
	}

	// Called at EmployerCharacter.cs
	void EndFeverTime()
	{
		// Undoes StartFeverTime: stops that music, cancels the repeating volume drop, ends fever
		// for GameManager, characters and desks, and hides the employer.
		SoundManager.instance.StopBGM(eSceneType.StartMenu);
		CancelInvoke("VolumDownFeverTimeBGM");

		Singleton<GameManager>.instance.EndFeverTime();
		
		myCharcter.EndFeverTime();
		foreach(Character character in characterList)
			character.EndFeverTime();
		foreach(Desk desk in deskList)
			desk.EndFeverTime();

		employerChar.gameObject.SetActive(false);
	}
	
	void ShowFeverTimeTutorial()
	{
		// The game pauses while the fever tutorial shows. Closing it marks the tutorial seen and
		// starts fever, with EndFeverTime hooked to the employer's finish.
		Singleton<GameManager>.instance.SetGamePause();

		TutorialPopup popup = Singleton<PopupManager>.instance.Show<TutorialPopup>();
		popup.Init((int)eTutorialType.FeverTime);
		popup.SetCloseCallback(delegate()
		{
			Singleton<GameManager>.instance.SetTutorialCheck((int)eTutorialType.FeverTime, true);
			StartFeverTime();
			employerChar.SetFinishAction(EndFeverTime);
		});
	}
	#endregion	
	
	#region EventStory Methods
	void StartEventStory()
	{
		// Picks a random story and logs and stops on null. High- and low-rank stories attach to
		// the colleague at randomQuestioner - 1, which is 1-based, so 0 is logged and skipped.
		// Equal-rank stories attach to the player character. Clicking that character later calls
		// ShowEventStory; nothing pauses here.
		EventStoryData data = Singleton<GameManager>.instance.GetRandomEventStoryData();
		if(data == null)
		{
			Debug.Log("GameMain:: StartEventStory - EventStoryData data is Null.");
			return;
		}

		switch((eRankType)data.rankType)
		{
			case eRankType.HighRank:
			case eRankType.LowRank:
				if(data.randomQuestioner > 0)
				{
					characterList[data.randomQuestioner - 1].ChangeEventStroyState(data.index);
					characterList[data.randomQuestioner - 1].SetClickEventStoryCallback(ShowEventStory);
				}
				else
				{
					Debug.Log("GameMain:: StartEventStory - data.randomQuestioner is 0");
				}
			break;

			case eRankType.Equal:
				myCharcter.ChangeEventStroyState(data.index);
				myCharcter.SetClickEventStoryCallback(ShowEventStory);
			break;
		}
	}
	#endregion	
	
	#region SubGrade Methods
	void StartSubGrade(eSubGrade _subGrade)
	{
		// The sub-grade is stored in PlayerInfo and in GameManager, and the game pauses until the
		// popup closes.
		m_myPlayerInfo.SetSubGrade(_subGrade);
		Singleton<GameManager>.instance.SetMySubGrade((int)_subGrade, true);

		Singleton<GameManager>.instance.SetGamePause();

		GradeData myData = Singleton<GameManager>.instance.GetMyGradeData();
		SubGradeData subGradeData = Singleton<GameManager>.instance.GetSubGradeData(_subGrade);
		// Localization keys are zero-padded by index: subGradeData.index 5 gives GradeDesc05.
		string gradeStr = LocalizationManager.GetTermTranslation(string.Format("GradeDesc{0:00}", subGradeData.index));

		// The description opens with the hidden-promotion text naming the new sub-grade and the
		// current grade. One line per reward follows. Percent rewards are applied here, and the
		// rest are only described. A None reward replaces the whole description with NoChange.
		string desc = string.Format(LocalizationManager.GetTermTranslation("PromotionHiddenSuccessDesc"), LocalizationManager.GetTermTranslation(string.Format("GradeName{0:00}", subGradeData.index)), LocalizationManager.GetTermTranslation(string.Format("GradeName{0:00}", myData.index)));
		foreach(int rewardType in subGradeData.rewardList.Keys)
		{
			desc += "\n";
			float rewardValue = subGradeData.rewardList[rewardType];
			switch((eSubGradeRewardType)rewardType)
			{
				case eSubGradeRewardType.None:
				desc = LocalizationManager.GetTermTranslation("NoChange");
				break;
				case eSubGradeRewardType.PromotionPercentUp:
				desc += string.Format(LocalizationManager.GetTermTranslation("PromotionPercentUp"), rewardValue);
				Singleton<GameManager>.instance.myPlayerInfo.AddPromotionPercent(rewardValue);
				break;
				case eSubGradeRewardType.PromotionPercentDown:
				desc += string.Format(LocalizationManager.GetTermTranslation("PromotionPercentDown"), rewardValue);
				Singleton<GameManager>.instance.myPlayerInfo.MinusPromotionPercent(rewardValue);
				break;
				case eSubGradeRewardType.SeverancePayDouble:
				desc += LocalizationManager.GetTermTranslation("SeverancePayAdd") + " " + "X2";
				desc += "\n";
				desc += LocalizationManager.GetTermTranslation("SeverancePayTripleDesc");
				break;
				case eSubGradeRewardType.PartTimeJobRewardUp:
				desc += LocalizationManager.GetTermTranslation("PartTimeJobWorkReward") + " " + "+" + rewardValue;
				break;
				case eSubGradeRewardType.RewardMoneyUp:
				desc += LocalizationManager.GetTermTranslation("RewardMoneyUp") + " " + "+" + rewardValue;
				break;
			}
		}
		
		PromotionSuccessPopup popup = Singleton<PopupManager>.instance.Show<PromotionSuccessPopup>(true);
		popup.Init(LocalizationManager.GetTermTranslation("PromotionHiddenSuccessTitle"), desc, gradeStr, subGradeData.imgPath);
		popup.SetCloseCallback(ClosePromotionHiddenSuccessPopup);
	}

	void ClosePromotionHiddenSuccessPopup()
	{ 
		// Closing refreshes the top bar and the character sprite for the new sub-grade before
		// resuming.
		uiTop.Refresh();
		myCharcter.RefreshCharSprite();

		Singleton<GameManager>.instance.SetGameResume();
	}
	#endregion	
	
	#region GameEnd Methods
	void ShowGameEnd(eGameEndType type, int index)
	{
		// Only one ending runs at a time. A President is exempt from every ending except
		// VolunteeredRetirement: the back-key latch clears and the game resumes instead.
		if(Singleton<GameManager>.instance.isGameEnd)
			return;

		if(m_myPlayerInfo.grade == (int)eGrade.President && type != eGameEndType.VolunteeredRetirement)
		{
			m_isClickBackButton = false;
			Singleton<GameManager>.instance.SetGameResume();
			return;
		}

		// 게임 종료 시 MainBGM 정지
		SoundManager.instance.StopBGM(eSceneType.GameMain);

		// Sub-grade, grade name and severance pay are captured before the GameManager reset calls
		// below, so the popup uses their values at the moment of the ending. The severance is paid
		// out at once.
		eSubGrade mySubGrade = m_myPlayerInfo.subGrade;
		string myGradeStr = m_myPlayerInfo.GetMyGradeName();
		int severancePay = m_myPlayerInfo.GetMySeverancePay();
		m_myPlayerInfo.AddMoney(severancePay);
		CheckAddMoneyAchievement(severancePay);

		// TouchDown 이벤트 시 유니티 갑자기 다운되는 문제 발생
		// IsGameEnd Check 시점 보정 (22.05.24)
		Singleton<GameManager>.instance.SetGameEnd(true);
		Singleton<GameManager>.instance.SetGamePause();
		Singleton<GameManager>.instance.AddMyRetirement(type, index, true);
		Singleton<GameManager>.instance.ResetAtGameOver();

		// The percent is read before and after IncreaseRetirementPercent, so the popup can show
		// both values.
		int retirementIndex = Singleton<GameManager>.instance.GetRetirementIndex(type, index);
		float prevPercent = Singleton<GameManager>.instance.GetRetirementPercent(retirementIndex);
		float nextPercent = Singleton<GameManager>.instance.GetNextRetirementPercent(retirementIndex);
		Singleton<GameManager>.instance.IncreaseRetirementPercent(type, index);

		Singleton<GameManager>.instance.SaveGameData();

		// A cloud snapshot is taken only when online and connected to Google Play; the local save
		// always happens.
		if(Application.internetReachability != NetworkReachability.NotReachable && GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
			StartCoroutine(MakeScreenshotAndSaveGameData());

		GameEndPopup popup = Singleton<PopupManager>.instance.Show<GameEndPopup>();
		popup.Init(type, index, myGradeStr, mySubGrade, severancePay, prevPercent, nextPercent, CloseGameEnd);

		// 퇴사자 업적 처리
		if(Singleton<GameManager>.instance.IsClearAchievement("achievement_retire_starter") && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQBA"))
			AchievementClear("achievement_retire_starter");
		if(Singleton<GameManager>.instance.IsClearAchievement("achievement_retire_proficient") && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQBQ"))
			AchievementClear("achievement_retire_proficient");
		if(Singleton<GameManager>.instance.IsClearAchievement("achievement_retire_craftsmen") && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQBg"))
			AchievementClear("achievement_retire_craftsmen");
		if(Singleton<GameManager>.instance.IsClearAchievement("achievement_retire_king") && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQBw"))
			AchievementClear("achievement_retire_king");
	
		// LeaderBoard Retirement Ranking Send
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED && Application.internetReachability != NetworkReachability.NotReachable)
		{
			// 처음 Retirement Count 누적 오류를 뒤늦게 수정함.
			if(m_myPlayerInfo.retirementCount > 1000000)
				SA_Singleton<GooglePlayManager>.instance.ResetLeaderBoard("CgkIqbCA368QEAIQHg");
			else
				SA_Singleton<GooglePlayManager>.instance.SubmitScore("leaderboard_retire_ranking", m_myPlayerInfo.retirementCount);
		}
	}

	void CloseGameEnd(eGameEndType type, int index, float prevPercent, float nextPercent, string gradeStr, eSubGrade subGrade, int severancePay)
	{
		// 튜토리얼3 - 퇴사하기
		bool check = Singleton<GameManager>.instance.GetTutorialCheck((int)eTutorialType.Retirement);
		// On the first retirement, the retirement tutorial opens over the result and is marked
		// seen when closed.
		if(!check)
		{
			TutorialPopup tPopup = Singleton<PopupManager>.instance.Show<TutorialPopup>();
			tPopup.Init((int)eTutorialType.Retirement);
			tPopup.SetCloseCallback(delegate()
			{			
				Singleton<GameManager>.instance.SetTutorialCheck((int)eTutorialType.Retirement, true);
			});
		}

		// 이어하든 새로하든 게임 유료 광고 1회 실행
		ShowAD(ePopupADType.Retirement);

		// Title and text default to the RetirementData for this end type. Adventure and event
		// story failures replace them with that adventure's or story's own texts, and an adventure
		// failure also closes its popup.
		RetirementData rData = Singleton<GameManager>.instance.GetRetirementData((int)type);
		string title = LocalizationManager.GetTermTranslation(string.Format("RetirementTitle{0:00}", rData.index));
		string text = LocalizationManager.GetTermTranslation(string.Format("RetirementDesc{0:00}", rData.index));
		
		int retirementIndex = Singleton<GameManager>.instance.GetRetirementIndex(type, index);
		
		switch(type)
		{
			case eGameEndType.AdventureFail:
			AdventureData aData = Singleton<GameManager>.instance.GetAdventureData(index);
			title = LocalizationManager.GetTermTranslation(string.Format("AdventureTitle{0:00}", aData.index));
			text = LocalizationManager.GetTermTranslation(string.Format("AdventureResultFail{0:00}", aData.index));
			Singleton<PopupManager>.instance.Close<AdventurePopup>();
			break;

			case eGameEndType.EventStoryFail:
			EventStoryData eData = Singleton<GameManager>.instance.GetEventStoryData(index);
			title = LocalizationManager.GetTermTranslation(string.Format("EventStoryTitle{0:00}", eData.index));
			text = LocalizationManager.GetTermTranslation(string.Format("EventStoryCancelAnswer{0:00}", eData.index));
			break;
		}

		ResultPopup popup = Singleton<PopupManager>.instance.Show<ResultPopup>();
		popup.Init(type, retirementIndex, title, text, gradeStr, subGrade, severancePay, prevPercent, nextPercent, CloseResultPopup);
	}

	void CloseResultPopup(eGameEndType type)
	{		
		// The end and pause flags and every popup are cleared before the scene changes. Voluntary
		// retirement loads company choice directly. Any other ending records GameMain as previous
		// and Company as next, then loads the Loading scene.
		Singleton<GameManager>.instance.SetGameEnd(false);
		Singleton<GameManager>.instance.SetGameResume();
		Singleton<PopupManager>.instance.Clear();
		if(type == eGameEndType.VolunteeredRetirement)
		{
			Singleton<GameManager>.instance.SetPrevSceneNum((int)eSceneType.GameMain);
			Singleton<GameManager>.instance.SetNextSceneNum((int)eSceneType.CompanyChoice);
			Application.LoadLevel((int)eSceneType.CompanyChoice);
		}
		else
		{
			// 1.1.3 버전 패치 내용 (22.01.04)
			// 진급실패시 컴퍼니 씬으로 강제 진입처리 수정 해달라는 요청 부분
			Singleton<GameManager>.instance.SetPrevSceneNum((int)eSceneType.GameMain);
			Singleton<GameManager>.instance.SetNextSceneNum((int)eSceneType.Company);
			Application.LoadLevel((int)eSceneType.Loading);
		}
	}
	#endregion	
	
	#region Promotion Methods
	bool CheckPromotion()
	{
		// A President never gets a promotion. Otherwise it is due as soon as experience reaches
		// the grade's experience value, including exactly equal.
		bool isPromotion = false;
		GradeData data = Singleton<GameManager>.instance.GetMyGradeData();
		if(data.index == (int)eGrade.President)
			return false;

		if(m_myPlayerInfo.experience >= data.experience)
		{
			isPromotion = true;
		}

		return isPromotion;
	}

	bool CheckEventStory()
	{
		// No story is possible before any work has been processed. After that, only every
		// eventStoryCheckNum-th count rolls, and it never fires while another story is active.
		if(m_myPlayerInfo.processingWorkCount == 0)
			return false;

		bool check = (m_myPlayerInfo.processingWorkCount % Singleton<GameManager>.instance.etcData.eventStoryCheckNum == 0);
		if(check)
		{
			int random = Random.Range(1, 1001);
			// Roll of 1..1000 against eventStoryPercent * 10, so a percent of 5 passes on 50 of
			// 1000 rolls.
			if(random >= 1 && random <= (Singleton<GameManager>.instance.etcData.eventStoryPercent * 10))
				check = true;
			else
				check = false;
		}

		bool result = (!Singleton<GameManager>.instance.isEventStory && check);

		return result;
	}

	bool CheckFeverTime()
	{
		// Same shape as CheckEventStory, using the fever values: never for a President or at zero
		// processed works, and every feverTimeCheckNum-th count rolls 1..1000 against
		// feverTimePercent * 10.
		if(m_myPlayerInfo.grade == (int)eGrade.President)
			return false;

		if(m_myPlayerInfo.processingWorkCount == 0)
			return false;

		bool check = (m_myPlayerInfo.processingWorkCount % Singleton<GameManager>.instance.etcData.feverTimeCheckNum == 0);
		if(check)
		{
			int random = Random.Range(1, 1001);
			if(random >= 1 && random <= (Singleton<GameManager>.instance.etcData.feverTimePercent * 10))
			{
				return true;
			}
		}

		return false;
	}

	void ShowPromotion()
	{
		string content = LocalizationManager.GetTermTranslation("ScreeningOfPromotion");
		// Experience and the push count reset before the roll, so the same experience cannot
		// trigger a second check. The outcome is decided now, and the popup calls the matching
		// handler when it finishes.
		m_myPlayerInfo.ResetExp();
		Singleton<GameManager>.instance.ResetClickLowRankHardWorkCount();

		PromotionPopup popup = Singleton<PopupManager>.instance.Show<PromotionPopup>();		
		int random = Random.Range(1, 1001);
		// Promotion needs promotionPercent of at least 1 and a roll of 1..1000 no higher than
		// promotionPercent * 10; at 35 that is a 350 in 1000 chance.
		bool isSuccess = ((m_myPlayerInfo.promotionPercent >= 1f) && (random <= (m_myPlayerInfo.promotionPercent * 10))) ? true : false;
		if(isSuccess)
		{			
			popup.Init(content, ShowSuccessPopup);
		}
		else
		{			
			// A failed screening also resets the promotion percent before the failure path runs.
			m_myPlayerInfo.ResetPromotionPercent();
			popup.Init(content, ShowFailPopup);
		}
	}

	// Called at PromotionPopup.cs.
	void ShowSuccessPopup()
	{
		// The old desk's work is read before the grade changes and then moved onto the new desk,
		// which clears itself and restarts work. If no desk exists for the new grade, the current
		// desk is cleared and reloaded instead.
		string workListStr = m_myDesk.GetWorkListStr();
		m_myPlayerInfo.AddGrade(1);
		m_myPlayerInfo.SetSubGrade(eSubGrade.None);

		m_myDesk.Clear();
		if(m_myPlayerInfo.grade <= deskList.Count)
			m_myDesk = deskList[m_myPlayerInfo.grade - 1];
		m_myDesk.Clear();
		m_myDesk.SetWorkListStr(workListStr);
		m_myDesk.DoWork();

		// 캐릭터
		RePositionCharacters();

		// SaveGameData
		Singleton<GameManager>.instance.SaveGameData();

		if(Application.internetReachability != NetworkReachability.NotReachable && GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
			StartCoroutine(MakeScreenshotAndSaveGameData());
		
		PromotionSuccessPopup popup = Singleton<PopupManager>.instance.Show<PromotionSuccessPopup>(true);
		// After AddGrade, grade - 1 is the previous grade. With double severance bought, values
		// are doubled: 1000 and 3000 display as 2000 -> 6000.
		GradeData prevData = Singleton<GameManager>.instance.GetGradeData(m_myPlayerInfo.grade - 1);
		GradeData data = Singleton<GameManager>.instance.GetMyGradeData();

		int prevSeverancePay = (!Singleton<GameManager>.instance.buyDoubleSeverancePay) ? prevData.severancePay : prevData.severancePay * 2;
		int nextSeverancePay = (!Singleton<GameManager>.instance.buyDoubleSeverancePay) ? data.severancePay : data.severancePay * 2;

		string desc = string.Format(LocalizationManager.GetTermTranslation("PromotionSuccessDesc"), LocalizationManager.GetTermTranslation(string.Format("GradeName{0:00}", data.index)));
		desc += "\n";
		desc += (!Singleton<GameManager>.instance.buyDoubleSeverancePay) ? LocalizationManager.GetTermTranslation("SeverancePay") : LocalizationManager.GetTermTranslation("SeverancePayDouble");
		desc += string.Format("{0} -> {1}", prevSeverancePay, nextSeverancePay);
		
		string gradeStr = LocalizationManager.GetTermTranslation(string.Format("GradeDesc{0:00}", data.index));
		popup.Init(LocalizationManager.GetTermTranslation("PromotionSuccessTitle"), desc, gradeStr, data.imgPath);
		popup.SetCloseCallback(ClosePromotionSuccessPopup);

		// Reaching President marks the employer achievement cleared and sends it unless Google
		// Play already confirmed it.
		if(m_myPlayerInfo.grade == (int)eGrade.President)
		{
			Singleton<GameManager>.instance.SetAchievementClear("achievement_im_emplyer", true);
			if(!Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQGw"))
				AchievementClear("achievement_im_emplyer");
		}
	}

	void ClosePromotionSuccessPopup()
	{
		uiTop.Refresh();
		Singleton<GameManager>.instance.SetGameResume();

		// From Manager upward, the auto-help tutorial is offered after closing.
		if(m_myPlayerInfo.grade >= (int)eGrade.Manager)
			Singleton<GameManager>.instance.ShowTutorialPopupAtGameMain((int)eTutorialType.AutoHelp);
	}
	
	void ShowFailPopup()
	{
		// SaveGameData
		Singleton<GameManager>.instance.SaveGameData();

		if(Application.internetReachability != NetworkReachability.NotReachable && GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
			StartCoroutine(MakeScreenshotAndSaveGameData());
		
		// An Intern ends on the first failure. A ContractEmployee ends after
		// contractEmployeeFailCount failures, and any other grade after promotionFailCount; with a
		// limit of 3, the third failure ends. The counter resets when the ending fires.
		if(m_myPlayerInfo.grade == (int)eGrade.Intern)
		{
			ShowGameEnd(eGameEndType.InternFail, 5);
			return;
		}
		else if(m_myPlayerInfo.grade == (int)eGrade.ContractEmployee)
		{
			m_myPlayerInfo.AddPromotionFailCount();
			if(m_myPlayerInfo.promotionFailCount >= Singleton<GameManager>.instance.etcData.contractEmployeeFailCount)
			{
				m_myPlayerInfo.ResetPromotionFailCount();
				ShowGameEnd(eGameEndType.ContractEmployeeFail, 6);
				return;
			}
		}
		else
		{
			m_myPlayerInfo.AddPromotionFailCount();
			if(m_myPlayerInfo.promotionFailCount >= Singleton<GameManager>.instance.etcData.promotionFailCount)
			{
				m_myPlayerInfo.ResetPromotionFailCount();
				ShowGameEnd(eGameEndType.PromotionFail, 7);
				return;
			}
		}
		
		PromotionFailPopup popup = Singleton<PopupManager>.instance.Show<PromotionFailPopup>(true);
		GradeData data = Singleton<GameManager>.instance.GetMyGradeData();
		popup.Init(LocalizationManager.GetTermTranslation("PromotionFailTitle"), LocalizationManager.GetTermTranslation("PromotionFailDesc"), data.imgPath);
		popup.SetCloseCallback(delegate()
		{
			uiTop.Refresh();
			Singleton<GameManager>.instance.SetGameResume();
		});
	}
	#endregion	
	
	#region Common Methods
	void RePositionCharacters()
	{
		// Desk callbacks are attached again because m_myDesk may have changed.
		m_myDesk.SetClickMyDeskCallback(ClickMyDesk);
		m_myDesk.SetRemoveWorkCallback(RemoveWork);

		int myGrade = m_myPlayerInfo.grade;
		foreach(Character character in characterList)
		{
			character.RefreshRankType();
			character.EndEventStory();

			// The colleague at the player's own grade is hidden and reset. If it was being helped,
			// that help is ended first through CheckNoWork so the counter stays balanced.
			if((int)character.grade == myGrade)
			{
				if(character.IsHelpingState())
					CheckNoWork();
				
				character.Reset();
				character.gameObject.SetActive(false);
			}
			else
			{
				character.gameObject.SetActive(true);
			}

			// Only lower grades get the low-rank timer and the sleep, wake-up and push callbacks.
			if((int)character.grade < myGrade)
			{
				character.SetLowRankSetTime();
				character.SetStartSleep(StartSleep);
				character.SetClickWakeUpCallback(AddLowRankWork);
				character.SetClickHardWorkCallback(ClickHardWorkLowRank);
			}
		}

		myCharcter.MoveMyPosition(myGrade);

		employerChar.gameObject.SetActive(false);
		myCharcter.RefreshCharSprite();
	}

	void AddLowRankWork(eGrade grade)
	{
		// A grade beyond the desk list is ignored.
		if((int)grade > deskList.Count)
		{
			return;
		}

		// Waking a lower-rank colleague gives its desk 3 units tagged with the player's grade,
		// starts it, and routes completions to RemoveLowRankWork.
		Desk desk = deskList[(int)grade - 1];
		desk.AddWork((eGrade)m_myPlayerInfo.grade, 3);
		desk.DoWork();
		desk.SetRemoveWorkCallback(RemoveLowRankWork);

		// OverWork is rolled before the cost is taken. The wake-up then costs the grade's
		// lowRankMinusHPAtAddWork HP and closes one help.
		if(m_myPlayerInfo.hp <= 0 && m_myPlayerInfo.currWorkCount > 0)
		{
			bool checkGameEnd = Singleton<GameManager>.instance.CheckGameEnd(eGameEndType.OverWork, 8);
			if(checkGameEnd)
				ShowGameEnd(eGameEndType.OverWork, 8);
		}

		GradeData data = Singleton<GameManager>.instance.GetGradeData(grade);
		Singleton<GameManager>.instance.myPlayerInfo.MinusHP(data.lowRankMinusHPAtAddWork);
		uiTop.Refresh();
		CheckNoWork();
	}
	
	void ShowEventStory(int eventStoryIndex, string charImgPath)
	{
		// Pauses and opens the story; the popup may also end the game through ShowGameEnd.
		Singleton<GameManager>.instance.SetGamePause();

		EventStoryPopup popup = Singleton<PopupManager>.instance.Show<EventStoryPopup>();
		popup.Init(eventStoryIndex, charImgPath, OnClickShowEventStoryOk, OnClickShowEventStoryCancel);
		popup.SetGameEndCallback(ShowGameEnd);
	}

	void OnClickShowEventStoryOk(int eventStoryIndex, string gradeName)
	{		
		// Each accepted reward adds one line to the result, separated by newlines. A None reward
		// replaces everything gathered so far with NoChange.
		m_myPlayerInfo.AddPositiveAnswerCount();

		EventStoryData data = Singleton<GameManager>.instance.GetEventStoryData(eventStoryIndex);

		CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
		string desc = string.Format(LocalizationManager.GetTermTranslation(string.Format("EventStoryOkAnswer{0:00}", data.index)), gradeName);
		string result = string.Empty;

		bool isSNSEvent = false;
		bool isSaveData = false;
		int rankType = data.rankType;
		int count = 0;
		foreach(int rewardType in data.okRewardList.Keys)
		{
			if(count > 0)
				result += "\n";

			float rewardValue = data.okRewardList[rewardType];
			switch((eOkRewardType)rewardType)
			{
				case eOkRewardType.None:
				result = LocalizationManager.GetTermTranslation("NoChange");
				break;
				case eOkRewardType.PromotionPercentUp:
				result += string.Format(LocalizationManager.GetTermTranslation("PromotionPercentUp"), rewardValue);
				Singleton<GameManager>.instance.myPlayerInfo.AddPromotionPercent(rewardValue);
				break;
				case eOkRewardType.PlusMoney:
				result += string.Format(LocalizationManager.GetTermTranslation("PlusMoney"), (int)rewardValue);
				Singleton<GameManager>.instance.myPlayerInfo.AddMoney((int)rewardValue);
				CheckAddMoneyAchievement((int)rewardValue);
				break;
				case eOkRewardType.MinusMoney:
				result += string.Format(LocalizationManager.GetTermTranslation("MinusMoney"), (int)rewardValue);
				Singleton<GameManager>.instance.myPlayerInfo.MinusMoney((int)rewardValue);
				break;
				case eOkRewardType.NoSalaryToPromotion:
				result += LocalizationManager.GetTermTranslation("NoSalaryToPromotion");
				Singleton<GameManager>.instance.SetIsNoMoneyToPromotion(true);
				break;
				case eOkRewardType.PlusHP:
				result += string.Format(LocalizationManager.GetTermTranslation("PlusHP"), (int)rewardValue);
				Singleton<GameManager>.instance.myPlayerInfo.AddHP((int)rewardValue);
				break;
				case eOkRewardType.MinusHP:
				result += string.Format(LocalizationManager.GetTermTranslation("MinusHP"), (int)rewardValue);
				Singleton<GameManager>.instance.myPlayerInfo.MinusHP((int)rewardValue);
				break;
				case eOkRewardType.BuyCar:
				result += LocalizationManager.GetTermTranslation("BuyCar");
				isSaveData = true;
				Singleton<GameManager>.instance.SetHaveCar(true);
				AchievementClear("achievement_gain_car");
				break;
				case eOkRewardType.GetMarried:
				result += LocalizationManager.GetTermTranslation("GetMarried");
				isSaveData = true;
				Singleton<GameManager>.instance.SetGetMarried(true);
				AchievementClear("achievement_get_married");
				break;
				case eOkRewardType.BuyHouse:
				result += LocalizationManager.GetTermTranslation("BuyHouse");
				isSaveData = true;
				Singleton<GameManager>.instance.SetHaveHouse(true);
				AchievementClear("achievement_gain_house");
				break;
				case eOkRewardType.BuyLotto:
				// Random.Range(0, 1001) gives 0..1000, so only 777 wins, a 1 in 1001 chance. The
				// answer text is split on '/': part 0 is the losing text and part 1 the winning
				// text. A win pays rewardValue * 1000, so 50 pays 50000.
				int random = Random.Range(0, 1001);
				string[] descSplit = desc.Split(new char[] {'/'});
				if(random != 777)
				{
					desc = descSplit[0];
					result += string.Format(LocalizationManager.GetTermTranslation("MinusMoney"), (int)rewardValue);
					Singleton<GameManager>.instance.myPlayerInfo.MinusMoney((int)rewardValue);
				}
				else
				{
					isSaveData = true;
					desc = descSplit[1];
					result += string.Format(LocalizationManager.GetTermTranslation("WinLotto"), (int)rewardValue * 1000);
					Singleton<GameManager>.instance.myPlayerInfo.AddMoney((int)rewardValue * 1000);
					Singleton<GameManager>.instance.SetWinLotto(true);
					CheckAddMoneyAchievement((int)rewardValue * 1000);
					AchievementClear("achievement_win_lotto");
				}
				break;
				case eOkRewardType.StudentLoan:
				result += LocalizationManager.GetTermTranslation("StudentLoan");
				isSaveData = true;
				Singleton<GameManager>.instance.SetRepayStudentLoan(true);
				// Rewards marked as one-time remove their story from the pool so it cannot come
				// back.
				Singleton<GameManager>.instance.RemoveEventStoryData(eventStoryIndex);
				AchievementClear("achievement_studentloan_end");
				break;
				case eOkRewardType.GoodIconSNS:
				result += LocalizationManager.GetTermTranslation("GetGoodIcon");
				isSNSEvent = true;
				Singleton<GameManager>.instance.AddGoodIcon(1);
				Singleton<GameManager>.instance.SetGoodIconSNS(true);
				Singleton<GameManager>.instance.RemoveEventStoryData(eventStoryIndex);
				AchievementClear("achievement_gain_good_icon_sns");
				break;
				case eOkRewardType.GoodIconReview:
				result += LocalizationManager.GetTermTranslation("GetGoodIcon");
				// The review reward opens the store page for the game and grants a good icon.
				Application.OpenURL("market://details?id=com.oblefen.EmployeeSurvival_en");
				Singleton<GameManager>.instance.AddGoodIcon(1);
				Singleton<GameManager>.instance.SetGoodIconReview(true);
				Singleton<GameManager>.instance.RemoveEventStoryData(eventStoryIndex);
				AchievementClear("achievement_gain_good_icon_review");
				break;
				case eOkRewardType.MotherLuxuryBag:
				isSaveData = true;
				Singleton<GameManager>.instance.SetMotherLuxuryBag(true);
				Singleton<GameManager>.instance.RemoveEventStoryData(eventStoryIndex);
				break;
				case eOkRewardType.PromotionPercentDown:
				result += string.Format(LocalizationManager.GetTermTranslation("PromotionPercentDown"), rewardValue);
				Singleton<GameManager>.instance.myPlayerInfo.MinusPromotionPercent(rewardValue);
				break;
				case eOkRewardType.ExpUp:
				result += string.Format(LocalizationManager.GetTermTranslation("ExpUp"), (int)rewardValue);
				Singleton<GameManager>.instance.myPlayerInfo.AddExp((int)rewardValue);
				break;
				case eOkRewardType.GoodIconBonus:
				result += LocalizationManager.GetTermTranslation("GoodIconBonus");
				Singleton<GameManager>.instance.AddGoodIcon(1);
				Singleton<GameManager>.instance.SetGoodIconBonus(true);
				Singleton<GameManager>.instance.RemoveEventStoryData(eventStoryIndex);
				AchievementClear("achievement_gain_good_icon_bonus");
				break;
			}

			count++;
		}

		popup.Init(LocalizationManager.GetTermTranslation("Accept"), desc, result);
		// The flags gathered above act only when the result popup closes: the SNS camera, a save,
		// then the Angel roll for this story's rank type.
		popup.SetCloseCallback(delegate()
		{
			Singleton<PopupManager>.instance.Close<EventStoryPopup>();
			uiTop.Refresh();
			Singleton<GameManager>.instance.SetGameResume();

			if(isSNSEvent)
				Singleton<GameManager>.instance.OnClickCamera();
			
			if(isSaveData)
				Singleton<GameManager>.instance.SaveGameData();

			if(CheckSubGradeAngelDevil(eSubGrade.Angel, rankType))
				StartSubGrade(eSubGrade.Angel);
		});
	}

	void OnClickShowEventStoryCancel(int eventStoryIndex, string gradeName)
	{
		EventStoryData data = Singleton<GameManager>.instance.GetEventStoryData(eventStoryIndex);
		string desc = string.Format(LocalizationManager.GetTermTranslation(string.Format("EventStoryCancelAnswer{0:00}", data.index)), gradeName);

		bool isGameEnd = false;
		string result = string.Empty;
		int rankType = data.rankType;
		int count = 0;
		// Refusal rewards are collected the same way as accepted ones, with None replacing the
		// result text.
		foreach(int rewardType in data.cancelRewardList.Keys)
		{
			if(count > 0)
				result += "\n";

			float rewardValue = data.cancelRewardList[rewardType];
			switch((eCancelRewardType)rewardType)
			{
				case eCancelRewardType.None:
				result = LocalizationManager.GetTermTranslation("NoChange");
				break;
				case eCancelRewardType.PromotionPercentDown:
				result += string.Format(LocalizationManager.GetTermTranslation("PromotionPercentDown"), rewardValue);
				Singleton<GameManager>.instance.myPlayerInfo.MinusPromotionPercent(rewardValue);
				break;
				case eCancelRewardType.PlusMoney:
				result += string.Format(LocalizationManager.GetTermTranslation("PlusMoney"), (int)rewardValue);
				Singleton<GameManager>.instance.myPlayerInfo.AddMoney((int)rewardValue);
				CheckAddMoneyAchievement((int)rewardValue);
				break;
				case eCancelRewardType.MinusMoney:
				result += string.Format(LocalizationManager.GetTermTranslation("MinusMoney"), (int)rewardValue);
				Singleton<GameManager>.instance.myPlayerInfo.MinusMoney((int)rewardValue);
				break;
				case eCancelRewardType.GameEnd:
				result += LocalizationManager.GetTermTranslation("GameEnd");
				isGameEnd = true;
				break;
				case eCancelRewardType.PromotionPercentZero:
				// The message shows the promotion percent as it was before it is set to zero.
				result += string.Format(LocalizationManager.GetTermTranslation("PromotionPercentZero"), Singleton<GameManager>.instance.myPlayerInfo.promotionPercent);
				Singleton<GameManager>.instance.myPlayerInfo.SetPromotionPercent(0);
				break;
				case eCancelRewardType.MinusHP:
				result += string.Format(LocalizationManager.GetTermTranslation("MinusHP"), (int)rewardValue);
				Singleton<GameManager>.instance.myPlayerInfo.MinusHP((int)rewardValue);
				break;
				case eCancelRewardType.PromotionPercentUp:
				result += string.Format(LocalizationManager.GetTermTranslation("PromotionPercentUp"), rewardValue);
				Singleton<GameManager>.instance.myPlayerInfo.AddPromotionPercent(rewardValue);
				break;
			}

			count++;
		}

		// A GameEnd reward skips the refusal popup. The story closes and EventStoryFail is rolled
		// with the story index, and the game resumes if it does not fire.
		if(isGameEnd)
		{
			Singleton<PopupManager>.instance.Close<EventStoryPopup>();
			uiTop.Refresh();
			bool checkGameEnd = Singleton<GameManager>.instance.CheckGameEnd(eGameEndType.EventStoryFail, eventStoryIndex);
			if(checkGameEnd)
			{
				ShowGameEnd(eGameEndType.EventStoryFail, eventStoryIndex);
			}
			else
			{
				Singleton<GameManager>.instance.SetGameResume();
			}
		}
		else
		{
			CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
			popup.Init(LocalizationManager.GetTermTranslation("Refusal"), desc, result);
			popup.SetCloseCallback(delegate()
			{
				Singleton<PopupManager>.instance.Close<EventStoryPopup>();
				Singleton<GameManager>.instance.SetGameResume();

				// The Devil roll happens only after the refusal popup closes.
				if(CheckSubGradeAngelDevil(eSubGrade.Devil, rankType))
					StartSubGrade(eSubGrade.Devil);
			});
			uiTop.Refresh();
		}
	}

	void ShowShopPopup()
	{
		// The shop pauses the game until it closes. Its refresh callback runs the money check with
		// 0 added, so it never submits to the leaderboard.
		Singleton<GameManager>.instance.SetGamePause();

		ShopPopup popup = Singleton<PopupManager>.instance.Show<ShopPopup>(true);
		popup.SetUITopRefreshCallback(delegate()
		{
			uiTop.Refresh();
			CheckAddMoneyAchievement(0);
		});
		popup.SetAchievementClearCallback(AchievementClear);
		// Removing ads hides the ad object and, if a banner exists, hides and destroys it.
		popup.SetRemoveADCallback(delegate() { ADObj.SetActive(false); if(m_bottomAD != null) { m_bottomAD.Hide(); SA_Singleton<AndroidAdMobController>.instance.DestroyBanner(m_bottomAD.id); } });
		popup.SetCheckAddMoneyAchievementCallback(CheckAddMoneyAchievement);
		popup.SetCloseCallback(delegate()
		{
			Singleton<GameManager>.instance.SetGameResume();
		});
	}
	
	string GetWorListStr()
	{
		// After an ending, an empty string is returned, so saves from then on hold no desk work.
		if(Singleton<GameManager>.instance.isGameEnd)
			return string.Empty;

		string workListStr = string.Empty;
		// Non-empty desk strings are joined with '&' in desk order; desks giving A and B produce
		// "A&B". SetWorkListStr splits on the same separator.
		for(int i = 0; i < deskList.Count; i++)
		{
			Desk desk = deskList[i];
			string str = desk.GetWorkListStr();
			if(!string.IsNullOrEmpty(str))
			{
				if(!string.IsNullOrEmpty(workListStr))
					workListStr += "&";
				workListStr += str;
			}
		}
		
		return workListStr;
	}

	void SetWorkListStr()
	{
		// Save 된 worListStr 로 Desk 에 워크 리스트 재구성
		string workListStr = Singleton<GameManager>.instance.workListStr;
		// An empty saved string leaves every desk untouched.
		if(string.IsNullOrEmpty(workListStr))
			return;

		string[] workStr = workListStr.Split(new char[] { '&' });
		foreach(string str in workStr)
		{
			// The first comma field of each piece is the 1-based grade, and the whole piece goes
			// to that grade's desk, which starts working.
			string[] deskStr = str.Split(new char[] { ',' });
			string gradeStr = deskStr[0];
			int grade = int.Parse(gradeStr);
			deskList[grade - 1].SetWorkListStr(str);
			deskList[grade - 1].DoWork();
		}
	}
	
	void CharactersInit()
	{
		for(int i = 0; i < characterList.Count; i++)
		{
			Character character = characterList[i];
			Desk desk = deskList[i];
			// A lower-grade colleague whose desk holds work starts Working and reports completions
			// to RemoveLowRankWork. Everyone else starts StandBy.
			if(desk.m_workCount > 0 && (int)character.grade < m_myPlayerInfo.grade)
			{
				character.Init(Character.eState.Working);
				desk.SetRemoveWorkCallback(RemoveLowRankWork);
			}
			else
			{
				character.Init(Character.eState.StandBy);
			}

			// Every colleague gets help, game-end and stopped-work callbacks, whatever its grade.
			character.SetStartHelp(StartHelp);
			character.SetClickHelpCallback(ClickHelp);
			character.SetGameEndCallback(ShowGameEnd);

			character.SetNotWorkCallback(CheckNotWork);
		}
	}

	// Called at UIBottom,cs, ShopPopup.cs
	void AchievementClear(string id)
	{
		// Nothing is sent unless connected and online. After unlocking the given id, every linked
		// achievement whose GameManager flag is set but not yet reported OK is unlocked again.
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED && Application.internetReachability != NetworkReachability.NotReachable)
		{
			SA_Singleton<GooglePlayManager>.instance.UnlockAchievement(id);

			// 연계되는 업적은 따로 처리함.
			if(Singleton<GameManager>.instance.checkCompanySecretSpillEvent && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQCA"))
				SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_employers_secret");
			if(Singleton<GameManager>.instance.repayStudentLoan && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQEw"))
				SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_studentloan_end");
			if(Singleton<GameManager>.instance.goodIconSNS && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQFA"))
				SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_gain_good_icon_sns");
			if(Singleton<GameManager>.instance.goodIconReview && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQFQ"))
				SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_gain_good_icon_review");
			if(Singleton<GameManager>.instance.goodIconBonus && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQFg"))
				SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_gain_good_icon_bonus");
			if(Singleton<GameManager>.instance.haveCar && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQFw"))
				SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_gain_car");
			if(Singleton<GameManager>.instance.getMarried && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQGA"))
				SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_get_married");
			if(Singleton<GameManager>.instance.haveHouse && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQGQ"))
				SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_gain_house");
			if(Singleton<GameManager>.instance.winLotto && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQGg"))
				SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_win_lotto");
			if(Singleton<GameManager>.instance.IsClearAchievement("achievement_im_emplyer") && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQGw"))
				SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_im_emplyer");
			if(Singleton<GameManager>.instance.buyDoubleSeverancePay && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQHA"))
				SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_thank_you_for_payment");
			if(Singleton<GameManager>.instance.buyNoAD && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQHA"))
				SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_thank_you_for_payment");
		}
	}

	void CheckAddMoneyAchievement(int addMoney)
	{
		// Nothing happens unless current money has reached the recorded high, and that high is
		// then raised.
		if(m_myPlayerInfo.money < m_myPlayerInfo.highMoney)
			return;

		m_myPlayerInfo.SetHighMoney(m_myPlayerInfo.money);

		// Each money achievement cleared in GameManager but not yet reported OK is sent again.
		if(Singleton<GameManager>.instance.IsClearAchievement("achievement_earn_money4") && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQEg"))
			AchievementClear("achievement_earn_money4");
		if(Singleton<GameManager>.instance.IsClearAchievement("achievement_earn_money3") && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQEQ"))
			AchievementClear("achievement_earn_money3");
		if(Singleton<GameManager>.instance.IsClearAchievement("achievement_earn_money2") && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQEA"))
			AchievementClear("achievement_earn_money2");
		if(Singleton<GameManager>.instance.IsClearAchievement("achievement_earn_money1") && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQDw"))
			AchievementClear("achievement_earn_money1");

		// LeaderBoard Money Ranking Send
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED && Application.internetReachability != NetworkReachability.NotReachable && addMoney >= 10)
			SA_Singleton<GooglePlayManager>.instance.SubmitScore("leaderboard_money_ranking", m_myPlayerInfo.money);
	}
	#endregion

	#region GoogleMobileAd Methods
	// Called when Achievements Updated.
	void OnAchievementUpdated(GP_GamesResult result)
	{
		// Stores, per achievement id, whether Google Play reported OK. That is the flag the resend
		// checks in this class read.
		if(result.response == GP_GamesResponseCode.OK)
			Singleton<GameManager>.instance.SetAchievementUpdateOk(result.achievementId, true);
		else
			Singleton<GameManager>.instance.SetAchievementUpdateOk(result.achievementId, false);

		Debug.Log("GameMain:: OnAchievementUpdated - Achievement Updated. Id: " + result.response.ToString() + "\n status: " + result.achievementId);
	}

	// Called when Scores Submitted.
	void OnScoreSubmited(GP_GamesResult result)
	{
		Debug.Log("GameMain:: OnScoreSubmited - Score Submit Result for leaderboard " + result.leaderboardId + " :" + result.message);
	}

	/// <summary>
	/// GooglePlay saved game. Make Screenshot And SaveData.
	/// </summary>
	/// <returns>The screenshot and save game data.</returns>
	IEnumerator MakeScreenshotAndSaveGameData()
	{
		// ReadPixels reads the rendered frame, so the coroutine waits for the end of the frame.
		// Only the 10 by 10 pixels at the bottom-left corner are copied.
		yield return new WaitForEndOfFrame();

		Texture2D Screenshot = new Texture2D(10, 10, TextureFormat.RGB24, false);
		Screenshot.ReadPixels(new Rect(0, 0, 10, 10), 0, 0);
		Screenshot.Apply();

		// For Test.
		long TotalPlayedTime = 20000;
		// The snapshot name gets a random suffix from 1 to 280, and the description carries the
		// local time.
		string currentSaveName = "snapshotTemp-" + Random.Range(1, 281).ToString();
		string description = "Modified data at: " + System.DateTime.Now.ToString("MM/dd/yyyy H:mm:ss");

		// Init GooglePlaySavedGamesManager Event Listener
		GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;

		// The result handler is hooked just before the snapshot is created. The texture is
		// destroyed right after the call.
		SA_Singleton<GooglePlaySavedGamesManager>.instance.CreateNewSnapshot(currentSaveName, description, Screenshot, Singleton<GameManager>.instance.GetSaveGameDataJSONStr(), TotalPlayedTime);
		
		Destroy(Screenshot);
	}

	/// <summary>
	/// GooglePlay saved game.
	/// </summary>
	void ActionGameSaveResult(GP_SpanshotLoadResult result)
	{
		// Clear GooglePlaySavedGamesManager Event Listener
		GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;

		// The handler unhooks itself before the null check, so it is removed even when the result
		// is null.
		if(result == null)
			return;
	
		Debug.Log("GameMain:: ActionGameSaveResult - ActionGameSaveResult: " + result.message + ", isSuccess: " + result.isSuccess);
	}

	// Events
	void OnInterstitialLoaded()
	{
		Debug.Log("GameMain:: OnInterstitialLoaded - ");
	}

	void OnInterstitialOpened()
	{
		Debug.Log("GameMain:: OnInterstitialOpened - ");
	}

	void OnInterstitialClosed()
	{
		Debug.Log("GameMain:: OnInterstitialClosed - ");

		// The requester's success popup is shown: part-time job or adventure reward, and nothing
		// for Retirement. The stored type then returns to None.
		switch(m_currPopupADType)
		{
			case ePopupADType.Retirement:
			break;
			
			case ePopupADType.PartTimeJob:
			uiBottom.ShowPartTimeJobSuccessPopup();
			break;
			
			case ePopupADType.Adventure:
			uiBottom.ShowAdventureADSuccessPopup();
			break;
		}

		m_currPopupADType = ePopupADType.None;

		// While the current banner has loaded, it is kept.
		if(m_isLoadBottomAD)
			return;
	
		// Otherwise the old banner is hidden and destroyed in either branch. A new one is created
		// with only the loaded and failed events hooked, so the opened, closed and
		// left-application handlers no longer fire for it.
		if(SA_Singleton<AndroidAdMobController>.instance.IsInited)
		{
			if(!SA_Singleton<AndroidAdMobController>.instance.BannersUunitId.Equals(BANNERS_UNITY_ID))
				SA_Singleton<AndroidAdMobController>.instance.SetBannersUnitID(BANNERS_UNITY_ID);
			if(!SA_Singleton<AndroidAdMobController>.instance.InterstisialUnitId.Equals(INTERSTITIAL_UNITY_ID))
				SA_Singleton<AndroidAdMobController>.instance.SetInterstisialsUnitID(INTERSTITIAL_UNITY_ID);
			
			if(m_bottomAD != null)
			{
				m_bottomAD.Hide();
				SA_Singleton<AndroidAdMobController>.instance.DestroyBanner(m_bottomAD.id);
			}
			
			m_bottomAD = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.BANNER);
			m_bottomAD.OnLoadedAction += OnLoadedAction;
			m_bottomAD.OnFailedLoadingAction += OnFailedLoadingAction;
			m_bottomAD.Show();
		}
		else
		{
			SA_Singleton<AndroidAdMobController>.instance.Init(BANNERS_UNITY_ID, INTERSTITIAL_UNITY_ID);
			
			if(m_bottomAD != null)
			{
				m_bottomAD.Hide();
				SA_Singleton<AndroidAdMobController>.instance.DestroyBanner(m_bottomAD.id);
			}
			
			m_bottomAD = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.BANNER);
			m_bottomAD.OnLoadedAction += OnLoadedAction;
			m_bottomAD.OnFailedLoadingAction += OnFailedLoadingAction;
			m_bottomAD.Show();
		}
	}

	void OnInterstitialFailedLoading()
	{
		Debug.Log("GameMain:: OnInterstitialFailedLoading - ");
		
		// A failed load for Retirement stays silent. Any other type pauses the game and shows a
		// network popup that resumes on close.
		if(m_currPopupADType == ePopupADType.Retirement)
		{
			return;
		}
		
		Singleton<GameManager>.instance.SetGamePause();	
		CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
		popup.Init(LocalizationManager.GetTermTranslation("Networks"), LocalizationManager.GetTermTranslation("NetworkConnectionIsUnstable"));
		popup.SetCloseCallback(delegate() { Singleton<GameManager>.instance.SetGameResume(); });
	}

	void OnInterstitialLeftApplication()
	{
		Debug.Log("GameMain:: OnInterstitialLeftApplication - ");
	}
	
	void OnLoadedAction(GoogleMobileAdBanner banner)
	{
		Debug.Log("GameMain:: OnLoadedAction - ");
		// A loaded banner tells OnInterstitialClosed to leave it in place.
		m_isLoadBottomAD = true;
	}
	
	void OnFailedLoadingAction(GoogleMobileAdBanner banner)
	{
		Debug.Log("GameMain:: OnFailedLoadingAction - ");
		// A failed banner load makes the next interstitial close recreate the banner.
		m_isLoadBottomAD = false;
	}
	
	void OnOpenedAction(GoogleMobileAdBanner banner)
	{
		Debug.Log("GameMain:: OnOpenedAction - ");
	}
	
	void OnClosedAction(GoogleMobileAdBanner banner)
	{
		Debug.Log("GameMain:: OnClosedAction - ");
	}
	
	void OnLeftApplicationAction(GoogleMobileAdBanner banner)
	{
		Debug.Log("GameMain:: OnLeftApplicationAction - ");
	}
	#endregion
}
