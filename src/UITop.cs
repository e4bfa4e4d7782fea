/*
 * Drives the top bar of the game screen: it mirrors the shared PlayerInfo into progress bars and
 * labels, refills HP on a timer, and routes the bar's buttons to popups, pause and resume, the
 * shop and end-of-game callbacks. Awake caches the player info, localizes fixed texts, prepares
 * each button's tween and calls Refresh. Refresh also decides whether the recharge timer in Update
 * runs. Owners inject behaviour through the three Set...Callback methods, and the click handlers
 * call these only when they are set. Click handlers and tween-finished handlers share btnTPList by
 * fixed index.
 */
using UnityEngine;
using System.Collections.Generic;


public class UITop : MonoBehaviour
{
    public delegate void ShowShopCallback();
    public delegate void GameEndCallback(eGameEndType _type, int _index);
    public delegate void AchievementClearCallback(string _id);


    public UISprite exProgressBar;
    public UISprite hpProgressBar;
    public UILabel levelLabel;
    public UILabel levelShadowLabel;
    public UILabel moneyLabel;
    public UILabel hpStatusLabel;
    public UILabel exStatusLabel;
    public UILabel promotionPercentLabel;
    public UILabel gradeLabel;
    public UILabel levelTextLabel;
    public UILabel experienceTextLabel;
    public UILabel gradeTextLabel;
    public UILabel HPTextLabel;
    public UILabel myCompanyLabel;
    public UILabel myCompanyShadowLabel;
    public UIButton btnVolunteer;

    public GameObject otherCompany;
    public GameObject myCompany; 

    /// <summary>
    /// Indexed by position in the handlers: 0 Setting, 1 GoldPlus, 2 Volunteer, 3 Ranking, 4
    /// Camera, so it needs at least five entries in that order.
    /// </summary>
    public List<TweenPosition> btnTPList;


    /// <summary>
    /// m_time accumulates frame time and m_passTime is the threshold it must exceed for the next HP
    /// tick. Update ignores both while m_isHPRechargingTime is false, leaving m_time where it
    /// stopped.
    /// </summary>
    float m_time;
    float m_passTime;
    bool m_isHPRechargingTime;
    PlayerInfo m_myPlayerInfo;
    ShowShopCallback m_showShopCallback;
    GameEndCallback m_gameEndCallback;
    AchievementClearCallback m_AchievementClearCallback;
    string m_promotionPercentStr = string.Empty;


    void Awake()
    {
        m_myPlayerInfo = GameManager.instance.myPlayerInfo;

        // Seeding both values with deltaTime makes the first tick come after about hpChargingTime
        // seconds of accumulated frame time, the same way Update restarts each cycle.
        m_time = Time.deltaTime;
        m_passTime = Time.deltaTime + m_myPlayerInfo.hpChargingTime;
        levelLabel.text = m_myPlayerInfo.level.ToString();
        levelShadowLabel.text = m_myPlayerInfo.level.ToString();

        otherCompany.SetActive(true);

        levelTextLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("UITop_LevelText");
        experienceTextLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("UITop_Experience");
        gradeTextLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("UITop_GradeText");
        HPTextLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("UITop_HPText");
        myCompanyLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("UITop_MyCompany");
        myCompanyShadowLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("UITop_MyCompany");

        myCompany.SetActive(false);
        m_promotionPercentStr = I2.Loc.LocalizationManager.GetTermTranslation("UITop_Percent");


        // Each tween starts at the button's current position and ends at the same x with the
        // designed y scaled by the screen ratio, so buttons move only vertically; at ratio 1.5 a
        // to.y of -10 becomes -15.
        for (int ii = 0; ii < btnTPList.Count; ++ii)
        {
            TweenPosition btnTP = btnTPList[ii];
            btnTP.from = btnTP.transform.localPosition;
            Vector3 position = btnTP.to;
            position.x = btnTP.transform.localPosition.x;
            position.y = position.y * GameManager.instance.GetScreenRatio();
            btnTP.to = position;
        }

        // The level label and its shadow get the same offset so they stay aligned: plus 16 times
        // the ratio for English, minus 4 times it for Japanese, none otherwise.
        if (GameManager.instance.localizeType == eLocalizeType.English)
        {
            Vector3 position = levelLabel.transform.localPosition;
            position.x += 16 * GameManager.instance.GetScreenRatio();
            levelLabel.transform.localPosition = position;

            position = levelShadowLabel.transform.localPosition;
            position.x += 16 * GameManager.instance.GetScreenRatio();
            levelShadowLabel.transform.localPosition = position;
        }
        else if (GameManager.instance.localizeType == eLocalizeType.Japanese)
        {
            Vector3 position = levelLabel.transform.localPosition;
            position.x -= 4 * GameManager.instance.GetScreenRatio();
            levelLabel.transform.localPosition = position;

            position = levelShadowLabel.transform.localPosition;
            position.x -= 4 * GameManager.instance.GetScreenRatio();
            levelShadowLabel.transform.localPosition = position;
        }

        // Runs last so the bars, labels, company view and recharge flag match the player state
        // before the first Update.
        Refresh();
    }

