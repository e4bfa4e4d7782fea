/*
 * Runs the opening scene. The background scrolls for 3 seconds, then the story text appears with
 * the player's level filled in, and a click or skip resolves the interview through
 * GameManager.CheckGameEnd. A pass saves, shows a promotion popup and loads the Loading scene
 * bound for NewGame. A fail adds level, fail and retirement counts, updates Google Play
 * achievements and leaderboard, and chains the game-end, optional tutorial and result popups
 * before reloading Opening through the Loading scene. OnAchievementUpdated records per ID whether
 * an update succeeded, and the fail path reads those records.
 */
using UnityEngine;
using System.Collections.Generic;

public class Opening : MonoBehaviour
{
    /// <summary>
    /// Backdrop objects by level: index 0 shows at level 1, index 1 at level 3 and above, and level
    /// 2 shows neither.
    /// </summary>
    public List<GameObject> charBack = new List<GameObject>();
    
    //Background
    public UISprite background;
    public UISprite character;
    public UILabel storyLabel;
    public UILabel clickLabel;
    public UILabel skipLabel;
    public UILabel versionLabel;
    public TweenPosition backTP;
    public GameObject btnSkip;

    /// <summary>
    /// Guards: background click and skip each run once; the exit-prompt flag holds until that popup
    /// closes.
    /// </summary>
    bool m_isClickBack;
    bool m_isClickSkip;
    bool m_isClickBackButton;
    
    int m_level;
    OpeningStory m_storyData;
    
    /// <summary>
    /// Filled in Start from GameManager; OnClickPercentUP and OnClickPercentZero overwrite
    /// successPercent.
    /// </summary>
    public float successPercent;
    public float increasedPercent;
    public float maxPercent;

    void Start()
    {
        SoundManager.instance.PlayBGM(eSceneType.Opening);
        
        storyLabel.gameObject.SetActive(false);

        versionLabel.text = Singleton<GameManager>.instance.bundleVersion;

        clickLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Click");
        skipLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Skip");

        // Tween runs between the two edges so a taller background scrolls its full extra height,
        // e.g. background 1600 and screen 1280 give -160 to 160.
        float height = (background.height - Singleton<GameManager>.instance.screenHeight) / 2f;

		backTP.from = new Vector3(0f, -height, 0f);
        backTP.to = new Vector3(0f, height, 0f);

        m_level = Singleton<GameManager>.instance.myPlayerInfo.level;
        m_storyData = Singleton<GameManager>.instance.GetOpeningStoryData();

        // successPercent is read for retirement index 1; the other two come from the InterviewFail
        // retirement data.
        successPercent = Singleton<GameManager>.instance.GetRetirementPercent(1);
        RetirementData data = Singleton<GameManager>.instance.GetRetirementData(eGameEndType.InterviewFail);
        increasedPercent = data.increasedPercent;
        maxPercent = data.maxPercent;

        SetCharacter();
        SetCharacterBack();

        // Skip button shows only once level reaches etcData.skipOpeningNum.
        if (m_level < Singleton<GameManager>.instance.etcData.skipOpeningNum)
            btnSkip.SetActive(false);
        else
            btnSkip.SetActive(true);


        // OnClickSkip cancels this same name, so a skip within 3 seconds stops the delayed story
        // display.
        Invoke("OnFinishedMoveBackground", 3f);
        // The handler is removed in OnDestroy.
        GooglePlayManager.ActionAchievementUpdated += OnAchievementUpdated;
    }

    void OnDestroy()
    {
        GooglePlayManager.ActionAchievementUpdated -= OnAchievementUpdated;
    }

