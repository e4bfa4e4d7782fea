/*
 * Runs the bottom menu bar of the game: the part-time job, adventure, collection and upgrade
 * buttons, the popups each one opens, and the rewards granted when those flows finish. Each button
 * handler pauses the game through GameManager and opens a popup via PopupManager. Most handlers
 * also register a close callback that resumes the game and, for adventure and part-time job,
 * clears a double-click guard flag. Rewards come from a rewarded video (Unity Ads when
 * GameManager.switchADNum is 1, AdColony otherwise), directly when the no-ad item is owned, or,
 * for adventure refills, from a Google Play in-app purchase that is consumed before attempts are
 * restored. Outside systems are reached only through delegates stored by the Set...Callback
 * methods, and each such call is null-checked. Refresh re-reads GameManager and PlayerInfo to
 * update the badges, and re-arms one-shot Invoke timers that call Refresh again when a charge time
 * comes due.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class UIBottom : MonoBehaviour
{ 
    /// <summary>
    /// Game id passed to Advertisement.Initialize, both in Awake and again in the click handlers
    /// when a Unity Ads video is not ready and the SDK reports it is not initialized.
    /// </summary>
    private const string UNITY_ADS_ID               = "YOUR_UNITY_ADS_GAME_ID";

    /// <summary>
    /// App id used together with the zone id in every AdColony.Configure call: in Awake and in both
    /// ad click handlers when no rewarded video is available.
    /// </summary>
    private const string ADCOLONY_ADS_APP_ID        = "YOUR_ADCOLONY_APP_ID";
    /// <summary>
    /// The single zone used for Configure, IsV4VCAvailable and ShowV4VC, so part-time job and
    /// adventure rewards share one AdColony zone.
    /// </summary>
    private const string ADCOLONY_ADS_ZONE_ID       = "YOUR_ADCOLONY_ZONE_ID";
    // 다른 팝업을 띄웠다가 복귀하는 경우를 고려해서...
    private ePopupADType m_currPopupADType          = ePopupADType.None;
    
    // 레이블
    public UILabel btnPartTimeJobLabel;
    /// <summary>
    /// Only Start assigns these label texts in this class, from localization terms looked up once.
    /// </summary>
    public UILabel btnAdventureLabel;
    public UILabel btnCollectionLabel;
    public UILabel btnUpgradeLabel;
    
    /// <summary>
    /// Active only while the player has adventure attempts left; Refresh sets its sprite name from
    /// the count padded to two digits.
    /// </summary>
    public UISprite m_btnCountImg;                  // 모험(광고 보고)
    /// <summary>
    /// Collection badge, toggled in Refresh from GameManager.IsExistMyRetirementNew.
    /// </summary>
    public UISprite m_btnCollectionNewImg;
    /// <summary>
    /// Part-time job badge, active whenever GameManager.isCheckPartTimeJobTime is false right after
    /// Refresh calls CheckPartTimeJobChargeTime.
    /// </summary>
    public UISprite m_btnPartTimeJopNewImg;         // 알바
    
    /// <summary>
    /// Released by each close callback of the three popups OnClickAdventure can open, and also by
    /// ClickBuyAdventureCount, ClickAdventureAD and ShowAdventurePopup, so the guard drops as soon
    /// as the user picks an option in a popup.
    /// </summary>
    private bool m_isClickAdventure                 = false;    // 모험 버튼 클릭한 여부 : 모험 버튼 연속 클릭 방지용
    /// <summary>
    /// Released only in the close callback that OnClickPartTimeJob registers on the
    /// PartTimeJobPopup.
    /// </summary>
    private bool m_isClickPartTimeJob               = false;    // 알바 버튼 클릭한 여부 : 알바 버튼 연속 클릭 방지용
    
    /// <summary>
    /// True while an Invoke of CheckAdventureTime is pending, so the frequent Refresh calls
    /// schedule at most one; CheckAdventureTime clears it when the timer fires.
    /// </summary>
    private bool m_startAdventureTimeLoop           = false;    // AdventureTimeLoop 시작하였는지 여부
    /// <summary>
    /// Same role as the adventure flag, for the pending Invoke of CheckPartTimeJobTime.
    /// </summary>
    private bool m_startPartTimeJobTimeLoop         = false;    // PartTimeJobTimeLoop 시작하였는지 여부
    
    /// <summary>
    /// Set by ClickBuyAdventureCount; cleared when OnClickAdventure opens the charge popup, when
    /// the disconnected branch shows its login prompt, and after a successful consume in
    /// OnProductConsumed.
    /// </summary>
    private bool m_isClickBuyAdventureCount         = false;    // 모험 시도 카운트 구입 버튼 클릭한 여부 : 모험 시도 카운트 구입 버튼 연속 클릭 방지용
    
    /// <summary>
    /// Incremented once per granted part-time job reward, separately from
    /// PlayerInfo.AddPartTimeJobCount; it starts at zero with each new instance, and EndPartTimeJob
    /// tests it against the PartTimeJobKing checkNum.
    /// </summary>
    private int m_currPartTimeJobCount              = 0;        // 알바 총 횟수 : 조건 비교용
    
    /// <summary>
    /// Taken from GameManager in Start; Refresh and the click handlers dereference it, so they
    /// depend on Start having run first.
    /// </summary>
    private PlayerInfo m_myPlayerInfo               = null;
    
    /// <summary>
    /// Receives an end type and an index; called with TwoJob and 15 from EndPartTimeJob, and with
    /// AdventureFail and the adventure index when a failed adventure ends the game.
    /// </summary>
    private GameEndCallback             m_gameEndCallback               = null;
    /// <summary>
    /// Called after money, experience, cooldown or upgrade changes so the owner can redraw the top
    /// bar.
    /// </summary>
    private UITopRefreshCallback        m_UITopRefreshCallback          = null;
    /// <summary>
    /// Receives an achievement id once GameManager reports it cleared but not yet updated.
    /// </summary>
    private AchievementClearCallback    m_AchievementClearCallback      = null;
    /// <summary>
    /// Called with the reward kind when no video can be shown right away; what happens next is up
    /// to the owner.
    /// </summary>
    private ShowADCallback              m_showADCallback                = null;
    /// <summary>
    /// Given an amount of money that was just added, for a separate achievement check.
    /// </summary>
    private CheckAddMoneyAchievementCallback 
                                        m_checkAddMoneyAchievementCallback = null;
    /// <summary>
    /// Given PartTimeJobKing when the random roll in EndPartTimeJob succeeds.
    /// </summary>
    private StartSubGradeCallback       m_startSubGradeCallback         = null;

    /// <summary>
    /// Set in OnClickPartTimeJob and set back to null by each close callback that closes the
    /// PartTimeJobPopup type, so other methods null-check it before hiding it.
    /// </summary>
    private PartTimeJobPopup            m_partTimeJobPopup              = null;
    /// <summary>
    /// Set when OnClickAdventure opens the charge popup; ad, purchase and error paths hide it and
    /// later close it by type and null it.
    /// </summary>
    private AdventureChargePopup        m_adventureChargePopup          = null;

    /// <summary>
    /// Runs before Start; both ad SDKs are skipped when the no-ad item is owned, and the AdColony
    /// events subscribed here are released in OnDestroy.
    /// </summary>
    private void Awake()
    {
        //광고 관련
        if(Advertisement.isSupported && !Singleton<GameManager>.instance.buyNoAD)
        {
            //광고 사전 로드
            Advertisement.allowPrecache = true;
            
            //광고 지원 플랫폼이면, 광고 초기화
            Advertisement.Initialize(UNITY_ADS_ID, false);
        }
        else
        {
            // Also reached on supported platforms when buyNoAD is true, since both conditions
            // share this else.
            Debug.Log("UIBottom:: Awake - Platform not supported");
        }

        // AdColony setup does not depend on Advertisement.isSupported; only the no-ad flag gates
        // it.
        if(!Singleton<GameManager>.instance.buyNoAD)
        {
            // GameManager.bundleVersion is handed to AdColony as the app version.
            AdColony.Configure(Singleton<GameManager>.instance.bundleVersion, ADCOLONY_ADS_APP_ID, ADCOLONY_ADS_ZONE_ID);

            //Listen for ad start events
            AdColony.OnVideoStarted += OnVideoStarted;

            //Listen for ad end events
            AdColony.OnVideoFinished += OnVideoFinished;

            // This handler only sends the IAP notification; the reward itself is granted from
            // OnV4VCResult.
            AdColony.OnVideoFinishedWithInfo += OnVideoFinishedWithInfo;

            //// v4vc
            AdColony.OnV4VCResult += OnV4VCResult;

            ////광고 Availability
            AdColony.OnAdAvailabilityChange += OnAdAvailabilityChange;
        }
    }
    
    // Use this for initialization
    void Start()
    {
        // Must be set before the Refresh call below, which reads numOfPossibleAdventure through
        // it.
        m_myPlayerInfo = Singleton<GameManager>.instance.myPlayerInfo;

        // 레이블
        btnPartTimeJobLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("PartTimeWork", false);
        btnAdventureLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Adventure", false);
        btnCollectionLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Collection", false);
        btnUpgradeLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Upgrade", false);
        
        // The first Refresh also arms the charge-time Invoke loops if GameManager already has
        // cooldowns pending from saved data.
        Refresh();
    }

    /// <summary>
    /// AdColony's events are static, so without these removals a destroyed instance would stay
    /// subscribed and keep receiving calls.
    /// </summary>
    void OnDestroy()
    {
        // Removes unconditionally; in C#, removing a handler that was never added (the buyNoAD
        // case) has no effect.
        AdColony.OnVideoStarted -= OnVideoStarted;
        AdColony.OnVideoFinished -= OnVideoFinished;
        AdColony.OnVideoFinishedWithInfo -= OnVideoFinishedWithInfo;
        AdColony.OnV4VCResult -= OnV4VCResult;
        AdColony.OnAdAvailabilityChange -= OnAdAvailabilityChange;
    }

    /// <summary>
    /// Each setter only stores the delegate, so a later call replaces the earlier one instead of
    /// adding to it.
    /// </summary>
    public void SetGameEndCallback(GameEndCallback callback)
    {
        m_gameEndCallback = callback;
    }

    public void SetUITopRefreshCallback(UITopRefreshCallback callback)
    {
        m_UITopRefreshCallback = callback;
    }

    public void SetAchievementClearCallback(AchievementClearCallback callback)
    {
        m_AchievementClearCallback = callback;
    }
    
    public void SetShowADCallback(ShowADCallback callback)
    {
        m_showADCallback = callback;
    }

    public void SetCheckAddMoneyAchievementCallback(CheckAddMoneyAchievementCallback callback)
    {
        m_checkAddMoneyAchievementCallback = callback;
    }

    public void SetStartSubGradeCallback(StartSubGradeCallback callback)
    {
        m_startSubGradeCallback = callback;
    }

    // 버튼이벤트
    // 버튼이벤트-모험 버튼 클릭
    public void OnClickAdventure()
    {
        // Fever time blocks every menu button before the click sound, so a blocked tap makes no
        // sound.
        if(Singleton<GameManager>.instance.isFeverTime == true)
        {
            return;
        }

        SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);

        // Checked after the sound, so repeated taps still click but open nothing until the guard
        // is released.
        if(m_isClickAdventure == true)
        {
            return;
        }
        m_isClickAdventure = true;
        
        string title = I2.Loc.LocalizationManager.GetTermTranslation("Adventure", false);
        
        // Pausing before the branch means each of the three popups below must resume in its close
        // callback.
        Singleton<GameManager>.instance.SetGamePause();
        // Intern grade cannot adventure; it gets an informational popup only.
        if(m_myPlayerInfo.grade == (int)eGrade.Intern)
        {
            // 모험 팝업 :: 팝업 닫을 시 게임 재시작
            CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>();
            string desc = I2.Loc.LocalizationManager.GetTermTranslation("AdventureNotAvailable", false);
            popup.Init(title, desc);
            popup.SetCloseCallback( delegate() 
                                    { m_isClickAdventure = false; 
                                        Singleton<GameManager>.instance.SetGameResume();
                                    } );
        }
        else if(m_myPlayerInfo.numOfPossibleAdventure > 0)
        {
            // 모험 팝업 :: 팝업 닫을 시 게임 재시작
            AdventureConfirmPopup popup = Singleton<PopupManager>.instance.Show<AdventureConfirmPopup>();
            // Confirming runs ShowAdventurePopup, which spends one attempt; the confirm popup
            // stays open underneath and is closed later by the result popup's close callback.
            popup.Init( title,
                        delegate () { ShowAdventurePopup(); } );
            popup.SetCloseCallback( delegate() 
                                    { m_isClickAdventure = false; 
                                      Singleton<GameManager>.instance.SetGameResume();
                                    } );
        }
        else
        {
            //다른 팝업 연거 예방차 초기화...
            m_isClickBuyAdventureCount  = false;
            // No attempts left: the charge popup offers a purchase, a video ad, and gets Refresh
            // as its refresh hook; the reference is kept so ad and purchase results can hide or
            // close it.
            m_adventureChargePopup      = Singleton<PopupManager>.instance.Show<AdventureChargePopup>();
            m_adventureChargePopup.Init(  title,
                                        delegate() { ClickBuyAdventureCount(); },
                                        delegate() { ClickAdventureAD(); },
                                        Refresh
                                    );
            m_adventureChargePopup.SetCloseCallback( delegate() 
                                    { m_isClickAdventure = false; 
                                        Singleton<GameManager>.instance.SetGameResume();
                                    } );
        }
        
        // Called after whichever popup the branch opened.
        Singleton<GameManager>.instance.ShowTutorialPopupAtOhers(5);
    }

    // 버튼이벤트-강화 버튼 클릭
    public void OnClickUpgrade()
    {
        if(Singleton<GameManager>.instance.isFeverTime == true)
        {
            return;
        }

        SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);
        
        // Upgrade and collection have no click guard, unlike adventure and part-time job.
        Singleton<GameManager>.instance.SetGamePause();
        
        UpgradePopup popup  = Singleton<PopupManager>.instance.Show<UpgradePopup>();
        // The lambda reads the field when invoked, so a top-bar callback set after this popup
        // opened is still used.
        popup.SetUITopRefreshCallback(delegate() 
                                    { if(m_UITopRefreshCallback != null){ m_UITopRefreshCallback(); } });
        popup.SetCloseCallback(delegate() { Singleton<GameManager>.instance.SetGameResume(); });

        Singleton<GameManager>.instance.ShowTutorialPopupAtOhers(3);
    }

    // 버튼이벤트-열전 버튼 클릭
    public void OnClickCollection()
    {
        if(Singleton<GameManager>.instance.isFeverTime == true)
        {
            return;
        }
        
        SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);
        
        Singleton<GameManager>.instance.SetGamePause();
        
        CollectionPopup popup = Singleton<PopupManager>.instance.Show<CollectionPopup>();
        // Passing Refresh lets the collection popup redraw this bar, for example the collection
        // badge.
        popup.SetUIBottomRefreshCallback(Refresh);
        popup.SetCloseCallback(delegate() 
                                {   Singleton<GameManager>.instance.SetGameResume(); });
        
        Singleton<GameManager>.instance.ShowTutorialPopupAtOhers(6);
    }

    // 버튼이벤트-알바 버튼 클릭
    public void OnClickPartTimeJob()
    {
        if(Singleton<GameManager>.instance.isFeverTime == true)
        {
            return;
        }
        
        SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);

        // 알바 버튼 연속 클릭 방지
        if(m_isClickPartTimeJob == true)
        {
            return;
        }
        m_isClickPartTimeJob = true;
        
        // Updates GameManager's part-time cooldown state before the popup is shown.
        Singleton<GameManager>.instance.CheckPartTimeJobChargeTime();

        Singleton<GameManager>.instance.SetGamePause();

        // 알바 확인
        {
            // The popup's OK runs ClickOKPartTimeJob; closing it releases the click guard and
            // resumes the game.
            m_partTimeJobPopup = Singleton<PopupManager>.instance.Show<PartTimeJobPopup>();
            m_partTimeJobPopup.Init(delegate () { ClickOKPartTimeJob(); } );
            m_partTimeJobPopup.SetCloseCallback( delegate() 
                                    { m_isClickPartTimeJob = false; 
                                        Singleton<GameManager>.instance.SetGameResume();
                                    } );
        }

        Singleton<GameManager>.instance.ShowTutorialPopupAtOhers(4);
    }

    /// <summary>
    /// Grants the part-time job reward, after a finished video or directly when buyNoAD is set. It
    /// restarts the cooldown, marks it active, then only hides the job popup so that EndPartTimeJob
    /// can close it when the result popup closes.
    /// </summary>
    public void ShowPartTimeJobSuccessPopup()
    {
        Singleton<GameManager>.instance.SetPartTimeJobChargeTime();
        Singleton<GameManager>.instance.SetIsCheckPartTimeJobTime(true);
        if(m_partTimeJobPopup != null) { m_partTimeJobPopup.Hide(); }
        
        // Integer Random.Range excludes its max, so this gives 1 to 5; a 1 means a 1-in-5 chance
        // of experience instead of money, and only from Senior grade up.
        int randNumber  = Random.Range(1, 6);
        if(randNumber == 1 && m_myPlayerInfo.grade >= (int)eGrade.Senior)
        {
            // 혹시 ... 병사이외에, 계급별 경험치 차이도 둘지 모르니까...
            GradeData gradeItem = Singleton<GameManager>.instance.GetMyGradeData();
            Singleton<GameManager>.instance.myPlayerInfo.AddExp(gradeItem.partTimeJobRewardExp);
            CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>();
            string title = I2.Loc.LocalizationManager.GetTermTranslation("PartTimeJobRewardExpTitle", false);
            string desc = I2.Loc.LocalizationManager.GetTermTranslation("PartTimeJobRewardExpDesc", false);
            // The reward amount is appended directly after the localized prefix text.
            string subDesc = I2.Loc.LocalizationManager.GetTermTranslation("PartTimeJobRewardExpSubDesc", false) + gradeItem.partTimeJobRewardExp;
            popup.Init(title, desc, subDesc);
            popup.SetCloseCallback( delegate() { EndPartTimeJob(); } );
        }
        else
        {
            // The +1 makes the configured max inclusive: with min 100 and max 150 the roll is 100
            // to 150.
            int rewardMoney         = Random.Range(Singleton<GameManager>.instance.etcData.partTimeJobRewardMin, 
                                                Singleton<GameManager>.instance.etcData.partTimeJobRewardMax+1);
            CommonPopup popup       = Singleton<PopupManager>.instance.Show<CommonPopup>();
            
            // PartTimeJobKing adds a flat 200 to the roll and shows it as " (+200)": a roll of 120
            // credits 320.
            if(m_myPlayerInfo.subGrade == eSubGrade.PartTimeJobKing)
            {
                string title        = I2.Loc.LocalizationManager.GetTermTranslation("PartTimeJobRewardMoneyTitle", false);
                string desc         = I2.Loc.LocalizationManager.GetTermTranslation("PartTimeJobRewardMoneyDesc", false);
                string subDesc      = I2.Loc.LocalizationManager.GetTermTranslation("PartTimeJobRewardMoneySubDesc", false) + rewardMoney + " (+200)";
                popup.Init(title, desc, subDesc);

                Singleton<GameManager>.instance.myPlayerInfo.AddMoney(rewardMoney + 200);
            }
            else
            {
                string title        = I2.Loc.LocalizationManager.GetTermTranslation("PartTimeJobRewardMoneyTitle", false);
                string desc         = I2.Loc.LocalizationManager.GetTermTranslation("PartTimeJobRewardMoneyDesc", false);
                string subDesc      = I2.Loc.LocalizationManager.GetTermTranslation("PartTimeJobRewardMoneySubDesc", false) + rewardMoney;
                popup.Init(title, desc, subDesc);

                Singleton<GameManager>.instance.myPlayerInfo.AddMoney(rewardMoney);
            }
            
            // Closing the result runs EndPartTimeJob, which closes the hidden job popup and
            // performs the end-of-game, title and achievement checks.
            popup.SetCloseCallback( delegate() { EndPartTimeJob(); } );

            // 또 하거나 중간 저장 시, 알바 버튼 초기화되었다가 복구되므로, 미리 저장...
            Singleton<GameManager>.instance.SaveGameData();
        }

        // Relies on SetIsCheckPartTimeJobTime(true) above; StartCheckPartTimeJobTimeLoop returns
        // early while that flag is false.
        StartCheckPartTimeJobTimeLoop();
        
        // Incremented before the user closes the result popup, so EndPartTimeJob sees the new
        // count in its modulo check.
        m_currPartTimeJobCount++;
        m_myPlayerInfo.AddPartTimeJobCount(1);
    }

    /// <summary>
    /// Starts the ad charge cooldown and hides the charge popup. The attempt is added only when the
    /// success popup closes; that callback also closes the charge popup, forgets it and refreshes.
    /// </summary>
    public void ShowAdventureADSuccessPopup()
    {
        Singleton<GameManager>.instance.SetAdventureADChargeTime();
        Singleton<GameManager>.instance.SetIsCheckAdventureADTime(true);
        if(m_adventureChargePopup != null) { m_adventureChargePopup.Hide(); }
        
        {
            CommonPopup popup   = Singleton<PopupManager>.instance.Show<CommonPopup>();
            string title        = I2.Loc.LocalizationManager.GetTermTranslation("AdventureChargingSuccessTitle", false);
            string desc         = I2.Loc.LocalizationManager.GetTermTranslation("AdventureChargingSuccessDesc", false);
            popup.Init(title, desc);
            popup.SetCloseCallback( delegate() {
                Singleton<GameManager>.instance.myPlayerInfo.AddNumOfPossibleAdventure(1);
                Singleton<PopupManager>.instance.Close<AdventureChargePopup>();
                m_adventureChargePopup = null;
                Refresh();
            });
        }
    }
    
    // 광고 콜백함수...
    // 광고로 보상(알바) 받기
    void ClickOKPartTimeJob()
    {
        // 유료 구매 아이템은 광고 생략하고 받기
        if(Singleton<GameManager>.instance.buyNoAD == true)
        {
            // No popup is opened in between, so the reward popup appears over the
            // still-hidden-then-hidden job popup flow exactly as after a finished video.
            ShowPartTimeJobSuccessPopup();
        }
        else
        {
            // 인터넷 미연결일 때는 경고창...
            if(Application.internetReachability == NetworkReachability.NotReachable)
            {
                // Hidden rather than closed, so the error popup's close callback closes it by type
                // and clears the field.
                if(m_partTimeJobPopup != null) { m_partTimeJobPopup.Hide(); }
                
                CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>();
                string title        = I2.Loc.LocalizationManager.GetTermTranslation("Networks", false);
                string desc         = I2.Loc.LocalizationManager.GetTermTranslation("NetworkConnectionIsUnstable", false);
                popup.Init(title, desc);
                popup.SetCloseCallback( delegate() 
                { Singleton<PopupManager>.instance.Close<PartTimeJobPopup>(); m_partTimeJobPopup = null; } );
            }
            else
            {
                // 순서에 따라서... 광고
                if(Singleton<GameManager>.instance.switchADNum == 1)
                {
                    // switchADNum is advanced whether or not a video turns out to be ready.
                    Singleton<GameManager>.instance.AddSwitchADNum();
                    
                    // 광고 있는지 확인
                    if(Advertisement.isReady() == true)
                    {
                        // pause = true asks Unity Ads to pause the game while the video plays.
                        ShowOptions options = new ShowOptions();

                        options.pause = true;
                        // Runs after the video: Finished grants the reward, Failed shows an error
                        // without touching the cooldown, Skipped starts the cooldown but grants
                        // nothing.
                        options.resultCallback = delegate(ShowResult result) 
                        {
                            Debug.Log("StartMenu:: OnClickShowAD - Show result Callback. result: " + result);
                            
                            switch(result)
                            {
                            // A failed video leaves the cooldown untouched, so the user can try
                            // again right away.
                            case ShowResult.Failed:
                                // 광고 시청 실패
                                if(m_partTimeJobPopup != null) { m_partTimeJobPopup.Hide(); }

                                {
                                    CommonPopup popup   = Singleton<PopupManager>.instance.Show<CommonPopup>();
                                    string title        = I2.Loc.LocalizationManager.GetTermTranslation("Fail", false);
                                    string desc         = I2.Loc.LocalizationManager.GetTermTranslation("FailToGetAD", false);
                                    popup.Init(title, desc);
                                    popup.SetCloseCallback( delegate()
                                    {
                                        Singleton<PopupManager>.instance.Close<PartTimeJobPopup>();
                                        m_partTimeJobPopup  = null;
                                    } );
                                }
                                break;
                            
                            case ShowResult.Finished:
                                // 광고 시청 완료 : 보상(알바) 받기
                                {
                                    ShowPartTimeJobSuccessPopup();
                                }
                                break;
                            
                            case ShowResult.Skipped:
                                // 광고 시청 스킵
                                {
                                    // Skipping costs the same cooldown as a success: the charge
                                    // time restarts and the flag is set, but no reward is given.
                                    Singleton<GameManager>.instance.SetPartTimeJobChargeTime();
                                    Singleton<GameManager>.instance.SetIsCheckPartTimeJobTime(true);
                                    if(m_partTimeJobPopup != null) { m_partTimeJobPopup.Hide(); }
                                    
                                    CommonPopup popup   = Singleton<PopupManager>.instance.Show<CommonPopup>();
                                    string title        = I2.Loc.LocalizationManager.GetTermTranslation("FailToPartTimeJob", false);
                                    string desc         = I2.Loc.LocalizationManager.GetTermTranslation("FailToPartTimeJobDesc", false);
                                    popup.Init(title, desc);
                                    popup.SetCloseCallback( delegate()
                                    {
                                        Singleton<PopupManager>.instance.Close<PartTimeJobPopup>();
                                        m_partTimeJobPopup  = null;

                                        // 리프레시...
                                        if(m_UITopRefreshCallback != null) { m_UITopRefreshCallback(); }
                                        // Refresh here arms the cooldown Invoke loop, which the
                                        // success path instead arms directly in
                                        // ShowPartTimeJobSuccessPopup.
                                        Refresh();
                                    } );
                                }
                                break;
                            }
                        };

                        // 광고 보여주기
                        Advertisement.Show(null, options);
                    }
                    else
                    {
                        // 광고 초기화 한번 해볼까...
                        if(Advertisement.isSupported && !Advertisement.isInitialized)
                        {
                            //광고 사전 로드
                            Advertisement.allowPrecache = true;
                            
                            //광고 지원 플랫폼이면, 광고 초기화
                            Advertisement.Initialize(UNITY_ADS_ID, false);
                        }

                        // No Unity video is ready: after a possible re-initialize, the reward kind
                        // goes to m_showADCallback and the job popup stays open.
                        if(m_showADCallback != null)
                        {
                            m_showADCallback(ePopupADType.PartTimeJob);
                        }
                    }
                }
                else
                {
                    // Any switchADNum other than 1 takes the AdColony path.
                    Singleton<GameManager>.instance.AddSwitchADNum();

                    // V4VC is AdColony's rewarded video; its outcome arrives later through
                    // OnV4VCResult, not through a return value.
                    if(AdColony.IsV4VCAvailable (ADCOLONY_ADS_ZONE_ID))
                    {
                        AdColony.ShowV4VC(false, ADCOLONY_ADS_ZONE_ID);
                        // OnV4VCResult reads this to decide which reward to grant or which popup
                        // to fail.
                        m_currPopupADType = ePopupADType.PartTimeJob;
                    }
                    // 광고가 세팅 안되어 있다면, 처음인 경우임. 세팅해주기...
                    else
                    {
                        // Configures AdColony again, then defers to m_showADCallback just like the
                        // Unity path.
                        AdColony.Configure(Singleton<GameManager>.instance.bundleVersion, ADCOLONY_ADS_APP_ID, ADCOLONY_ADS_ZONE_ID);

                        //광고 다시 설정 해줬고, 초기화 한번 해볼까...
                        if(m_showADCallback != null)
                        {
                            m_showADCallback(ePopupADType.PartTimeJob);
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Runs when the part-time result popup closes: refreshes the top bar, closes the job popup,
    /// then either ends the game through the TwoJob check or may roll for the PartTimeJobKing
    /// title, and finally refreshes and checks achievements.
    /// </summary>
    void EndPartTimeJob()
    {
        // 리프레시
        if(m_UITopRefreshCallback != null)
        {
            m_UITopRefreshCallback();
        }

        // 팝업 제거
        Singleton<PopupManager>.instance.Close<PartTimeJobPopup>();
        m_partTimeJobPopup = null;

        // 알바 총 x회 : 퇴역식 보상 팝업
        bool isGameEnd = Singleton<GameManager>.instance.CheckGameEnd(eGameEndType.TwoJob, 15);
        // The same type and value given to CheckGameEnd are forwarded to m_gameEndCallback, and
        // the TwoJob event flag is set on GameManager.
        if(isGameEnd == true)
        {
            // 이떄  팝업창 별도로 띄우기
            if(m_gameEndCallback != null)
            {
                m_gameEndCallback(eGameEndType.TwoJob, 15);
            }

            Singleton<GameManager>.instance.SetCheckTwoJobEvent(true);
        }
        else
        {
            // 직책이 없다면...
            if(m_myPlayerInfo.subGrade == eSubGrade.None)
            {
                // 알바의 왕 체크
                SubGradeData gradeItem = Singleton<GameManager>.instance.GetSubGradeData(eSubGrade.PartTimeJobKing);
                // Only every checkNum-th job of this instance qualifies: with checkNum 5, counts
                // 5, 10 and 15 do. A checkNum of 0 would throw DivideByZeroException in C#.
                bool isPartTimeJobKingCount = ( m_currPartTimeJobCount % gradeItem.checkNum == 0 );
                if(isPartTimeJobKingCount == true)
                {
                    // 확률로 체크...
                    int randNumber = Random.Range(1, 1000+1);
                    // percent is scaled by 10 against a 1..1000 roll: percent 3 accepts 30 of 1000
                    // values, a 3% chance.
                    if(randNumber >= 1 && randNumber <= (gradeItem.percent*10))
                    {
                        if(m_startSubGradeCallback != null)
                        {
                            m_startSubGradeCallback(eSubGrade.PartTimeJobKing);
                        }
                    }
                }
            }
        }

        Refresh();

        // 편법 방지용...
        if(m_checkAddMoneyAchievementCallback != null)
        {
            // Passes the configured minimum reward, not the amount actually credited in
            // ShowPartTimeJobSuccessPopup.
            m_checkAddMoneyAchievementCallback(Singleton<GameManager>.instance.etcData.partTimeJobRewardMin);
        }
        
        // 업적 달성 갱신... 목록 중 하나 꺼를 체크...
        if( (m_AchievementClearCallback != null) &&
            (Singleton<GameManager>.instance.IsClearAchievement("achievement_parttimejob_starter") == true) && 
            (Singleton<GameManager>.instance.IsAchievementUpdateOk("ACHIEVEMENT_ID_PARTTIMEJOB_STARTER") == false))
        { m_AchievementClearCallback("achievement_parttimejob_starter"); } 

        // Each tier is reported only if it is cleared and not yet updated; several tiers can be
        // reported in one call, in starter, proficient, craftsmen order.
        if( (m_AchievementClearCallback != null) &&
            (Singleton<GameManager>.instance.IsClearAchievement("achievement_parttimejob_proficient") == true) && 
            (Singleton<GameManager>.instance.IsAchievementUpdateOk("ACHIEVEMENT_ID_PARTTIMEJOB_PROFICIENT") == false))
        { m_AchievementClearCallback("achievement_parttimejob_proficient"); }
        
        if( (m_AchievementClearCallback != null) &&
            (Singleton<GameManager>.instance.IsClearAchievement("achievement_parttimejob_craftsmen") == true) &&
            (Singleton<GameManager>.instance.IsAchievementUpdateOk("ACHIEVEMENT_ID_PARTTIMEJOB_CRAFTSMEN") == false))
        { m_AchievementClearCallback("achievement_parttimejob_craftsmen"); } 
    }

    // View 갱신
    void Refresh()
    {
        // Once the game has ended this does nothing, so timers that fire afterwards change no UI.
        if(Singleton<GameManager>.instance.isGameEnd == true)
        {
            return;
        }
        
        // The charge state is updated before the loop starts so StartCheckAdventureTimeLoop reads
        // current values.
        Singleton<GameManager>.instance.CheckAdventureChargeTime();
        StartCheckAdventureTimeLoop();
        
        StartCheckPartTimeJobTimeLoop();
        
        // 모험(광고 보고)
        if(m_myPlayerInfo.numOfPossibleAdventure <= 0)
        {
            m_btnCountImg.gameObject.SetActive(false);
        }
        else
        {
            m_btnCountImg.gameObject.SetActive(true);
            // "{0:00}" pads to two digits: 7 attempts gives BtnCount07; values of 100 or more give
            // three digits.
            m_btnCountImg.spriteName = "BtnCount" + string.Format("{0:00}", m_myPlayerInfo.numOfPossibleAdventure);
        }
        
        //열전 New
        bool isRetirementNew = Singleton<GameManager>.instance.IsExistMyRetirementNew();
        m_btnCollectionNewImg.gameObject.SetActive(isRetirementNew);
        
        // 알바 New
        Singleton<GameManager>.instance.CheckPartTimeJobChargeTime();
        // The badge shows only while no part-time cooldown is being tracked.
        m_btnPartTimeJopNewImg.gameObject.SetActive(!Singleton<GameManager>.instance.isCheckPartTimeJobTime);
    }
    
    // 모험 시도 횟수 추가 구입
    void ClickBuyAdventureCount()
    {
        // Guards against a second purchase flow while one is pending; the flag is set right below.
        if(m_isClickBuyAdventureCount == true)
        {
            return;
        }

        // 다른 팝업과 겹칠 경우를 대비해서...
        m_isClickAdventure          = false;
        // The adventure guard is released first, so the adventure button works again while
        // purchase popups are up.
        m_isClickBuyAdventureCount  = true;

        // 구글 플레이 연결 상태인 경우, //
        if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
        {
            // Handlers are added on each attempt that reaches this branch, and each removes itself
            // when it first fires; OnProductPurchased also removes the consume handler when a
            // purchase neither succeeds nor is pending.
            AndroidInAppPurchaseManager.ActionProductPurchased                  += OnProductPurchased;
            AndroidInAppPurchaseManager.ActionProductConsumed                   += OnProductConsumed;
            AndroidInAppPurchaseManager.ActionBillingSetupFinished              += OnBillingConnected;

            // Billing setup completion is handled by OnBillingConnected, which requests product
            // details and starts the purchase.
            SA_Singleton<AndroidInAppPurchaseManager>.instance.loadStore();
        }
        // 인앱 결재가 미연결 상태인 경우에는 연결 상태로 유도 해보는 코드 //
        else if(GooglePlayConnection.state == GPConnectionState.STATE_DISCONNECTED)
        {
            // Two-button prompt whose confirm action subscribes the three connection handlers and
            // starts connecting; the buy guard is reset right after, so the user can press buy
            // again once logged in.
            CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
            popup.Init( I2.Loc.LocalizationManager.GetTermTranslation("GoogleAccount", false),
                        I2.Loc.LocalizationManager.GetTermTranslation("GoogleAccountDesc", false),
                        string.Empty,
                        delegate()
                        {
                            // 구글 플레이 통신
                            GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
                            GooglePlayConnection.ActionPlayerConnected          += ActionPlayConnected;
                            GooglePlayConnection.ActionPlayerDisconnected       += ActionPlayDisConnected;
                            SA_Singleton<GooglePlayConnection>.instance.connect(); // 이거 연결되고 콜백 오기전에 팝업이 먼저 호출;;;
                        },
                        CommonPopup.ButtonType.Two);

            // 기존 값
            m_isClickBuyAdventureCount  = false;
        }
        else
        {
            // Any other connection state only shows a login-required notice, and the buy guard
            // stays set until OnClickAdventure reopens the charge popup.
            CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
            popup.Init( I2.Loc.LocalizationManager.GetTermTranslation("GoogleLoginRequired", false),
                        I2.Loc.LocalizationManager.GetTermTranslation("GoogleLoginRequiredDesc", false));
        }
    }

    // 모험시도 카운트 광고보내 추가.
    void ClickAdventureAD()
    {
        // 기존 값
        m_isClickAdventure = false;

        // 유료 구매 아이템은 광고 생략하고 받기
        if(Singleton<GameManager>.instance.buyNoAD == true)
        {
            // Even without a video, this path starts the ad charge cooldown inside
            // ShowAdventureADSuccessPopup.
            ShowAdventureADSuccessPopup();
        }
        else
        {
            // 인터넷 미연결일 때는 경고창...
            if(Application.internetReachability == NetworkReachability.NotReachable)
            {
                // Hidden so the error popup's close callback can close it by type and forget it.
                if(m_adventureChargePopup != null) { m_adventureChargePopup.Hide(); }
                
                CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>();
                
                string title        = I2.Loc.LocalizationManager.GetTermTranslation("Networks", false);
                string desc         = I2.Loc.LocalizationManager.GetTermTranslation("NetworkConnectionIsUnstable", false);
                popup.Init(title, desc);

                popup.SetCloseCallback( delegate()
                {
                    Singleton<PopupManager>.instance.Close<AdventureChargePopup>();
                    m_adventureChargePopup = null;
                } );
            }
            else
            {
                // 순서에 따라서... 광고
                if(Singleton<GameManager>.instance.switchADNum == 1)
                {
                    // Same Unity Ads versus AdColony choice as ClickOKPartTimeJob, with the
                    // adventure charge popup and adventure reward in place of the job popup.
                    Singleton<GameManager>.instance.AddSwitchADNum();
                    
                    // 광고 있는지 확인
                    if(Advertisement.isReady() == true)
                    {
                        ShowOptions options = new ShowOptions();

                        options.pause = true;
                        options.resultCallback = delegate(ShowResult result) 
                        {
                            Debug.Log("StartMenu:: ClickAdventureAD - Show result Callback. result: " + result);
                            
                            switch(result)
                            {
                            // A failed video leaves the ad cooldown untouched.
                            case ShowResult.Failed:
                                // 광고 시청 실패
                                if(m_adventureChargePopup != null) { m_adventureChargePopup.Hide(); }

                                {
                                    CommonPopup popup   = Singleton<PopupManager>.instance.Show<CommonPopup>();
                                    string title        = I2.Loc.LocalizationManager.GetTermTranslation("Fail", false);
                                    string desc         = I2.Loc.LocalizationManager.GetTermTranslation("FailToGetAD", false);
                                    popup.Init(title, desc);
                                    popup.SetCloseCallback( delegate()
                                    {
                                        Singleton<PopupManager>.instance.Close<AdventureChargePopup>();
                                        m_adventureChargePopup  = null;
                                    } );
                                }
                                break;
                            
                            case ShowResult.Finished:
                                // 광고 시청 완료 : 보상(모험) 받기
                                {
                                    ShowAdventureADSuccessPopup();
                                }
                                break;
                            
                            case ShowResult.Skipped:
                                // 광고 시청 스킵
                                {
                                    // Skipping restarts the ad cooldown without a reward; unlike
                                    // the part-time path, this close callback does not refresh.
                                    Singleton<GameManager>.instance.SetAdventureADChargeTime();
                                    Singleton<GameManager>.instance.SetIsCheckAdventureADTime(true);
                                    if(m_adventureChargePopup != null) { m_adventureChargePopup.Hide(); }
                                    
                                    CommonPopup popup   = Singleton<PopupManager>.instance.Show<CommonPopup>();
                                    string title        = I2.Loc.LocalizationManager.GetTermTranslation("FailToChargingAdventure", false);
                                    string desc         = I2.Loc.LocalizationManager.GetTermTranslation("FailToChargingAdventureDesc", false);
                                    popup.Init(title, desc);
                                    popup.SetCloseCallback( delegate()
                                    {
                                        Singleton<PopupManager>.instance.Close<AdventureChargePopup>();
                                        m_adventureChargePopup  = null;
                                    } );
                                }
                                break;
                            }
                        };

                        // 광고 보여주기
                        Advertisement.Show(null, options);
                    }
                    else
                    {
                        // 광고 초기화 한번 해볼까...
                        if(Advertisement.isSupported && !Advertisement.isInitialized)
                        {
                            //광고 사전 로드
                            Advertisement.allowPrecache = true;
                            
                            //광고 지원 플랫폼이면, 광고 초기화
                            Advertisement.Initialize(UNITY_ADS_ID, false);
                        }

                        // No Unity video is ready: the adventure reward kind is handed to
                        // m_showADCallback and the charge popup stays open.
                        if(m_showADCallback != null)
                        {
                            m_showADCallback(ePopupADType.Adventure);
                        }
                    }
                }
                else
                {
                    Singleton<GameManager>.instance.AddSwitchADNum();

                    if(AdColony.IsV4VCAvailable (ADCOLONY_ADS_ZONE_ID))
                    {
                        AdColony.ShowV4VC(false, ADCOLONY_ADS_ZONE_ID);
                        // Tells OnV4VCResult to grant an adventure attempt, or to fail the charge
                        // popup.
                        m_currPopupADType = ePopupADType.Adventure;
                    }
                    // 광고가 세팅 안되어 있다면, 처음인 경우임. 세팅해주기...
                    else
                    {
                        // Configures AdColony again, then defers to m_showADCallback as on the
                        // Unity path.
                        AdColony.Configure(Singleton<GameManager>.instance.bundleVersion, ADCOLONY_ADS_APP_ID, ADCOLONY_ADS_ZONE_ID);

                        //광고 다시 설정 해줬고, 초기화 한번 해볼까...
                        if(m_showADCallback != null)
                        {
                            m_showADCallback(ePopupADType.Adventure);
                        }
                    }
                }
            }
        }
    }

    // 팝업: 모험
    void ShowAdventurePopup()
    {
        // 연타 방지 초기화
        m_isClickAdventure = false;

        // 모험 무료 충전 시간 갱신
        Singleton<GameManager>.instance.SetAdventureChargeTime();

        // 모험 데이터(성공 여부에서의 변수 넘겨주기 위해서)
        AdventureData adventureData = Singleton<GameManager>.instance.GetRandomAdventureData();

        // Opened first, then one attempt is spent and the adventure count raised, before the
        // result is known; the game-end check uses the randomly chosen adventure's index.
        AdventurePopup popup = Singleton<PopupManager>.instance.Show<AdventurePopup>(false);
        
        // 모험: 실행 횟수 갱신(마이너스, 플러스)
        m_myPlayerInfo.MinusNumOfPossibleAdventure(1);
        m_myPlayerInfo.AddAdventureCount(1);

        // 모험: 패배에 의한 게임 종료인지 판단
        bool isGameEnd = Singleton<GameManager>.instance.CheckGameEnd(eGameEndType.AdventureFail, adventureData.index);

        // Term keys come from the index padded to two digits: index 3 gives AdventureTitle03,
        // AdventureDesc01_03 and AdventureDesc02_03. The popup later calls CloseAdventurePopup
        // with an index and a game-end flag.
        popup.Init(
                adventureData.index, 
                adventureData.retirementIndex,
                I2.Loc.LocalizationManager.GetTermTranslation(string.Format("AdventureTitle{0:00}", adventureData.index), false), 
                I2.Loc.LocalizationManager.GetTermTranslation(string.Format("AdventureDesc01_{0:00}", adventureData.index), false), 
                I2.Loc.LocalizationManager.GetTermTranslation(string.Format("AdventureDesc02_{0:00}", adventureData.index), false),
                isGameEnd,
                CloseAdventurePopup
                );

        // Arms the adventure charge timer after SetAdventureChargeTime updated the charge time
        // above.
        StartCheckAdventureTimeLoop();
        
        // 업적(모험: 초밍병) 달성...
        if( (m_AchievementClearCallback != null) &&
            (Singleton<GameManager>.instance.IsClearAchievement("achievement_adventure_starter") == true) && 
            (Singleton<GameManager>.instance.IsAchievementUpdateOk("ACHIEVEMENT_ID_ADVENTURE_STARTER") == false))
        { m_AchievementClearCallback("achievement_adventure_starter"); } 

        // Same rule as the part-time tiers: each is reported only if cleared and not yet updated.
        if( (m_AchievementClearCallback != null) &&
            (Singleton<GameManager>.instance.IsClearAchievement("achievement_adventure_proficient") == true) && 
            (Singleton<GameManager>.instance.IsAchievementUpdateOk("ACHIEVEMENT_ID_ADVENTURE_PROFICIENT") == false))
        { m_AchievementClearCallback("achievement_adventure_proficient"); }
        
        if( (m_AchievementClearCallback != null) &&
            (Singleton<GameManager>.instance.IsClearAchievement("achievement_adventure_craftsmen") == true) &&
            (Singleton<GameManager>.instance.IsAchievementUpdateOk("ACHIEVEMENT_ID_ADVENTURE_CRAFTSMEN") == false))
        { m_AchievementClearCallback("achievement_adventure_craftsmen"); } 
    }
    
    // 팝업: 결과 // 모험 성공/실패 팝업 닫을 때
    void CloseAdventurePopup(int index, bool checkGameEnd)
    {
        // 게임 종료 판단
        if(checkGameEnd == false)
        {
            // false means no game end, so success rewards are applied; true takes the fail path,
            // which may end the game.
            ShowAdventureSuccessPopup(index);
        }
        else
        {
            // 패배 여부
            ShowAdventureFailPopup(index);
        }

        // 리프레시
        Refresh();
    }
    
    // 팝업: 결과(성공)
    void ShowAdventureSuccessPopup(int index)
    {
        // Every success adds to the success total before rewards are applied.
        SoundManager.instance.PlayEffect(eEffectSoundType.PromotionSuccess);

        Singleton<GameManager>.instance.myPlayerInfo.AddTotalAdventureSuccessCount(1);
        
        // 보상 적용
        AdventureData adventureData = Singleton<GameManager>.instance.GetAdventureData(index);
        
        // 성공 열전 Info 표시 팝업 Open
        CommonPopup popup           = Singleton<PopupManager>.instance.Show<CommonPopup>();
        // count only decides whether to put a newline before an entry, so entries are joined one
        // per line.
        int count                   = 0;
        string successInfo          = string.Empty;

        // Each key is a reward type and its value the amount; keys matching no case apply nothing
        // but still raise count.
        Dictionary<int, float> rewardList = adventureData.successRewardList;
        foreach(int key in rewardList.Keys)
        {
            if(count>0) { successInfo += "\n"; }

            float data = rewardList[key];
            switch(key)
            {
            case (int)eOkRewardType.PromotionPercentUp:
                // 정보: 진급 확률 상승
                Singleton<GameManager>.instance.myPlayerInfo.AddPromotionPercent(data);
                // The promotion percent keeps the float value, while money, HP and experience
                // amounts are cut by the int cast: 12.7 becomes 12.
                successInfo += string.Format(I2.Loc.LocalizationManager.GetTermTranslation("PromotionPercentUp", false), data);
                break;
            
            case (int)eOkRewardType.PlusMoney:
                // 정보: 급여 상승
                Singleton<GameManager>.instance.myPlayerInfo.AddMoney((int)data);

                //편번방지용
                if(m_checkAddMoneyAchievementCallback != null)
                {
                    // Money gains are also reported to the money achievement check; money losses
                    // are not.
                    m_checkAddMoneyAchievementCallback((int)data);
                }
                successInfo += string.Format(I2.Loc.LocalizationManager.GetTermTranslation("PlusMoney", false), (int)data);
                break;

            case (int)eOkRewardType.MinusMoney:
                // 정보: 급여 감소
                Singleton<GameManager>.instance.myPlayerInfo.MinusMoney((int)data);
                successInfo += string.Format(I2.Loc.LocalizationManager.GetTermTranslation("MinusMoney", false), (int)data);
                break;
            
            case (int)eOkRewardType.NoSalaryToPromotion:
                // 정보: 급여 없이 진급
                Singleton<GameManager>.instance.SetIsNoMoneyToPromotion(true);
                // This text is used as is, without the amount.
                successInfo += I2.Loc.LocalizationManager.GetTermTranslation("NoSalaryToPromotion", false);
                break;

            case (int)eOkRewardType.PlusHP:
                // 정보: 최대 체력 증가
                Singleton<GameManager>.instance.myPlayerInfo.AddHP((int)data);
                successInfo += string.Format(I2.Loc.LocalizationManager.GetTermTranslation("PlusHP", false), (int)data);
                break;

            case (int)eOkRewardType.MinusHP:
                // 정보: 최대 체력 감소
                Singleton<GameManager>.instance.myPlayerInfo.MinusHP((int)data);
                successInfo += string.Format(I2.Loc.LocalizationManager.GetTermTranslation("MinusHP", false), (int)data);
                break;
            
            case (int)eOkRewardType.ExpUp:
                // 정보: 경험치 증가
                Singleton<GameManager>.instance.myPlayerInfo.AddExp((int)data);
                successInfo += string.Format(I2.Loc.LocalizationManager.GetTermTranslation("ExpUp", false), (int)data);
                break;
            }

            count++;
        }
        
        {
            string title = I2.Loc.LocalizationManager.GetTermTranslation("AdventureSuccess", false);
            string successDesc = I2.Loc.LocalizationManager.GetTermTranslation("AdventureSuccessDesc", false);
            popup.Init(title, successDesc, successInfo);
            // Closing the result also closes the adventure and confirm popups, resumes the game
            // and saves.
            popup.SetCloseCallback(delegate() 
            {
                // 이걸 정리하면, 상위 Close 부터 진행하는 걸로...
                Singleton<PopupManager>.instance.Close<AdventurePopup>();
                Singleton<PopupManager>.instance.Close<AdventureConfirmPopup>();
                Singleton<GameManager>.instance.SetGameResume(); 
                Singleton<GameManager>.instance.SaveGameData();
            } );
        }

        // 상위 리프레시
        if(m_UITopRefreshCallback != null)
        {
            // The top bar is refreshed right away, before the user closes the result popup.
            m_UITopRefreshCallback();
        }
    }
    
    // 팝업: 결과(실패)
    void ShowAdventureFailPopup(int index)
    {
        // Every failure adds to the fail total before its effects are applied.
        Singleton<GameManager>.instance.myPlayerInfo.AddTotalAdventureFailCount(1);

        // 보상 적용
        AdventureData adventureData     = Singleton<GameManager>.instance.GetAdventureData(index);
        
        // 실패 정보
        string failInfo                 = string.Empty;
        int count                       = 0;
        // Same loop as on success, but over failRewardList keyed by eCancelRewardType.
        Dictionary<int, float> rewardList = adventureData.failRewardList;
        foreach(int key in rewardList.Keys)
        {
            if(count>0) { failInfo += "\n"; }

            float data = rewardList[key];
            switch(key)
            {
            case (int)eCancelRewardType.PromotionPercentDown:
                // 정보: 진급 확률 하강
                Singleton<GameManager>.instance.myPlayerInfo.MinusPromotionPercent(data);
                failInfo += string.Format(I2.Loc.LocalizationManager.GetTermTranslation("PromotionPercentDown", false), data);
                break;
            
            case (int)eCancelRewardType.PlusMoney:
                // 정보: 급여 상승
                Singleton<GameManager>.instance.myPlayerInfo.AddMoney((int)data);

                //편번방지용
                if(m_checkAddMoneyAchievementCallback != null)
                {
                    m_checkAddMoneyAchievementCallback((int)data);
                }
                failInfo += string.Format(I2.Loc.LocalizationManager.GetTermTranslation("PlusMoney", false), (int)data);
                break;

            case (int)eCancelRewardType.MinusMoney:
                // 정보: 급여 감소
                Singleton<GameManager>.instance.myPlayerInfo.MinusMoney((int)data);
                failInfo += string.Format(I2.Loc.LocalizationManager.GetTermTranslation("MinusMoney", false), (int)data);
                break;
            
            case (int)eCancelRewardType.GameEnd:
                // 정보: 게임 오버 판단
                failInfo += I2.Loc.LocalizationManager.GetTermTranslation("GameEnd", false);
                break;

            case (int)eCancelRewardType.PromotionPercentZero:
                // 정보: 진급 확률 0%
                Singleton<GameManager>.instance.myPlayerInfo.SetPromotionPercent(0);
                // promotionPercent is read after it was set to 0, so the text shows the new value.
                failInfo += string.Format(I2.Loc.LocalizationManager.GetTermTranslation("PromotionPercentZero", false), Singleton<GameManager>.instance.myPlayerInfo.promotionPercent);
                break;
            
            case (int)eCancelRewardType.MinusHP:
                // 정보: 최대 체력 감소
                Singleton<GameManager>.instance.myPlayerInfo.MinusHP((int)data);
                failInfo += string.Format(I2.Loc.LocalizationManager.GetTermTranslation("MinusHP", false), (int)data);
                break;
            }

            count++;
        }

        // Index 7 shows only a fail popup with its own text and lets play continue, whatever the
        // grade.
        if(adventureData.index == 7)
        {
            SoundManager.instance.PlayEffect(eEffectSoundType.PromotionFail);
            
            CommonPopup popup   = Singleton<PopupManager>.instance.Show<CommonPopup>();
            string title        = I2.Loc.LocalizationManager.GetTermTranslation("AdventureFail", false);
            // With index 7 the format yields the term key AdventureResultFail07.
            string subDesc      = I2.Loc.LocalizationManager.GetTermTranslation(string.Format("AdventureResultFail{0:00}", adventureData.index), false);
            popup.Init(title, subDesc, failInfo);
            popup.SetCloseCallback( delegate() 
            {
                // 이걸 정리하면, 상위 Close 부터 진행하는 걸로...
                Singleton<PopupManager>.instance.Close<AdventurePopup>(); 
                Singleton<PopupManager>.instance.Close<AdventureConfirmPopup>();
                Singleton<GameManager>.instance.SetGameResume(); 
                Singleton<GameManager>.instance.SaveGameData();
            } );

            // 상위 리프레시
            if(m_UITopRefreshCallback != null)
            {
                m_UITopRefreshCallback();
            }
        }
        else
        {
            // 최고 계급이라면, 퇴역식 없이 실패 팝업만 띄워주기...
            if(m_myPlayerInfo.grade == (int)eGrade.President)
            {
                SoundManager.instance.PlayEffect(eEffectSoundType.PromotionFail);
                
                CommonPopup popup   = Singleton<PopupManager>.instance.Show<CommonPopup>();
                string title        = I2.Loc.LocalizationManager.GetTermTranslation("AdventureFail", false);
                string desc         = I2.Loc.LocalizationManager.GetTermTranslation("AdventureFailDesc", false);
                popup.Init(title, desc);
                popup.SetCloseCallback( delegate() 
                {
                    // 이걸 정리하면, 상위 Close 부터 진행하는 걸로...
                    Singleton<PopupManager>.instance.Close<AdventurePopup>();
                    Singleton<PopupManager>.instance.Close<AdventureConfirmPopup>();
                    Singleton<GameManager>.instance.SetGameResume(); 
                    Singleton<GameManager>.instance.SaveGameData();
                } );
            }
            // 별도 게임 종료 시에
            else
            {
                // 이거 닫기전에 팝업창 별도로 띄우기... // 이유는 좀 특이함...
                // 단순히 게임 오버 결과가 그쪽 팝업에 들어있어서...
                Singleton<PopupManager>.instance.Close<AdventureConfirmPopup>(); 
                // For other grades only the confirm popup is closed here; the AdventurePopup is
                // left open and the game is not resumed, leaving the rest to the end-of-game
                // handler.
                if(m_gameEndCallback != null)
                {
                    m_gameEndCallback(eGameEndType.AdventureFail, adventureData.index);
                }
            }
        }
    }

    // 모험 버튼 자동으로 실행가능 여부 체크 확인한번.
    void StartCheckAdventureTimeLoop()
    {
        // 시간설정이 안되어 있다면, 걍 무시
        if(Singleton<GameManager>.instance.isCheckAdventureTime == false)
        {
            // No pending adventure charge time, so no timer is needed.
            return;
        }

        // 이미 Check Adventure Time Loop가 동작하고 있다면, 또 부를 필요 없으니까.
        if(m_startAdventureTimeLoop == true)
        {
            // A timer is already pending; a second one would call Refresh twice.
            return;
        }
        { m_startAdventureTimeLoop = true; }

        // 모험 버튼 자동으로 실행가능 여부 체크 확인한번.
        System.DateTime chargeTime  = Singleton<GameManager>.instance.adventureChargeTime;
        // The delay is the time left until the charge time, truncated to whole seconds: 90.8 s
        // ahead gives an Invoke after 90 s, and the Refresh then run re-arms the timer if the
        // charge is still pending.
        System.TimeSpan span        = chargeTime - System.DateTime.Now;
        // 시간 체크용 Invoke 반복...
        int checkSecond     = (int)span.TotalSeconds;
        // Invoke finds the method by name, so renaming CheckAdventureTime stops the timer without
        // a compile error.
        Invoke("CheckAdventureTime", checkSecond);
    }

    void CheckAdventureTime()
    {
        // Cleared before Refresh so the Refresh below can schedule the next Invoke.
        m_startAdventureTimeLoop    = false;

        //갱신
        Refresh();
    }

    // 알바 버튼 자동으로 실행가능 여부 체크 확인한번.
    void StartCheckPartTimeJobTimeLoop()
    {
        // 시간설정이 안되어 있다면, 걍 무시
        if(Singleton<GameManager>.instance.isCheckPartTimeJobTime == false)
        {
            return;
        }

        // 이미 Check PartTimeJob Time Loop가 동작하고 있다면, 또 부를 필요 없으니까.
        if(m_startPartTimeJobTimeLoop == true)
        {
            return;
        }
        { m_startPartTimeJobTimeLoop = true; }

        // 알바 버튼 자동으로 실행가능 여부 체크 확인한번.
        System.DateTime chargeTime  = Singleton<GameManager>.instance.partTimeJobChargeTime;
        System.TimeSpan span        = chargeTime - System.DateTime.Now;
        // 시간 체크용 Invoke 반복...
        int checkSecond     = (int)span.TotalSeconds;
        // Called by name like the adventure timer; renaming CheckPartTimeJobTime breaks it
        // silently.
        Invoke("CheckPartTimeJobTime", checkSecond);
    }

    void CheckPartTimeJobTime()
    {
        // Cleared first so the following Refresh can arm a new timer.
        m_startPartTimeJobTimeLoop  = false;

        //갱신
        Refresh();
    }


    /// <summary>
    /// Removed on every result, so a new purchase needs ClickBuyAdventureCount to subscribe again.
    /// </summary>
    private void OnProductPurchased(BillingResult result)
    {
        AndroidInAppPurchaseManager.ActionProductPurchased -= OnProductPurchased;

        Debug.Log("UIBottom:: OnProductPurchased - Product Purchase response: " + result.response + ", message: " + result.message);

        //구입 성공
        if(result.isSuccess == true)
        {
            // A successful purchase is consumed before attempts are refilled, in
            // OnProcessingPurchasedProduct and then OnProductConsumed.
            OnProcessingPurchasedProduct(result.purchase);
        }
        // 인앱 구매 진행 중(구매는 되었지만 패키지를 못받은 상태, 기타 에러코드) - 보통, 인터넷 끊김으로 소비 실패한 경우
        else if(result.response == 7)
        {
            // 소비 시키고... // 결국 두번 결재는 어차피 1회만 구매하니까...
            SA_Singleton<AndroidInAppPurchaseManager>.instance.consume(result.purchase.SKU);

            // waiting 대기
            WaitingPopup popup = Singleton<PopupManager>.instance.Show<WaitingPopup>(false); // 5회 구매 팝업 뒷편에 뜨므로, 히스토리에 추가하지는 말자...
            // The waiting popup calls TimeOutWaitingPopup on timeout; a consume result closes it
            // in OnProductConsumed.
            popup.Init( I2.Loc.LocalizationManager.GetTermTranslation("PurchaseInProgressTitle", false), 
                        I2.Loc.LocalizationManager.GetTermTranslation("PurchaseInProgressDesc", false),
                        TimeOutWaitingPopup
                    );
        }
        // Failed or cancelled: no consume follows, so a later shop consume must not refill adventures here.
        else
        {
            AndroidInAppPurchaseManager.ActionProductConsumed -= OnProductConsumed;
        }
    }
    
    // 네트워크 문제인지, 단순 소비 문제인지는 모르겠지만, 응답이 없을떄...
    void TimeOutWaitingPopup()
    {
        // Hides the charge popup behind a network error; closing the error closes and forgets it.
        if(m_adventureChargePopup != null) { m_adventureChargePopup.Hide(); }
        
        CommonPopup popup           = Singleton<PopupManager>.instance.Show<CommonPopup>();
        string title                = I2.Loc.LocalizationManager.GetTermTranslation("Networks", false);
        string desc                 = I2.Loc.LocalizationManager.GetTermTranslation("NetworkConnectionIsUnstable", false);
        popup.Init(title, desc);

        popup.SetCloseCallback( delegate()
        {
            Singleton<PopupManager>.instance.Close<AdventureChargePopup>();
            m_adventureChargePopup  = null;
        } );
    }

    private void OnProductConsumed(BillingResult result)
    {
        // 응답이 계속 전달되는 것을 방지...
        AndroidInAppPurchaseManager.ActionProductConsumed -= OnProductConsumed;
        
        // 소비 성공
        if(result.isSuccess == true)
        {
            Debug.Log("UIBottom:: OnProductConsumed - success");

            // Success closes the waiting and charge popups, pauses behind a success popup and
            // refills attempts with ResetNumOfPossibleAdventure.
            Singleton<PopupManager>.instance.Close<WaitingPopup>();
            Singleton<PopupManager>.instance.Close<AdventureChargePopup>();
            m_adventureChargePopup          = null;
            
            // Paired with the resume in the success popup's close callback.
            Singleton<GameManager>.instance.SetGamePause();

            // 구매 성공 팝업
            CommonPopup popup               = Singleton<PopupManager>.instance.Show<CommonPopup>();
            string title                    = I2.Loc.LocalizationManager.GetTermTranslation("PurchaseSuccess", false);
            string desc                     = I2.Loc.LocalizationManager.GetTermTranslation("PurchaseSuccessDesc", false);
            popup.Init(title, desc);
            popup.SetCloseCallback( delegate()
            {
                Singleton<GameManager>.instance.SetGameResume();
            });
            
            //구매(결제) 정상 완료시,
            Singleton<GameManager>.instance.myPlayerInfo.ResetNumOfPossibleAdventure();
            // Refresh shows the refilled count on the adventure badge.
            Refresh();
            
            // 업적 : 결제 감사 //이 결재내역 1회만 되니까...
            if(m_AchievementClearCallback != null && Singleton<GameManager>.instance.IsAchievementUpdateOk("ACHIEVEMENT_ID_THANK_YOU_FOR_PAYMENT") == false)
            {
                // The payment achievement is marked clear here directly, then reported once since
                // it is gated on IsAchievementUpdateOk.
                Singleton<GameManager>.instance.SetAchievementClear("achievement_thank_you_for_payment", true);
                m_AchievementClearCallback("achievement_thank_you_for_payment");
            }
            
            // Saved locally first; the cloud snapshot below runs only with network access and a
            // Google Play connection.
            Singleton<GameManager>.instance.SaveGameData();

            if(Application.internetReachability != NetworkReachability.NotReachable &&
                GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
            {
                StartCoroutine(MakeScreenshotAndSaveGameData());
            }

            // Released only on success; after a failed consume the buy guard stays set until
            // OnClickAdventure resets it.
            m_isClickBuyAdventureCount  = false;
        }
        // 소비 실패
        else
        {
            // Failure closes the waiting popup and asks the user to reopen the adventure screen;
            // attempts are not refilled.
            Debug.Log("UIBottom:: OnProductConsumed - fail. " + result.response + ", " + result.message);

            Singleton<PopupManager>.instance.Close<WaitingPopup>();
            Singleton<PopupManager>.instance.AddHistoryPopup(this.gameObject);
            
            CommonPopup popup           = Singleton<PopupManager>.instance.Show<CommonPopup>();
            string title                = I2.Loc.LocalizationManager.GetTermTranslation("Networks", false);
            string desc                 = I2.Loc.LocalizationManager.GetTermTranslation("NetworkConnectionIsUnstableReOpenAdventure", false);
            popup.Init(title, desc);
        }
    }

    private void OnBillingConnected(BillingResult result)
    {
        // Removed on the first setup result; on failure only the log below runs, and the purchase
        // and consume handlers stay subscribed.
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;

        // 1. 환불 방지를 위해서, 구매 항목 가져오기
        if(result.isSuccess == true)
        {
            // Product details are requested and the purchase is started right after, without
            // waiting for OnRetriveProductsFinised.
            SA_Singleton<AndroidInAppPurchaseManager>.instance.retrieveProducDetails();

            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished   += OnRetriveProductsFinised;

            // 2. 구매 목록 처리 후에, 이어서 구매 Flow 처리
            SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase("adventure_reset_count");
        }

        Debug.Log("UIBottom:: OnBillingConnected - Connection Responce: " + result.response + " " + result.message);
    }

    private void OnRetriveProductsFinised(BillingResult result)
    {
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetriveProductsFinised;

        if(result.isSuccess == true)
        {

            Debug.Log("UIBottom:: OnRetriveProductsFinised - Success. Billing init complete inventory contains: " +
                SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.purchases.Count + " products");

            //let's see if user bought donation item:
            bool isProductPurchased     = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased("buy_no_ad");
            // Restores the owned non-consumable flags, buy_no_ad and double_severance, from the
            // store inventory.
            Singleton<GameManager>.instance.SetBuyNoAD(isProductPurchased);
            
            bool isDoubleSeverance      = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased("double_severance");
            Singleton<GameManager>.instance.SetBuyDoubleSeverancePay(isDoubleSeverance);

            // 결국 유료 구매 아이템은 계속 주는게 아니라서, 소비명령을해줌...(확률형 아이템이라면 주의...)
            int productCount = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.purchases.Count;
            // Only the first adventure_reset_count entry is consumed before the loop breaks; its
            // consume result reaches OnProductConsumed, which refills attempts.
            for(int i=0; i<productCount; i++)
            {
                GooglePurchaseTemplate purchase = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.purchases[i];
                if(purchase.SKU.Equals("adventure_reset_count"))
                {
                    // 환불 방지를 위해서, 소비 처리
                    SA_Singleton<AndroidInAppPurchaseManager>.instance.consume(purchase.SKU);

                    // waiting 대기
                    WaitingPopup popup = Singleton<PopupManager>.instance.Show<WaitingPopup>(false); // 5회 구매 팝업 뒷편에 뜨므로, 히스토리에 추가하지는 말자...
                    popup.Init( I2.Loc.LocalizationManager.GetTermTranslation("PurchaseInProgressTitle", false), 
                                I2.Loc.LocalizationManager.GetTermTranslation("PurchaseInProgressDesc", false),
                                TimeOutWaitingPopup
                            );
                    break;
                }
            }
        }
        else
        {
            Debug.Log("UIBottom:: OnRetriveProductsFinised - Connection Responce. " + result.response + " " + result.message);
        }
    }

    private void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase)
    {
        // Other SKUs are ignored here.
        if(purchase.SKU.Equals("adventure_reset_count"))
        {
            // 1회 구입 상품이므로, 항상 소비 처리 해주기... // 이유 : 몇 차례 테스트 결과, 리셋 처리 안됨.
            SA_Singleton<AndroidInAppPurchaseManager>.instance.consume(purchase.SKU);

            // waiting 대기
            WaitingPopup popup = Singleton<PopupManager>.instance.Show<WaitingPopup>(false); // 5회 구매 팝업 뒷편에 뜨므로, 히스토리에 추가하지는 말자...
            popup.Init( I2.Loc.LocalizationManager.GetTermTranslation("PurchaseInProgressTitle", false), 
                        I2.Loc.LocalizationManager.GetTermTranslation("PurchaseInProgressDesc", false),
                        TimeOutWaitingPopup
                    );
        }
    }

    // 텍스쳐 캡쳐 코루틴...
    IEnumerator MakeScreenshotAndSaveGameData()
    {
        // ReadPixels must run after the frame is rendered, so the coroutine waits for end of frame
        // first.
        yield return new WaitForEndOfFrame();

        // Only a 10x10 patch from the bottom-left of the screen is captured as the snapshot image.
        Texture2D Screenshot = new Texture2D(10, 10, TextureFormat.RGB24, false);
        Screenshot.ReadPixels(new Rect(0f, 0f, 10f, 10f), 0, 0);
        Screenshot.Apply();
        
        // Google Game Snapshot Save
        long TotalPlayedTime    = 20 * 1000;
        // The suffix is 1 to 280, as the +1 makes the integer range max inclusive.
        string currentSaveName  = "snapshotTemp-" + Random.Range(1, 280+1).ToString();
        string description      = "Modified data at: " + System.DateTime.Now.ToString ("MM/dd/yyyy H:mm:ss");

        // 게임 정보 멀티 유저 지원 콜백 등록
        GooglePlaySavedGamesManager.ActionGameSaveResult    += ActionGameSaveResult;
        // The payload is GameManager's JSON save string; the result handler is added per save and
        // removes itself when a result arrives.
        SA_Singleton<GooglePlaySavedGamesManager>.instance.CreateNewSnapshot(currentSaveName, description, Screenshot, Singleton<GameManager>.instance.GetSaveGameDataJSONStr(), TotalPlayedTime);

        Destroy(Screenshot);
    }
    
    // 게임 스냅샷 결과 콜백 리턴
    void ActionGameSaveResult(GP_SpanshotLoadResult result)
    {
        // 즉시 OK 신경 안써도 됨.
        GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;

        // The result is only logged.
        Debug.Log("UIBottom:: ActionGameSaveResult - ActionGameSaveResult: " + result.message + ", isSuccess: " + result.isSuccess);
    }

    // 구글 연결 결과
    private void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {
        // Each of the three connection handlers removes only itself, so after one fires the others
        // stay subscribed.
        GooglePlayConnection.ActionConnectionResultReceived     -= ActionConnectionResultReceived;
        
        if(result.IsSuccess == true)
        {
            Debug.Log("UIBottom:: ActionConnectionResultReceived - Google Play Connected!");
        }
        else
        {
            Debug.Log("UIBottom:: ActionConnectionResultReceived - Google Play Connection Failed. with code: " + result.code);
        }
    }
    
    //구글 연결 처리
    private void ActionPlayConnected()
    {
        GooglePlayConnection.ActionPlayerConnected -= ActionPlayConnected;
        Debug.Log("UIBottom:: ActionPlayConnected - state: " + GooglePlayConnection.state);
        
        // After logging in the user is only told to retry; the purchase does not resume on its
        // own.
        CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
        popup.Init( I2.Loc.LocalizationManager.GetTermTranslation("LoginSuccess", false),
                    I2.Loc.LocalizationManager.GetTermTranslation("LoginSuccessDescRetry", false));
    }
    
    // 구글 연결 해제
    private void ActionPlayDisConnected()
    {
        GooglePlayConnection.ActionPlayerDisconnected       -= ActionPlayDisConnected;
        
        Debug.Log("UIBottom:: ActionPlayDisConnected - state: " + GooglePlayConnection.state);

        // Shown on disconnect; nothing else is changed.
        CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
        popup.Init( I2.Loc.LocalizationManager.GetTermTranslation("LoginFail", false),
                    I2.Loc.LocalizationManager.GetTermTranslation("LoginFailDesc", false));
    }
    
    //Event handlers:
    void OnVideoStarted()
    {
        Debug.Log("UIBottom:: OnVideoStarted - On Video Started");
    }
    
    void OnVideoFinished(bool adWasShown)
    {
        Debug.Log("UIBottom:: OnVideoFinished - On Video Finished, and Ad was shown: " + adWasShown);
    }

    void OnVideoFinishedWithInfo(AdColonyAd ad)
    {
        Debug.Log("UIBottom:: OnVideoFinishedWithInfo - On Video Finished With Info, ad Played: " + ad.toString());

        // For ads flagged iapEnabled, AdColony is notified with fixed product and transaction
        // strings and a zero price.
        if(ad.iapEnabled)
        {
            // notifyIAPComplete
            Debug.Log("UIBottom:: OnVideoFinishedWithInfo -Calling Notify IAP Complete");
            AdColony.notifyIAPComplete("ProductID", "TransactionID", null, 0.0 /*price*/);
            Debug.Log("UIBottom:: OnVideoFinishedWithInfo -Notified of IAP Complete");
        }
    }

    /// <summary>
    /// m_currPopupADType keeps its value after this handler runs; its initial None value matches no
    /// case, so nothing is granted or failed.
    /// </summary>
    void OnV4VCResult(bool success, string name, int amount)
    {
        if(success == true)
        {
            Debug.Log("UIBottom:: OnV4VCResult - V4VC SUCCESS: " + "name = " + name + ", amount = " + amount);
            switch(m_currPopupADType)
            {
            case ePopupADType.PartTimeJob:
                // Grants the part-time job reward exactly as a finished Unity video does.
                ShowPartTimeJobSuccessPopup();
                break;
            
            case ePopupADType.Adventure:
                // Grants the adventure charge exactly as a finished Unity video does.
                ShowAdventureADSuccessPopup();
                break;
            }
        }
        else
        {
            Debug.Log("UIBottom:: OnV4VCResult - V4VC FAILED!");
            switch(m_currPopupADType)
            {
            case ePopupADType.PartTimeJob:
                // Mirrors the Unity Ads Failed case: hide the job popup, then close and forget it
                // when the error closes.
                if(m_partTimeJobPopup != null) { m_partTimeJobPopup.Hide(); }

                {
                    CommonPopup popup   = Singleton<PopupManager>.instance.Show<CommonPopup>();
                    string title        = I2.Loc.LocalizationManager.GetTermTranslation("Fail", false);
                    string desc         = I2.Loc.LocalizationManager.GetTermTranslation("FailToGetAD", false);
                    popup.Init(title, desc);
                    popup.SetCloseCallback( delegate()
                    {
                        Singleton<PopupManager>.instance.Close<PartTimeJobPopup>();
                        m_partTimeJobPopup  = null;
                    } );
                }
                break;
            
            case ePopupADType.Adventure:
                // Mirrors the Unity Ads Failed case for the adventure charge popup.
                if(m_adventureChargePopup != null) { m_adventureChargePopup.Hide(); }
                
                {
                    CommonPopup popup   = Singleton<PopupManager>.instance.Show<CommonPopup>();
                    string title        = I2.Loc.LocalizationManager.GetTermTranslation("Fail", false);
                    string desc         = I2.Loc.LocalizationManager.GetTermTranslation("FailToGetAD", false);
                    popup.Init(title, desc);
                    popup.SetCloseCallback( delegate()
                    {
                        Singleton<PopupManager>.instance.Close<AdventureChargePopup>();
                        m_adventureChargePopup  = null;
                    } );
                }
                break;
            }
        }
    }

    void OnAdAvailabilityChange(bool avail, string zoneId)
    {
        Debug.Log("UIBottom:: OnAdAvailabilityChange - Ad Availability Changed to available=" + avail + " In zone: " + zoneId);
    }
    
    // 콜백함수 리스트
    public delegate void GameEndCallback(eGameEndType _type, int _index);
    /// <summary>
    /// Delegate types used by the setters above; all return void.
    /// </summary>
    public delegate void UITopRefreshCallback();
    public delegate void AchievementClearCallback(string _id);
    public delegate void ShowADCallback(ePopupADType _type);
    public delegate void CheckAddMoneyAchievementCallback(int _addMoney);
    public delegate void StartSubGradeCallback(eSubGrade _subGrade);
}