    void Update()
    {
        // While paused the timer does not advance, so pausing delays the next HP tick rather than
        // skipping it.
        if (GameManager.instance.isGamePause)
            return;

        if (m_isHPRechargingTime == false)
            return;

        // Example: with hpChargingTime 5 and a first deltaTime of 0.02, m_passTime is 5.02. The
        // tick fires on the first frame where m_time exceeds that value, adds hpChargeQuantity HP
        // and restarts the cycle; Refresh then stops recharging once HP reaches maxHP.
        if (m_time > m_passTime)
        {
            m_time = Time.deltaTime;
            m_passTime = Time.deltaTime + m_myPlayerInfo.hpChargingTime;
            m_myPlayerInfo.AddHP(m_myPlayerInfo.hpChargeQuantity);
            Refresh();
        }
        else
        {
            m_time += Time.deltaTime;
        }
    }

    public void SetAchievementClearCallback(AchievementClearCallback callback)
    {
        m_AchievementClearCallback = callback;
    }
    
    /// <summary>
    /// Recomputes every HUD element from m_myPlayerInfo and the current grade's experience target.
    /// Once the game has ended it returns at once, leaving the labels and the recharge flag as they
    /// were.
    /// </summary>
    public void Refresh()
    {
        if (GameManager.instance.isGameEnd)
            return;

        GradeData gradeData = GameManager.instance.GetMyGradeData();
        exProgressBar.fillAmount = (float)m_myPlayerInfo.experience / (float)gradeData.experience;
        hpProgressBar.fillAmount = (float)m_myPlayerInfo.hp / (float)m_myPlayerInfo.maxHP;
        gradeLabel.text = m_myPlayerInfo.GetMyGradeName();
        moneyLabel.text = m_myPlayerInfo.money.ToString();
        // The percentage is capped for display only: 130 shows the prefix plus 100%, while 42.5
        // shows the prefix plus 42.5% through default float formatting.
        if (m_myPlayerInfo.promotionPercent > 100f)
            promotionPercentLabel.text = m_promotionPercentStr + "100%";
        else
            promotionPercentLabel.text = m_promotionPercentStr + m_myPlayerInfo.promotionPercent + "%";
        // Status texts are clamped to the maximum, so hp 120 of 100 reads 100/100, while the bar
        // fills above use the raw ratios.
        if (m_myPlayerInfo.hp > m_myPlayerInfo.maxHP)
        {
            hpStatusLabel.text = m_myPlayerInfo.maxHP + "/" + m_myPlayerInfo.maxHP;
        }
        else
        {
            hpStatusLabel.text = m_myPlayerInfo.hp + "/" + m_myPlayerInfo.maxHP;
        }

        if (m_myPlayerInfo.experience > gradeData.experience)
        {
            exStatusLabel.text = gradeData.experience + "/" + gradeData.experience;
        }
        else
        {
            exStatusLabel.text = m_myPlayerInfo.experience + "/" + gradeData.experience;
        }

        // Recharging runs while HP is below max and stops at or above it.
        if (m_myPlayerInfo.hp < m_myPlayerInfo.maxHP)
        {
            m_isHPRechargingTime = true;
        }
        else
        {
            m_isHPRechargingTime = false;
        }

        // A President sees the retirement button and myCompany in place of the promotion
        // percentage and otherCompany; every other grade gets the reverse.
        if (m_myPlayerInfo.grade == (int)eGrade.President)
        {
            btnVolunteer.gameObject.SetActive(true);  // enable - Volunteered Retirement Button 
            promotionPercentLabel.gameObject.SetActive(false); // Disable other Percentage Text 
            
            myCompany.SetActive(true);
            otherCompany.SetActive(false);
        }
        else
        {
            btnVolunteer.gameObject.SetActive(false);
            promotionPercentLabel.gameObject.SetActive(true);

            myCompany.SetActive(false);
            otherCompany.SetActive(true);
        }
    }