    void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKeyDown(KeyCode.Escape) == true)
            {
                // Back key first closes popups, a tutorial popup before the top one, and does
                // nothing else on that press.
                if (Singleton<PopupManager>.instance.GetCurrentPopupCount() > 0)
                {
                    if (Singleton<PopupManager>.instance.IsContainPopup<TutorialPopup>())
                        Singleton<PopupManager>.instance.Close<TutorialPopup>();
                    else
                        Singleton<PopupManager>.instance.CloseTopPopup();
                    return;
                }

                // Blocks a second exit prompt while one is open; the close callback clears the
                // flag and resumes the game.
                if (m_isClickBackButton)
                    return;
                
                m_isClickBackButton = true;

                Singleton<GameManager>.instance.SetGamePause();

                CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>();
                popup.Init(I2.Loc.LocalizationManager.GetTermTranslation("GameExit")
                        , I2.Loc.LocalizationManager.GetTermTranslation("YouWantGameExit")
                        , string.Empty
                        , delegate ()
                        {
                            // SettingNotifications has to run before the process is killed.
                            Singleton<GameManager>.instance.SettingNotifications();

                            System.Diagnostics.Process.GetCurrentProcess().Kill();
                            Application.Quit();
                        }
                );

                popup.SetCloseCallback(delegate ()
                    {
                        m_isClickBackButton = false;
                        Singleton<GameManager>.instance.SetGameResume();
                    }
                );
            }
		}
    }

    /// <summary>
    /// The pause flag is not taken, so game data is saved on every call of this message.
    /// </summary>
    void OnApplicationPause()
    {
		Debug.Log("Opening:: OnApplicationPause - ");
        Singleton<GameManager>.instance.SaveGameData();
    }

    void OnApplicationQuit()
    {
		Debug.Log("Opening:: OnApplicationQuit - ");
        Singleton<GameManager>.instance.SaveGameData();
    }
    
    public void OnClickBackgrond()
    {
        if (m_isClickBack)
            return;

        // Proceeds only when the story label has no TypewriterEffect component; otherwise the
        // click does nothing and m_isClickBack stays false, so a later click can still proceed.
        TypewriterEffect effect = storyLabel.GetComponent<TypewriterEffect>();
        if(effect == null)
        {
            OnClickSkip();
            m_isClickBack = true;
        }
    }

    /// <summary>
    /// Sets retirement index 1 to 100 and successPercent to maxPercent, then resolves the interview
    /// as a skip would.
    /// </summary>
    public void OnClickPercentUP()
    {
        Singleton<GameManager>.instance.ChangeRetirementPercent(1, 100f);

        this.successPercent = this.maxPercent;

        OnClickSkip();
    }

    /// <summary>
    /// Sets retirement index 1 to 0 and successPercent to 0, then resolves the interview.
    /// </summary>
    public void OnClickPercentZero()
    {
        Singleton<GameManager>.instance.ChangeRetirementPercent(1, 0f);

        successPercent = 0f;

        OnClickSkip();
    }

    /// <summary>
    /// Background click, skip button and both percent buttons all resolve the interview here;
    /// m_isClickSkip makes it run once.
    /// </summary>
    public void OnClickSkip()
    {
        if (m_isClickSkip)
            return;

        m_isClickSkip = true;

        // Background snaps to the tween's end point before the tween stops, as if the scroll had
        // finished.
        background.transform.localPosition = backTP.to;
        backTP.enabled = false;
        CancelInvoke("OnFinishedMoveBackground");
        
        TypewriterEffect effect = storyLabel.GetComponent<TypewriterEffect>();
        if (effect != null)
        {
            effect.enabled = false;
        }
        
        storyLabel.gameObject.SetActive(true);
        // Term name uses the story index in two digits (index 3 gives "OpeningStory03"); its {0}
        // placeholder takes the player's level.
        string text = I2.Loc.LocalizationManager.GetTermTranslation(string.Format("OpeningStory{0:00}", m_storyData.index));
        storyLabel.text = string.Format(text, m_level);

        ShowClickLabel();

        // First call at once, then every 0.5 seconds while this object lives.
        InvokeRepeating("VolumeDownBGM", 0f, 0.5f);

        PromotionPopup popup = Singleton<PopupManager>.instance.Show<PromotionPopup>(false);
        string screeningText = I2.Loc.LocalizationManager.GetTermTranslation("ScreeningOfInterview");
        // True means the interview failed; it picks the callback the screening popup calls next.
        bool isFail = Singleton<GameManager>.instance.CheckGameEnd(eGameEndType.InterviewFail, 1);
        if (!isFail)
        {
            popup.Init(screeningText, ShowSuccessPopup);
            Singleton<GameManager>.instance.SaveGameData();
            // isSkipOpening ends as 1 after a pass and 0 after a fail.
            EncryptedPlayerPrefs.SetInt("isSkipOpening", 1);
        }
        else
        {
            popup.Init(screeningText, ShowFailPopup);
            // Counts are added before SaveGameData so the saved data includes this failure.
            Singleton<GameManager>.instance.myPlayerInfo.AddLevel(1);
            Singleton<GameManager>.instance.myPlayerInfo.AddInterviewFailCount(1);
            Singleton<GameManager>.instance.myPlayerInfo.AddRetirementCount(1);
            
            EncryptedPlayerPrefs.SetInt("isSkipOpening", 0);
            Singleton<GameManager>.instance.SaveGameData();
            // Achievements and leaderboard are touched only when Google Play is connected and the
            // network is reachable.
            if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
            {
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    /////////////////////////////////////
                    // Achievement
                    /////////////////////////////////////
                    if (Singleton<GameManager>.instance.IsClearAchievement("achievement_interview_starter") &&
                        !Singleton<GameManager>.instance.IsAchievementUpdateOk("YOUR_ACHIEVEMENT_INTERVIEW_STARTER_ID"))
                    {
                        // Each interview achievement steps by the larger amount (5, 10 or 30) when
                        // GameManager reports it cleared and no OK update is recorded for its ID;
                        // otherwise by 1.
                        SA_Singleton<GooglePlayManager>.instance.IncrementAchievement("achievement_interview_starter", 5);
                    }
                    else
                    {
                        SA_Singleton<GooglePlayManager>.instance.IncrementAchievement("achievement_interview_starter", 1);
                    }

                    if (Singleton<GameManager>.instance.IsClearAchievement("achievement_interview_proficient") &&
                        !Singleton<GameManager>.instance.IsAchievementUpdateOk("YOUR_ACHIEVEMENT_INTERVIEW_PROFICIENT_ID"))
                    {
                        SA_Singleton<GooglePlayManager>.instance.IncrementAchievement("achievement_interview_proficient", 10);
                    }
                    else
                    {
                        SA_Singleton<GooglePlayManager>.instance.IncrementAchievement("achievement_interview_proficient", 1);
                    }

                    if (Singleton<GameManager>.instance.IsClearAchievement("achievement_interview_craftsmen") &&
                        !Singleton<GameManager>.instance.IsAchievementUpdateOk("YOUR_ACHIEVEMENT_INTERVIEW_CRAFTSMEN_ID"))
                    {
                        SA_Singleton<GooglePlayManager>.instance.IncrementAchievement("achievement_interview_craftsmen", 30);
                    }
                    else
                    {
                        SA_Singleton<GooglePlayManager>.instance.IncrementAchievement("achievement_interview_craftsmen", 1);
                    }


                    // Retirement achievements change only under that same condition, by 10, 20, 40
                    // or 60, with no step of 1 otherwise.
                    if (Singleton<GameManager>.instance.IsClearAchievement("achievement_retire_starter") &&
                        !Singleton<GameManager>.instance.IsAchievementUpdateOk("YOUR_ACHIEVEMENT_RETIRE_STARTER_ID"))
                    {
                        SA_Singleton<GooglePlayManager>.instance.IncrementAchievement("achievement_retire_starter", 10);
                    }

                    if (Singleton<GameManager>.instance.IsClearAchievement("achievement_retire_proficient") &&
                        !Singleton<GameManager>.instance.IsAchievementUpdateOk("YOUR_ACHIEVEMENT_RETIRE_PROFICIENT_ID"))
                    {
                        SA_Singleton<GooglePlayManager>.instance.IncrementAchievement("achievement_retire_proficient", 20);
                    }

                    if (Singleton<GameManager>.instance.IsClearAchievement("achievement_retire_craftsmen") &&
                        !Singleton<GameManager>.instance.IsAchievementUpdateOk("YOUR_ACHIEVEMENT_RETIRE_CRAFTSMEN_ID"))
                    {
                        SA_Singleton<GooglePlayManager>.instance.IncrementAchievement("achievement_retire_craftsmen", 40);
                    }

                    if (Singleton<GameManager>.instance.IsClearAchievement("achievement_retire_king") &&
                        !Singleton<GameManager>.instance.IsAchievementUpdateOk("YOUR_ACHIEVEMENT_RETIRE_KING_ID"))
                    {
                        SA_Singleton<GooglePlayManager>.instance.IncrementAchievement("achievement_retire_king", 60);
                    }

                    /////////////////////////////////////
                    // Leader board
                    /////////////////////////////////////
                    if(Singleton<GameManager>.instance.myPlayerInfo.retirementCount > 1000000)
                    {
                        // Above 1,000,000 retirements the leaderboard is reset instead of the
                        // count being submitted.
                        SA_Singleton<GooglePlayManager>.instance.ResetLeaderBoard("YOUR_LEADERBOARD_RETIRE_RANKING_ID");
                    }
                    else
	    			{
		    		    // The submitted count already includes the AddRetirementCount above.
		    		    SA_Singleton<GooglePlayManager>.instance.SubmitScore("leaderboard_retire_ranking", Singleton<GameManager>.instance.myPlayerInfo.retirementCount);
	    			}
                }
            }
        }
    }

    void VolumeDownBGM()
    {
        SoundManager.instance.SetBGMVolumeDown(eSceneType.Opening);
    }
    
    void OnFinishedMoveBackground()
    {
        // Story appears after the background scroll; the click prompt follows clickTextViewTime
        // seconds later.
        SoundManager.instance.PlayEffect(eEffectSoundType.Typing);
        storyLabel.gameObject.SetActive(true);
        string text = I2.Loc.LocalizationManager.GetTermTranslation(string.Format("OpeningStory{0:00}", m_storyData.index));
        storyLabel.text = string.Format(text, m_level);

        Invoke("ShowClickLabel", m_storyData.clickTextViewTime);
    }
    
    void ShowClickLabel()
    {
        btnSkip.SetActive(false);
        clickLabel.gameObject.SetActive(true);
    }
    
    void SetCharacter()
    {
        // Returns early without player info or grade data, leaving the sprite as placed in the
        // scene.
        if (Singleton<GameManager>.instance.myPlayerInfo == null)
            return;

        GradeData gradeData = Singleton<GameManager>.instance.GetMyGradeData();
        if (gradeData == null)
            return;

        string charImgPath = string.Format(gradeData.imgPath, "01");
        character.spriteName = charImgPath + "_1";

        CharacterAnimation charAnimation = character.GetComponent<CharacterAnimation>();
        charAnimation.namePrefix = charImgPath;
    }

    void SetCharacterBack()
    {
        if (Singleton<GameManager>.instance.myPlayerInfo == null)
            return;

        if (m_level == 1 && charBack.Count > 0)
        {
            GameObject go = charBack[0];
            go.SetActive(true);
        }
        else if(m_level >= 3 && charBack.Count > 1)
        {
            GameObject go = charBack[1];
            go.SetActive(true);

            TweenPosition tp = go.GetComponent<TweenPosition>();
            // Backdrop tween is set relative to the character height: height 300 at ratio 1 runs
            // from 320 to 230.
            float start = character.height + (20f * Singleton<GameManager>.instance.GetScreenRatio());
            tp.from = new Vector3(0f, start, 0f);
            float end = character.height - (70f * Singleton<GameManager>.instance.GetScreenRatio());
            tp.to = new Vector3(0f, end, 0f);
            tp.enabled = true;

            TweenAlpha ta = go.GetComponent<TweenAlpha>();
            ta.enabled = true;
        }
    }

    void ShowSuccessPopup()
    {
        SoundManager.instance.StopBGM(eSceneType.Opening);

        PromotionSuccessPopup popup = Singleton<PopupManager>.instance.Show<PromotionSuccessPopup>();
        GradeData gradeData = Singleton<GameManager>.instance.GetMyGradeData();

        string title = I2.Loc.LocalizationManager.GetTermTranslation("Success");
        // Grade padded to two digits, e.g. grade 2 gives "GradeName02"; the description is that
        // grade text, a newline, then the severance label and the amount.
        string gradeStr = I2.Loc.LocalizationManager.GetTermTranslation(string.Format("GradeName{0:00}", Singleton<GameManager>.instance.myPlayerInfo.grade));
        string desc = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("InterviewSuccessDesc"), gradeStr);
        desc += "\n";
        desc += I2.Loc.LocalizationManager.GetTermTranslation("SeverancePay");
        desc += string.Format("{0}", gradeData.severancePay);

        string gradeDesc = I2.Loc.LocalizationManager.GetTermTranslation(string.Format("GradeDesc{0:00}", gradeData.index));

        popup.Init(title, desc, gradeDesc, gradeData.imgPath);
        popup.SetCloseCallback(ClosePromotionSuccessPopup);
    }

    void ShowFailPopup()
    {
        SoundManager.instance.StopBGM(eSceneType.Opening);
        
        // Retirement is recorded first, and both percentages are read before
        // IncreaseRetirementPercent, so the popup gets values from before the increase.
        Singleton<GameManager>.instance.AddMyRetirement(eGameEndType.InterviewFail, 1, true);

        GradeData gradeData = Singleton<GameManager>.instance.GetMyGradeData();

        int index = Singleton<GameManager>.instance.GetRetirementIndex(eGameEndType.InterviewFail, 1);
        float prevPercent = Singleton<GameManager>.instance.GetRetirementPercent(index);
        float nextPercent = Singleton<GameManager>.instance.GetNextRetirementPercent(index);
        Singleton<GameManager>.instance.IncreaseRetirementPercent(eGameEndType.InterviewFail, 1);

        GameEndPopup popup = Singleton<PopupManager>.instance.Show<GameEndPopup>(false);
        popup.Init(eGameEndType.InterviewFail, 1, I2.Loc.LocalizationManager.GetTermTranslation("EmploymentPreparation"), eSubGrade.None, gradeData.severancePay, prevPercent, nextPercent, OnCloseGameEndPopup);
    }
    
    void ClosePromotionSuccessPopup()
    {
        // Empties the popups, then stores Opening as previous and NewGame as next for the Loading
        // scene, which reads these numbers.
        Singleton<PopupManager>.instance.Clear();

        Singleton<GameManager>.instance.SetPrevSceneNum((int)eSceneType.Opening);
        Singleton<GameManager>.instance.SetNextSceneNum((int)eSceneType.NewGame);
        Singleton<GameManager>.instance.SetIsNewGame(true);

        Application.LoadLevel((int)eSceneType.Loading);
    }
    
    void OnCloseGameEndPopup(eGameEndType type, int index, float prevPercent, float nextPercent, string gradeStr, eSubGrade subGrade, int severancePay)
    {
        // On the first visit shows the retirement-rate tutorial, marks it seen on close and calls
        // itself again with the same arguments, which then takes the result-popup branch.
        bool result = Singleton<GameManager>.instance.GetTutorialCheck((int)ePageTutorialType.RetirementRate);
        if (result == false)
        {
            TutorialPopup popup = Singleton<PopupManager>.instance.Show<TutorialPopup>(false);
            popup.Init((int)ePageTutorialType.RetirementRate);
            popup.SetCloseCallback(delegate ()
            {
                Singleton<GameManager>.instance.SetTutorialCheck((int)ePageTutorialType.RetirementRate, true);

                OnCloseGameEndPopup(type, index, prevPercent, nextPercent, gradeStr, subGrade, severancePay);
            });
        }
        else
        {
            RetirementData data = Singleton<GameManager>.instance.GetRetirementData(eGameEndType.InterviewFail);

            ResultPopup rPopup = Singleton<PopupManager>.instance.Show<ResultPopup>(false);
            // The game-end type is passed both as itself and as its int value.
            rPopup.Init(type, (int)type,
                I2.Loc.LocalizationManager.GetTermTranslation(string.Format("RetirementTitle{0:00}", data.index)),
                I2.Loc.LocalizationManager.GetTermTranslation(string.Format("RetirementDesc{0:00}", data.index)),
                gradeStr, subGrade, severancePay, prevPercent, nextPercent,
                CloseResultPopup);
        }
        
    }

    void CloseResultPopup(eGameEndType type)
    {
        Singleton<PopupManager>.instance.Clear();
        
        Singleton<GameManager>.instance.SetPrevSceneNum((int)eSceneType.Opening);
        // Next scene is Opening again, so after a failure the opening replays through the Loading
        // scene.
        Singleton<GameManager>.instance.SetNextSceneNum((int)eSceneType.Opening);
        
        Application.LoadLevel((int)eSceneType.Loading);
    }

    void OnAchievementUpdated(GP_GamesResult result)
    {
        // Records per achievement ID whether the update came back OK; OnClickSkip reads these
        // records to pick the increment.
        if (result.response == GP_GamesResponseCode.OK)
        {
            Singleton<GameManager>.instance.SetAchievementUpdateOk(result.achievementId, true);
        }
        else
        {
            Singleton<GameManager>.instance.SetAchievementUpdateOk(result.achievementId, false);
        }

        Debug.Log("Opening:: OnAchievementUpdated - Achievement Updated. Id: " + result.achievementId + "\n status: " + result.response.ToString());
        
    }
}
