/*
 * Runs the title screen. On first entry it sets up the game-wide managers and creates the sound
 * object, and it starts a Google Play connection whose event handlers each remove themselves after
 * one call. Start prepares the localized title and button sprites while hidden and schedules
 * EndLogo after 2.5 seconds; EndLogo then chains the title, button and effect animations through
 * timed Invoke calls and starts the menu music. Update handles the Android back key and scrolls
 * the cloud and building sprites on two fixed-interval timers. OnClickPlayGame, accepted only
 * after the logo phase, freezes Update, picks the next scene and loads the loading scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StartMenu : MonoBehaviour
{
    /// <summary>
    /// Minimum seconds between two scroll steps. Each step moves sprites by a fixed amount, so the
    /// scroll speed depends on how often the steps fire.
    /// </summary>
    private const float CLOUD_PASS_TIME = 0.01f;
    private const float BUILDING_PASS_TIME = 0.01f;

    public Camera mainCam;

    public UISprite background;
    public UILabel versionLabel; // 버전 정보 Label
    public GameObject logo;
    public GameObject characterGroup;
    public GameObject btnStart;
    public GameObject titleEffect;
    public List<UISprite> titleTextList;
    public List<UISprite> cloudList;
    public List<UISprite> buildingList01;
    public List<UISprite> buildingList02;
    public List<UISprite> buildingList03;
    public List<UISprite> titleEffectList;

    /// <summary>
    /// Guards OnClickPlayGame so that the start click is ignored during the 2.5-second logo phase.
    /// </summary>
    private bool m_isEndLogo; // 로고 출력 완료 유무
    private bool m_isClickBackButton; // 백버튼 클릭 유무
    /// <summary>
    /// Set when leaving for the loading scene; it stops all Update work, including back-key
    /// handling.
    /// </summary>
    private bool m_isPause;

    /// <summary>
    /// Round-robin position in titleEffectList for the next StartTitleEffect call.
    /// </summary>
    private int m_titleEffectIndex;

    /// <summary>
    /// Per-cloud step in local units, matched to cloudList by index.
    /// </summary>
    private List<float> m_cloudSpeed = new List<float>();
    /// <summary>
    /// Three per-layer steps; entries 0 to 2 are used by buildingList01 to buildingList03.
    /// </summary>
    private List<float> m_buildingSpeed = new List<float>();

    private float m_cloudTime;
    private float m_cloudPassTime;
    private float m_buildingTime;
    private float m_buildingPassTime;

    void Awake()
    {
        // One-time setup for the whole run. The flag is set first, so a later return to this scene
        // skips this block and the persistent SoundManager is not created a second time.
        if (!Singleton<GameManager>.instance.isInitData)
        {
            Singleton<GameManager>.instance.SetInitData(true);
            Singleton<GameManager>.instance.SetInitGameInfo(mainCam.pixelWidth, mainCam.pixelHeight);

            Singleton<XMLManager>.instance.InitXML();
            Singleton<GameManager>.instance.LoadGameData();

            Instantiate(Resources.Load(Defines.PREFAB_PATH + "SoundManager"));
        }

        // Handlers are attached before connect so they see the result of this attempt. Each
        // handler detaches itself after its first call, and OnDestroy detaches any that are left.
        if (!SA_Singleton<GooglePlayConnection>.instance.isInitialized)
        {
            GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
            GooglePlayConnection.ActionConnectionStateChanged += ActionConnectionStateChanged;
            GooglePlayConnection.ActionPlayerConnected += ActionPlayConnected;
            GooglePlayConnection.ActionPlayerDisconnected += ActionPlayDisConnected;
            GooglePlayConnection.instance.connect();
        }
    }

    // Use this for initialization
    void Start()
    {
        m_isEndLogo = false;
        Invoke("EndLogo", 2.5f);

        logo.SetActive(true);

        for (int i = 0; i < cloudList.Count; i++)
        {
            // Each cloud drifts at its own random step of 0.1 to 0.2 units per scroll step.
            float speed = UnityEngine.Random.Range(0.1f, 0.2f);
            m_cloudSpeed.Add(speed);
        }

        // Layer steps grow with the screen ratio; at a ratio of 2 they are 0.1, 0.4 and 0.8 units
        // per step.
        m_buildingSpeed.Add(0.05f * Singleton<GameManager>.instance.GetScreenRatio());
        m_buildingSpeed.Add(0.2f * Singleton<GameManager>.instance.GetScreenRatio());
        m_buildingSpeed.Add(0.4f * Singleton<GameManager>.instance.GetScreenRatio());

        // The locale index is stored as a translated term, and int.Parse throws if that term is
        // not an integer.
        string strIndex = I2.Loc.LocalizationManager.GetTermTranslation("LocalizeType");
        Singleton<GameManager>.instance.SetLocalizeType(int.Parse(strIndex));

        int index = 1;
        foreach (UISprite textSpr in titleTextList)
        {
            // {0:00} pads the counter to two digits, which gives Img_TitleText01, Img_TitleText02
            // and so on.
            textSpr.spriteName = I2.Loc.LocalizationManager.GetTermTranslation(string.Format("Img_TitleText{0:00}", index));
            // Free aspect lets MakePixelPerfect apply the sprite's native size. Switching to
            // height-based aspect afterwards makes the height change below scale the width as
            // well, so a native height of 100 at ratio 1.5 becomes 150, with the width in
            // proportion.
            textSpr.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            textSpr.MakePixelPerfect();
            textSpr.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
            textSpr.height = (int)(textSpr.height * Singleton<GameManager>.instance.GetScreenRatio());
            // These stay hidden until StartTitleTextAni01 and StartTitleTextAni02 reveal them.
            textSpr.gameObject.SetActive(false);
            index++;
        }
        btnStart.SetActive(false);
        UISprite btnSpr = btnStart.GetComponent<UISprite>();
        if (btnSpr != null)
        {
            btnSpr.spriteName = I2.Loc.LocalizationManager.GetTermTranslation("Img_BtnStart");
            btnSpr.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            btnSpr.MakePixelPerfect();
            btnSpr.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
            btnSpr.height = (int)(btnSpr.height * Singleton<GameManager>.instance.GetScreenRatio());
        }

        foreach (UISprite effectSpr in titleEffectList)
        {
            effectSpr.gameObject.SetActive(false);
        }

        Singleton<GameManager>.instance.SetBundleVersion(versionLabel.text);
    }

    // Update is called once per frame
    void Update()
    {
        if (m_isPause)
        {
            return;
        }

        // On the back key, an open popup is closed first, and only with no popup open does the
        // exit prompt appear. m_isClickBackButton keeps a second exit popup from opening until the
        // first one is closed.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            if (Singleton<PopupManager>.instance.GetCurrentPopupCount() > 0)
            {
                Singleton<PopupManager>.instance.CloseTopPopup();
                return;
            }

            if (m_isClickBackButton)
            {
                return;
            }

            m_isClickBackButton = true;
            Singleton<GameManager>.instance.SetGamePause();

            CommonPopup popupComp = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
            popupComp.Init(
                I2.Loc.LocalizationManager.GetTermTranslation("GameExit"),
                I2.Loc.LocalizationManager.GetTermTranslation("YouWantGameExit"), string.Empty,
                delegate()
                {
                    // Notifications are set up before the process is killed, since nothing runs
                    // after Kill.
                    Singleton<GameManager>.instance.SettingNotifications();
                    // 앱 종료
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                    Application.Quit();
                });
            // Closing the popup without confirming re-enables the back key and resumes the game
            // that was paused above.
            popupComp.SetCloseCallback(delegate ()
            {
                m_isClickBackButton = false;
                Singleton<GameManager>.instance.SetGameResume();
            });
        }

        // After each step the counter restarts at this frame's deltaTime and the target is set
        // 0.01 s above it, so the next step fires once later frames add more than 0.01 s. At 30
        // fps, with deltaTime about 0.033, a step fires every second frame. Before EndLogo both
        // fields are zero, so steps already fire during the logo phase.
        if (m_cloudTime > m_cloudPassTime)
        {
            StartCloudAni();

            m_cloudTime = Time.deltaTime;
            m_cloudPassTime = Time.deltaTime + CLOUD_PASS_TIME;
        }
        else
        {
            m_cloudTime += Time.deltaTime;
        }

        // Uses the same timing scheme as the clouds, here driving the building layers.
        if (m_buildingTime > m_buildingPassTime)
        {
            StartBuildingAni();

            m_buildingTime = Time.deltaTime;
            m_buildingPassTime = Time.deltaTime + BUILDING_PASS_TIME;
        }
        else
        {
            m_buildingTime += Time.deltaTime;
        }
    }

    void OnDestroy()
    {
        mainCam = null;
        background = null;
        logo = null;
        characterGroup = null;
        btnStart = null;
        titleEffect = null;
        // The lists are cleared and dropped, and pending Invoke and InvokeRepeating calls are
        // cancelled, so no scheduled animation method runs on this destroyed object.
        titleTextList.Clear();
        titleTextList = null;
        cloudList.Clear();
        cloudList = null;
        buildingList01.Clear();
        buildingList01 = null;
        buildingList02.Clear();
        buildingList02 = null;
        buildingList03.Clear();
        buildingList03 = null;
        titleEffectList.Clear();
        titleEffectList = null;
        m_cloudSpeed.Clear();
        m_cloudSpeed = null;
        m_buildingSpeed.Clear();
        m_buildingSpeed = null;
        CancelInvoke();
        // Detaches any Google Play handler that has not yet fired and removed itself.
        GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
        GooglePlayConnection.ActionConnectionStateChanged -= ActionConnectionStateChanged;
        GooglePlayConnection.ActionPlayerConnected -= ActionPlayConnected;
        GooglePlayConnection.ActionPlayerDisconnected -= ActionPlayDisConnected;
    }

    void OnApplicationPause()
    {
        Debug.Log("StartMenu:: OnApplicationPause - ");
    }

    void OnApplicationQuit()
    {
        Debug.Log("StartMenu:: OnApplicationQuit - ");
    }

    /// <summary>
    /// 게임 시작
    /// </summary>
    public void OnClickPlayGame()
    {
        if (!m_isEndLogo)
        {
            return;
        }

        Application.targetFrameRate = 30;

        SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);

        // A Google Play connection attempt still in progress is cancelled before leaving the menu.
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTING)
            GooglePlayConnection.instance.cancel();

        Resources.UnloadUnusedAssets();

        Singleton<PopupManager>.instance.Clear();

        // Stops Update from handling input or scrolling while the level loads.
        m_isPause = true;
        Singleton<GameManager>.instance.SetPrevSceneNum((int)eSceneType.StartMenu);

        // The skip flag is an int preference where nonzero means true: 1 goes straight to
        // GameMain, and 0 or a missing value goes to Opening. The choice is stored as the next
        // scene before the Loading scene is loaded.
        bool skipOpening = Convert.ToBoolean(EncryptedPlayerPrefs.GetInt("isSkipOpening", 0));
        if (skipOpening)
        {
            Singleton<GameManager>.instance.SetNextSceneNum((int)eSceneType.GameMain);
        }
        else
        {
            Singleton<GameManager>.instance.SetNextSceneNum((int)eSceneType.Opening);
        }
        Singleton<GameManager>.instance.SetIsNewGame(true);
        Application.LoadLevel((int)eSceneType.Loading);
    }

    /// <summary>
    /// ClearBtn 클릭
    /// </summary>
    public void OnClickClearBtn()
    {
        // Reloading right after clearing brings the in-memory game data in line with the cleared
        // data.
        Singleton<GameManager>.instance.ClearGameData();
        Singleton<GameManager>.instance.LoadGameData();
    }

    /// <summary>
    /// 버튼 스타트 애니메이션이 끝났을때 콜백 함수
    /// </summary>
    public void OnFinishedBtnStart()
    {
        // After a 2-second wait, StartBtnStartAni plays the start button's Animation and then
        // keeps repeating it every 5 seconds.
        Invoke("StartBtnStartAni", 2.0f);
    }

    /// <summary>
    /// 로고 출력 종료
    /// </summary>
    void EndLogo()
    {
        // The start click is accepted from here on. The steps below are timed from this call,
        // which comes 2.5 s after Start: the first title text appears at 3.5 s, the second at 4.0
        // s, the button at 4.5 s, and the title effect sprites every 0.3 s from 4.5 s.
        m_isEndLogo = true;

        characterGroup.SetActive(true);
        StartBackgroundMove();
        Invoke("StartTitleTextAni01", 1.0f);
        Invoke("StartTitleTextAni02", 1.5f);
        Invoke("StartBtnStart", 2.0f);
        InvokeRepeating("StartTitleEffect", 2.0f, 0.3f);

        // Restarts both scroll timers from this frame's deltaTime, the same way Update does after
        // each step.
        m_cloudTime = Time.deltaTime;
        m_cloudPassTime = Time.deltaTime + CLOUD_PASS_TIME;

        m_buildingTime = Time.deltaTime;
        m_buildingPassTime = Time.deltaTime + BUILDING_PASS_TIME;

        SoundManager.instance.PlayBGM(eSceneType.StartMenu);
    }

    void OnOpenedAction(GoogleMobileAdBanner banner)
    {
        // Removing itself makes this handler fire only once for that banner.
        banner.OnOpenedAction -= OnOpenedAction; // OnOpenedAction Event에 원하는 함수 삭제
        Debug.Log("StartMenu:: OnOpenedAction - Bannser was just clicked");
    }

    /// <summary>
    /// 배경 이미지 이동 셋팅
    /// </summary>
    void StartBackgroundMove()
    {
        TweenPosition tweenPos = background.GetComponent<TweenPosition>();
        if (tweenPos == null)
        {
            return;
        }

        // This is half of how far the background overflows the screen height, and the tween pans
        // from -diff to +diff around 0. A background 1400 high on a 1280-high screen gives diff 60
        // and a pan from -60 to 60. A background no taller than the screen only moves from -10 to
        // 0.
        float diff = (background.height - Singleton<GameManager>.instance.screenHeight) / 2f;
        if (diff > 0)
        {
            tweenPos.from = new Vector3(0, -diff, 0);
            tweenPos.to = new Vector3(0, diff, 0);
        }
        else
        {
            tweenPos.from = new Vector3(0, -10, 0);
            tweenPos.to = new Vector3(0, 0, 0);
        }

        tweenPos.enabled = true;
    }

    /// <summary>
    /// 타이틀 텍스트 애니메이션 셋팅
    /// </summary>
    void StartTitleTextAni01()
    {
        // Needs at least one title sprite.
        if (titleTextList.Count <= 0)
        {
            return;
        }

        SoundManager.instance.PlayEffect(eEffectSoundType.TitleEffect01);

        UISprite textSpr = titleTextList[0];
        textSpr.gameObject.SetActive(true);
        // Placement depends on the locale: English centres the text horizontally, Japanese shifts
        // it right by 46 scaled units, and other locales keep the scene position.
        if (Singleton<GameManager>.instance.localizeType == eLocalizeType.English)
        {
            Vector3 pos = textSpr.transform.localPosition;
            pos.x = 0;
            textSpr.transform.localPosition = pos;
        }
        else if (Singleton<GameManager>.instance.localizeType == eLocalizeType.Japanese)
        {
            Vector3 pos = textSpr.transform.localPosition;
            pos.x += 46 * Singleton<GameManager>.instance.GetScreenRatio();
            textSpr.transform.localPosition = pos;
        }

        TweenPosition tweenPos = textSpr.GetComponent<TweenPosition>();
        if (tweenPos == null)
        {
            return;
        }
        // The tween's start offset is scaled by the screen ratio, and its end is the position set
        // just above, so the locale adjustment has to come first.
        Vector3 from = tweenPos.from;
        from.x *= Singleton<GameManager>.instance.GetScreenRatio();
        from.y *= Singleton<GameManager>.instance.GetScreenRatio();
        tweenPos.from = from;
        tweenPos.to = textSpr.transform.localPosition;
        tweenPos.enabled = true;
    }

    void StartTitleTextAni02()
    {
        if (titleTextList.Count <= 1)
        {
            return;
        }

        SoundManager.instance.PlayEffect(eEffectSoundType.TitleEffect02);

        UISprite textSpr = titleTextList[1];
        textSpr.gameObject.SetActive(true);
        textSpr.transform.localScale = new Vector3(5, 5, 5);
        // For English the second line is centred and lowered by 50 scaled units; for Japanese its
        // x is set to 16 scaled units.
        if (Singleton<GameManager>.instance.localizeType == eLocalizeType.English)
        {
            Vector3 pos = textSpr.transform.localPosition;
            pos.x = 0;
            pos.y -= 50 * Singleton<GameManager>.instance.GetScreenRatio();
            textSpr.transform.localPosition = pos;
        }
        else if (Singleton<GameManager>.instance.localizeType == eLocalizeType.Japanese)
        {
            Vector3 pos = textSpr.transform.localPosition;
            pos.x = 16 * Singleton<GameManager>.instance.GetScreenRatio();
            textSpr.transform.localPosition = pos;
        }

        TweenScale tweenScale = textSpr.GetComponent<TweenScale>();
        if (tweenScale == null)
        {
            return;
        }
        tweenScale.enabled = true;
    }

    /// <summary>
    /// 버튼 스타트 애니메이션 셋팅
    /// </summary>
    void StartBtnStart()
    {
        btnStart.SetActive(true);

        TweenPosition tweenPos = btnStart.GetComponent<TweenPosition>();
        if (tweenPos == null)
        {
            return;
        }
        // The button slides in horizontally. Its start x is scaled by the screen ratio, its start
        // y equals its current y, and it ends at its scene position.
        Vector3 from = tweenPos.from;
        from.x *= Singleton<GameManager>.instance.GetScreenRatio();
        from.y = btnStart.transform.localPosition.y;
        tweenPos.from = from;
        tweenPos.to = btnStart.transform.localPosition;
    }

    void StartTitleEffect()
    {
        // InvokeRepeating calls this every 0.3 s, and it expects titleEffectList to hold at least
        // one sprite. Each call restarts one sprite's alpha and scale tweens from the beginning
        // and then moves on, so with four sprites the order is 0, 1, 2, 3, 0.
        UISprite spr = titleEffectList[m_titleEffectIndex];
        spr.gameObject.SetActive(true);

        TweenAlpha tweenAlpha = spr.GetComponent<TweenAlpha>();
        if (tweenAlpha != null)
        {
            tweenAlpha.ResetToBeginning();
            tweenAlpha.PlayForward();
        }

        TweenScale tweenScale = spr.GetComponent<TweenScale>();
        if (tweenScale != null)
        {
            tweenScale.ResetToBeginning();
            tweenScale.PlayForward();
        }

        m_titleEffectIndex++;
        if (m_titleEffectIndex >= titleEffectList.Count)
        {
            m_titleEffectIndex = 0;
        }
    }

    void StartCloudAni()
    {
        for (int i = 0; i < cloudList.Count; i++)
        {
            UISprite spr = cloudList[i];
            // Clouds drift left, and a cloud that passes x = -500 × ratio jumps to +500 × ratio;
            // at ratio 1, anything below -500 moves to 500. The new Vector3 keeps y and sets z to
            // 0.
            float limitX = -500f * Singleton<GameManager>.instance.GetScreenRatio();
            if (spr.transform.localPosition.x < limitX)
            {
                spr.transform.localPosition = new Vector3(-limitX, spr.transform.localPosition.y);
            }

            Vector3 tempPos = spr.transform.localPosition;
            tempPos.x -= m_cloudSpeed[i];
            spr.transform.localPosition = tempPos;
        }
    }

    void StartBuildingAni()
    {
        // Layers 01 and 03 move right and layer 02 moves left, each at its own step. A sprite more
        // than one width off-centre wraps to the other side, two units short of a full width: with
        // width 800, x above 800 becomes -798 for the right-moving layers, and x below -800
        // becomes 798 for layer 02.
        for (int i = 0; i < buildingList01.Count; i++)
        {
            UISprite spr = buildingList01[i];
            if (spr.transform.localPosition.x > spr.width)
            {
                spr.transform.localPosition = new Vector3(-(spr.width - 2), spr.transform.localPosition.y);
            }

            Vector3 tempPos = spr.transform.localPosition;
            tempPos.x += m_buildingSpeed[0];
            spr.transform.localPosition = tempPos;
        }

        for (int i = 0; i < buildingList02.Count; i++)
        {
            UISprite spr = buildingList02[i];
            if (spr.transform.localPosition.x < -spr.width)
            {
                spr.transform.localPosition = new Vector3(spr.width - 2, spr.transform.localPosition.y);
            }

            Vector3 tempPos = spr.transform.localPosition;
            tempPos.x -= m_buildingSpeed[1];
            spr.transform.localPosition = tempPos;
        }

        for (int i = 0; i < buildingList03.Count; i++)
        {
            UISprite spr = buildingList03[i];
            if (spr.transform.localPosition.x > spr.width)
            {
                spr.transform.localPosition = new Vector3(-(spr.width - 2), spr.transform.localPosition.y);
            }

            Vector3 tempPos = spr.transform.localPosition;
            tempPos.x += m_buildingSpeed[2];
            spr.transform.localPosition = tempPos;
        }
    }

    void StartBtnStartAni()
    {
        Animation anim = btnStart.GetComponent<Animation>();
        if (anim != null)
        {
            anim.enabled = true;
            anim.Play();
        }

        // Replays the button animation 2 s after this call and then every 5 s, until CancelInvoke
        // runs in OnDestroy.
        InvokeRepeating("ReStartBtnStartAni", 2.0f, 5.0f);
    }

    void ReStartBtnStartAni()
    {
        Animation anim = btnStart.GetComponent<Animation>();
        if (anim != null)
        {
            anim.Play();
        }
    }

    #region Callback

    /// <summary>
    /// Each callback below removes itself on its first call, so it logs at most one event per
    /// subscription.
    /// </summary>
    void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {
        GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
        if (result.IsSuccess)
        {
            Debug.Log("StartMenu:: ActionConnectionResultReceived - Google Play Connected!");
        }
        else
        {
            Debug.Log("StartMenu:: ActionConnectionResultReceived - Google Play Connection Failed. with code: " + result.code);
        }
    }

    void ActionConnectionStateChanged(GPConnectionState state)
    {
        GooglePlayConnection.ActionConnectionStateChanged -= ActionConnectionStateChanged;
        Debug.Log("StartMenu:: ActionConnectionStateChanged - state: " + state);
    }

    void ActionPlayConnected()
    {
        GooglePlayConnection.ActionPlayerConnected -= ActionPlayConnected;
        Debug.Log("StartMenu:: ActionPlayConnected - state: " + GooglePlayConnection.state);
    }

    void ActionPlayDisConnected()
    {
        GooglePlayConnection.ActionPlayerDisconnected -= ActionPlayDisConnected;
        Debug.Log("StartMenu:: ActionPlayDisConnected - state: " + GooglePlayConnection.state);
    }

    #endregion
}