    public void SetShowShopCallback(ShowShopCallback callback)
    {
        m_showShopCallback = callback;
    }
    public void SetGameEndCallback(GameEndCallback callback)
    {
        m_gameEndCallback = callback;
    }

    // Click Event
    public void OnClickSetting()
    {
        if (GameManager.instance.isFeverTime)
            return; // Click prevention when Fever.

        SoundManager.instance.PlayEffect(eEffectSoundType.TopButtonClick);

        // Pauses before any popup opens. Only the settings popup's close callback resumes, so when
        // the tutorial shows first the game stays paused across both popups.
        GameManager.instance.SetGamePause();

        btnTPList[0].enabled = true;
        btnTPList[0].PlayForward();

        // Tutorial id 9 is marked seen only when its popup closes, and the settings popup is
        // opened from that close callback.
        bool isTutorialSeen = GameManager.instance.GetTutorialCheck(9);
        
        if (!isTutorialSeen)
        {
            TutorialPopup tutorialPopup = PopupManager.instance.Show<TutorialPopup>(false);
            tutorialPopup.Init(9);
            tutorialPopup.SetCloseCallback(() => {
                GameManager.instance.SetTutorialCheck(9, true);

                SettingPopup settingPopup = PopupManager.instance.Show<SettingPopup>(true);
                settingPopup.SetCloseCallback(() => {
                    GameManager.instance.SetGameResume();
                });
            });
        }
        else
        {
            SettingPopup settingPopup = PopupManager.instance.Show<SettingPopup>(true);
            settingPopup.SetCloseCallback(() => {
                GameManager.instance.SetGameResume();
            });
        }        
    }

    public void OnClickGoldPlus()
    {
        if (GameManager.instance.isFeverTime)
            return; // Click prevention when Fever.

        SoundManager.instance.PlayEffect(eEffectSoundType.TopButtonClick);

        btnTPList[1].enabled = true;
        btnTPList[1].PlayForward();

        // Unlike Setting and Ranking, this handler does not pause the game.
        if (m_showShopCallback != null)
            m_showShopCallback();
    }

    /// <summary>
    /// Fever time is not checked here. Dismissing the prompt resumes the game.
    /// </summary>
    public void OnClickVolunteer()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.TopButtonClick);

        GameManager.instance.SetGamePause();

        btnTPList[2].enabled = true;
        btnTPList[2].PlayForward();

        // Confirming calls the end callback with VolunteeredRetirement. The close callback resumes
        // only if isGameEnd is still false, so a game that has ended by then stays paused.
        CommonPopup commonPopup = PopupManager.instance.Show<CommonPopup>();
        commonPopup.Init(I2.Loc.LocalizationManager.GetTermTranslation("VoluntaryRetirement"), 
                                        I2.Loc.LocalizationManager.GetTermTranslation("VoluntaryRetirementDesc"), 
                                        string.Empty, 
                                        () => 
        {
            if (m_gameEndCallback != null)
                m_gameEndCallback(eGameEndType.VolunteeredRetirement, 17);
        });
        commonPopup.SetCloseCallback(() => {
            if (!GameManager.instance.isGameEnd)
                GameManager.instance.SetGameResume();
        });
    }

    public void OnClickRanking()
    {
        if (GameManager.instance.isFeverTime)
            return; // Click prevention when Fever.

        SoundManager.instance.PlayEffect(eEffectSoundType.TopButtonClick);

        GameManager.instance.SetGamePause();

        btnTPList[3].enabled = true;
        btnTPList[3].PlayForward();

        RankingPopup rankingPopup = PopupManager.instance.Show<RankingPopup>();
        rankingPopup.SetCloseCallback(() => {
            GameManager.instance.SetGameResume();
        });
    }

    public void OnClickCamera()
    {
        if (GameManager.instance.isFeverTime)
            return; // Click prevention when Fever.

        if (GameManager.instance.isClickCamera)
            return;

        SoundManager.instance.PlayEffect(eEffectSoundType.TopButtonClick);
        SoundManager.instance.PlayEffect(eEffectSoundType.CameraClick);

        btnTPList[4].enabled = true;
        btnTPList[4].PlayForward();

        // GameManager decides whether this click ends the game. If it does, the end callback runs,
        // then the spill event flag is set, then the achievement callback runs when set and
        // IsAchievementUpdateOk returns false. Otherwise the click is passed to
        // GameManager.OnClickCamera. No pause is set on either path.
        bool gameEnd = GameManager.instance.CheckGameEnd(eGameEndType.CompanySecretSpill, 11);
        
        if (gameEnd)
        {
            if (m_gameEndCallback != null)
                m_gameEndCallback(eGameEndType.CompanySecretSpill, 11);

            GameManager.instance.SetCompanySecretSpillEvent(true);

            if (m_AchievementClearCallback != null)
            {
                if (GameManager.instance.IsAchievementUpdateOk("ACHIEVEMENT_ID_PLACEHOLDER") == false)
                {
                    m_AchievementClearCallback("achievement_employers_secret");
                }
            }
        }
        else
        {
            GameManager.instance.OnClickCamera();
        }
    }

    public void OnClickShop()
    {
        if (GameManager.instance.isFeverTime)
            return; // Click prevention when Fever.

        // Uses the menu sound and no button tween, unlike OnClickGoldPlus, which opens the same
        // shop callback.
        SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);

        if (m_showShopCallback != null)
            m_showShopCallback();
    }
    
    /// <summary>
    /// Each finished handler rewinds its tween and disables it, so the matching click handler can
    /// enable it and play it again from the start.
    /// </summary>
    public void OnFinishedClickSetting() // TweenWindow - Finished Event
    {
        btnTPList[0].ResetToBeginning();
        btnTPList[0].enabled = false;
    }

    public void OnFinishedClickGoldPlus() // TweenWindow - Finished Event
    {
        btnTPList[1].ResetToBeginning();
        btnTPList[1].enabled = false;
    }

    public void OnFinishedClickVolunteer() // TweenWindow - Finished Event
    {
        btnTPList[2].ResetToBeginning();
        btnTPList[2].enabled = false;
    }

    public void OnFinishedClickRanking() // TweenWindow - Finished Event
    {
        btnTPList[3].ResetToBeginning();
        btnTPList[3].enabled = false;
    }

    public void OnFinishedClickCamera() // TweenWindow - Finished Event
    {
        btnTPList[4].ResetToBeginning();
        btnTPList[4].enabled = false;
    }
}
