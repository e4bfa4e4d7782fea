/*
 * Drives one office character through a timer-based state machine: standing by, asking the player
 * for help, sleeping, working and asking a story question. Update runs a per-state timer; when it
 * expires, SetNextState picks the next state, Do updates the icons and SetTime draws the next
 * wait. The character's grade compared with the player's grade decides which path it takes. Taps
 * go through OnClickCharacter, and results reach the rest of the game only through callbacks
 * registered with the Set methods. Fever time, event stories and the GameManager's pause and end
 * flags override the normal cycle.
 */
using System;
using UnityEngine;

public class Character : CharacterBase
{
    /// <summary>
    /// Each delegate matches one callback field below. The owner registers them through the Set
    /// methods, and any left null is skipped.
    /// </summary>
    public delegate void StartHelpCallback();
    public delegate void StartSleepCallback();
    public delegate void ClickHelpCallback(eGrade _grade, int _workCount);
    public delegate void ClickWakeUpCallback(eGrade _grade);
    public delegate void ClickEventStoryCallback(int _eventStoryIndex, string _imgPath);
    public delegate void GameEndCallback(eGameEndType _type, int _index);
    public delegate void ClickHardWorkCallback(eGrade _grade);
    public delegate void NotWorkCallback();

    // 프리팹 띄워줘야 하는것
    public UISprite helpSprite;
    public UISprite eventSprite;
    public UISprite sleepSprite;

    public UISprite fireEffectSprite;

    public TweenScale helpSpriteTS;
    public TweenRotation helpSpriteTR;
    public TweenAlpha sleepSpriteTA;
    public TweenRotation sleepSpriteTR;

    // 기본 값
    public eGrade grade;
    public int workCount = 1;
    public string gradeStr = string.Empty;
    public float randomTime;

    /// <summary>
    /// None and Count are bounds; Update does nothing in either.
    /// </summary>
    public enum eState
    {
        None,
        StandBy,
        Helping,
        Emergency,
        Sleep,
        SleepEmergency,
        Working,
        EventStory,
        Count
    }

    /// <summary>
    /// The flags below record which icon is showing. Timeouts and taps check them before acting on
    /// a state.
    /// </summary>
    eState m_state;

    /// <summary>
    /// The character's grade relative to the player's. Higher-grade characters ask for help,
    /// lower-grade ones sleep, and equal ones do neither.
    /// </summary>
    eRankType m_rankType;

    // 도움
    bool m_isHelping;
    // 잠
    bool m_isSleep;
    // 스토리
    bool m_isEventStory;
    // 일하는 플레이어
    bool m_isWorking;
    //  터지
    bool m_isClickChar;

    /// <summary>
    /// When true, the state timer is frozen and the character stays in its state until a tap or an
    /// outside call changes it. SetTime sets it for Working, and for juniors when the player is
    /// below Senior.
    /// </summary>
    bool m_isPassTime = false;
    int m_eventStoryIndex;
    /// <summary>
    /// m_time counts up from frame time toward m_passTime. SetTime offsets both by the same
    /// Time.deltaTime, so the wait equals randomTime.
    /// </summary>
    float m_time = 0f;
    float m_passTime = 0f;

    // 터지 
    private float m_fireTime = 0f;
    private float m_firePassTime = 0f;
    /// <summary>
    /// Seconds the burning effect stays visible after a hard-work tap.
    /// </summary>
    private const float FIRE_TIME_GAB = 0.5f;

    /// <summary>
    /// The range for the stand-by wait before a higher-grade character asks for help. Fever time
    /// replaces it with 0 to 4 seconds.
    /// </summary>
    float m_helpMinTime;
    float m_helpMaxTime;

    // 자신의 상사가 도움이 올때 발생되는
    StartHelpCallback m_startHelpCallback;
    // 사원이 상사의 도움을 터치할때 발생되는
    ClickHelpCallback m_clickHelpCallback;

    // 로우가가 잠드는거
    StartSleepCallback m_startSleepCallback;
    // 사용자가 자고있는 로우가를 깨울때
    ClickWakeUpCallback m_clickWakeUpCallback;
    // 나에게 질문이 올때
    ClickEventStoryCallback m_clickEventStoryCallback;
    // 게임이 끝날 조건이 되었을때
    GameEndCallback m_gameEndCallback;
    // 일하는 자에게 압박
    ClickHardWorkCallback m_clickHardWorkCallback;

    /// <summary>
    /// Called when a help request or a sleep times out without ending the game.
    /// </summary>
    NotWorkCallback m_notWorkCallback;

    protected override void Awake()
    {
        base.Awake();
    }

    public void Init(eState state)
    {
        GradeData data = Singleton<GameManager>.instance.GetGradeData(grade);
        if (data != null)
        {
            gradeStr = I2.Loc.LocalizationManager.GetTermTranslation("GradeName" + string.Format("{0:00}", data.index));
        }

        m_helpMinTime = data.helpMinTime;
        // The maximum is shortened by the player's minusHelpMaxTime. With helpMaxTime 20 and a
        // reduction of 5, requests come between helpMinTime and 15 seconds.
        m_helpMaxTime = data.helpMaxTime - Singleton<GameManager>.instance.myPlayerInfo.minusHelpMaxTime;

        m_state = state;

        if (m_state == eState.Working)
        {
            m_isWorking = true;
        }
        else
        {
            m_isWorking = false;
        }

        // Rank must be set before SetTime, which reads it to choose the stand-by wait.
        RefreshRankType();
        SetTime();

        SettingBoxCollider();
    }

    void Update()
    {
        // An out-of-range state, a pause or a finished game stops both the state timer and the
        // burn timer.
        if (m_state <= eState.None || m_state >= eState.Count)
        {
            return;
        }

        if (Singleton<GameManager>.instance.isGamePause == true)
        {
            return;
        }

        if (Singleton<GameManager>.instance.isGameEnd == true)
        {
            return;
        }

        if (m_isPassTime == false)
        {
            if (m_time >= m_passTime)
            {
                // Order matters: SetNextState chooses the state, Do shows it, and SetTime draws
                // that state's wait.
                SetNextState();
                Do();

                SetTime();
            }
            else
            {
                m_time += Time.deltaTime;
            }
        }

        // The burn timer runs apart from the state timer and keeps going even when that timer is
        // frozen.
        if (m_isClickChar == true)
        {
            if (Singleton<GameManager>.instance.isFeverTime == true)
            {
                // During fever the flag is dropped at once, and the fire sprite shown by
                // StartFeverTime is left on.
                m_isClickChar = false;
                return;
            }

            if (m_fireTime > m_firePassTime)
            {
                fireEffectSprite.gameObject.SetActive(false);
                m_isClickChar = false;
            }
            else
            {
                m_fireTime += Time.deltaTime;
            }
        }
    }

    public void SetStartHelp(StartHelpCallback callback)
    {
        m_startHelpCallback = callback;
    }

    public void SetClickHelpCallback(ClickHelpCallback callback)
    {
        m_clickHelpCallback = callback;
    }


    public void SetStartSleep(StartSleepCallback callback)
    {
        m_startSleepCallback = callback;
    }

    public void SetClickWakeUpCallback(ClickWakeUpCallback callback)
    {
        m_clickWakeUpCallback = callback;
    }

    public void SetClickEventStoryCallback(ClickEventStoryCallback callback)
    {
        m_clickEventStoryCallback = callback;
    }

    public void SetGameEndCallback(GameEndCallback callback)
    {
        m_gameEndCallback = callback;
    }

    public void SetClickHardWorkCallback(ClickHardWorkCallback callback)
    {
        m_clickHardWorkCallback = callback;
    }

    public void SetNotWorkCallback(NotWorkCallback callback)
    {
        m_notWorkCallback = callback;
    }

    /// <summary>
    /// A working junior goes back to standing by with a fresh wait.
    /// </summary>
    public void SetLowRankCompleteWork()
    {
        m_isWorking = false;
        m_state = eState.StandBy;
        SetTime();
    }

    /// <summary>
    /// Restarts the current state's timer using SetTime's rule for that state.
    /// </summary>
    public void SetLowRankSetTime()
    {
        SetTime();
    }

    public void OnClickCharacter()
    {
        // The work count this tap would bring the player to. With availableWork 5, a tap at a
        // current count of 4 accepts the help and a tap at 5 does not.
        int currWorkCount = Singleton<GameManager>.instance.myPlayerInfo.currWorkCount + 1;

        GradeData data = Singleton<GameManager>.instance.GetMyGradeData();

        switch (m_state)
        {
            case eState.StandBy:
                break;
            case eState.Helping:
            case eState.Emergency:
                if (m_isHelping == true && currWorkCount <= data.availableWork)
                {
                    ResetHelpIcon();

                    m_state = eState.StandBy;

                    SetTime();
                }
                // The help callback runs even when the request was not accepted, passing this
                // character's grade and workCount.
                if (m_clickHelpCallback != null)
                {
                    m_clickHelpCallback(grade, workCount);
                }
                break;
            case eState.Sleep:
            case eState.SleepEmergency:
                // Waking puts the junior to work with a frozen timer, so it stays Working until
                // something outside changes it.
                if (m_isSleep == true)
                {
                    ResetSleepIcon();
                    m_state = eState.Working;
                    m_isWorking = true;
                    SetTime();

                    if (m_clickWakeUpCallback != null)
                    {
                        m_clickWakeUpCallback(grade);
                    }
                }
                break;
            case eState.Working:
                // Only a player at Manager or above can push a working character, and not again
                // while the 0.5-second burn is still showing.
                if (Singleton<GameManager>.instance.myPlayerInfo.grade >= (int)eGrade.Manager && m_isClickChar == false)
                {
                    /*
					1. 코어 유니폼 입은 여러 사원 일하고 있는 상황에서 pc방 많이 켜놔서 과열되는 상황
					2. isClickChar라는 불린 값을 하나 줘서 이걸 조건문에 같이 넣어줘서 아직까지 연소 상태가 일어나지 않았을때만 실행되게 해주자
					3. 이에 연소 상태가 끝나면 isClickChar 값을 다시 false로 봐꿔줘서 이 조건문이 작동되게 해준다
					 */
                    m_isClickChar = true;

                    m_fireTime = Time.deltaTime;
                    m_firePassTime = Time.deltaTime + FIRE_TIME_GAB;
                    fireEffectSprite.gameObject.SetActive(true);

                    SoundManager.instance.PlayEffect(eEffectSoundType.Burning);

                    if (m_clickHardWorkCallback != null)
                    {
                        m_clickHardWorkCallback(grade);
                    }


                }
                break;
            case eState.EventStory:
                // Both the character and the GameManager must still be in the question.
                // EndEventStory runs first, so the state is already restored when the callback
                // fires.
                if (m_isEventStory == true && Singleton<GameManager>.instance.isEventStory == true)
                {
                    EndEventStory();
                    if (m_clickEventStoryCallback != null)
                    {
                        m_clickEventStoryCallback(m_eventStoryIndex, m_charImgPath);
                    }
                }
                break;
        }
    }

    public void RefreshRankType()
    {
        int myGrade = Singleton<GameManager>.instance.myPlayerInfo.grade;

        // A higher enum value means a higher rank: a grade-5 character with a grade-3 player is
        // HighRank.
        if ((int)grade > myGrade)
        {
            m_rankType = eRankType.HighRank;
        }
        else if ((int)grade == myGrade)
        {
            m_rankType = eRankType.Equal;
        }
        else
        {
            m_rankType = eRankType.LowRank;
        }
    }

    public bool IsHelpingState()
    {
        if (m_state == eState.Helping)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Clears every icon and effect and returns to StandBy with the working flag off. The timer is
    /// not restarted here.
    /// </summary>
    public void Reset()
    {
        m_state = eState.StandBy;
        m_isWorking = false;

        ResetHelpIcon();
        ResetSleepIcon();
        ResetEventIcon();
        ResetFireEffect();
    }

    /// <summary>
    /// Fever time: juniors stop sleeping or asking, and others stand by unless they are already
    /// asking for help. Help timing becomes 0 to 4 seconds.
    /// </summary>
    public void StartFeverTime()
    {
        if (m_rankType == eRankType.LowRank)
        {
            // EndEventStory does nothing unless this character is the one asking.
            EndEventStory();
            if (m_state == eState.Sleep || m_state == eState.SleepEmergency)
            {
                m_state = eState.StandBy;
            }
        }
        else
        {
            if (m_state != eState.Helping && m_state != eState.Emergency)
            {
                m_state = eState.StandBy;
            }
        }

        ResetSleepIcon();
        ResetEventIcon();
        ResetFireEffect();

        m_helpMinTime = 0f;
        m_helpMaxTime = 4f;

        // Juniors keep their current timer, unless a question just ended. Only seniors and equals
        // restart with the fever range.
        if (m_rankType != eRankType.LowRank)
        {
            SetTime();
        }

        // The fire sprite stays on for the whole fever, because Update skips the burn timer that
        // would hide it while fever is on.
        fireEffectSprite.gameObject.SetActive(true);
    }

    public void EndFeverTime()
    {
        // Restores the grade's help range with the player's reduction, as Init does, and restarts
        // the timer from it.
        GradeData data = Singleton<GameManager>.instance.GetGradeData(grade);

        m_helpMinTime = data.helpMinTime;
        m_helpMaxTime = data.helpMaxTime - Singleton<GameManager>.instance.myPlayerInfo.minusHelpMaxTime;

        SetTime();

        ResetFireEffect();
    }

    /// <summary>
    /// Starts a story question from this character. The GameManager is marked as in a question with
    /// this grade as the asker, the question icon appears, the character moves beside the player's
    /// character, and SetTime gives 10 seconds to answer.
    /// </summary>
    public void ChangeEventStroyState(int eventStoryIndex)
    {
        m_isPassTime = true;
        m_eventStoryIndex = eventStoryIndex;
        Singleton<GameManager>.instance.SetEventStory(true);
        Singleton<GameManager>.instance.SetEventStoryQuestionerGrade(grade);

        m_state = eState.EventStory;

        Do();

        MoveToMainCharacter();

        SetTime();
    }

    public void EndEventStory()
    {
        if (m_isEventStory == true)
        {
            Singleton<GameManager>.instance.SetEventStory(false);
            Singleton<GameManager>.instance.SetEventStoryQuestionerGrade(eGrade.None);

            // Returns to Working or StandBy, depending on whether the character was working before
            // the question.
            if (m_isWorking == true)
            {
                m_state = eState.Working;
            }
            else
            {
                m_state = eState.StandBy;
            }

            ResetEventIcon();
            SetTime();
        }
    }

    void SetTime()
    {
        // Juniors stand by indefinitely when the player is below Senior, otherwise for 0 to 3
        // seconds. Higher and equal grades wait 1 to 10 seconds once after a new game, then
        // helpMinTime to helpMaxTime. Help waits 10 seconds, emergency 10 to 15, each sleep stage
        // 5 and a question 10, while Working is frozen.
        switch (m_state)
        {
            case eState.StandBy:
                if (m_rankType == eRankType.LowRank)
                {
                    if (Singleton<GameManager>.instance.myPlayerInfo.grade < (int)eGrade.Senior)
                    {
                        randomTime = 0;
                        m_isPassTime = true;
                    }
                    else
                    {
                        randomTime = UnityEngine.Random.Range(0f, 3f);
                        m_isPassTime = false;
                    }
                }
                else
                {
                    if (Singleton<GameManager>.instance.isNewGame == true)
                    {
                        randomTime = UnityEngine.Random.Range(1f, 10f);
                        m_isPassTime = false;
                        // Clearing isNewGame means only the first character to reach this branch
                        // after a new game gets the 1-to-10-second start.
                        Singleton<GameManager>.instance.SetIsNewGame(false);
                    }
                    else
                    {
                        randomTime = UnityEngine.Random.Range(m_helpMinTime, m_helpMaxTime);
                        m_isPassTime = false;
                    }
                }
                break;
            case eState.Helping:
                randomTime = 10f;
                m_isPassTime = false;
                break;
            case eState.Emergency:
                randomTime = UnityEngine.Random.Range(10f, 15f);
                m_isPassTime = false;
                break;
            case eState.Sleep:
                randomTime = 5f;
                m_isPassTime = false;
                break;
            case eState.SleepEmergency:
                randomTime = 5f;
                m_isPassTime = false;
                break;
            case eState.Working:
                randomTime = 0f;
                m_isPassTime = true;
                break;
            case eState.EventStory:
                randomTime = 10f;
                m_isPassTime = false;
                break;
        }

        m_time = Time.deltaTime;
        // Both marks carry the same frame time, so a randomTime of 5 needs 5 seconds of
        // accumulated deltaTime before the next transition.
        m_passTime = Time.deltaTime + randomTime;
    }

    /// <summary>
    /// Applies the visuals and flags for the state just entered. SetNextState and taps later check
    /// the m_isHelping and m_isSleep values set here.
    /// </summary>
    void Do()
    {
        switch (m_state)
        {
            case eState.StandBy:
                break;
            case eState.Helping:
                SoundManager.instance.PlayEffect(eEffectSoundType.HelpIcon);

                m_isHelping = true;
                helpSprite.gameObject.SetActive(true);
                helpSpriteTS.enabled = true;
                helpSpriteTS.PlayForward();
                helpSpriteTR.ResetToBeginning();
                helpSpriteTR.enabled = false;
                helpSprite.transform.localScale = new Vector3(1f, 1f, 1f);
                helpSprite.transform.localEulerAngles = Vector3.zero;
                break;
            case eState.Emergency:

                // During fever the emergency look is skipped, so the icon keeps its help
                // appearance.
                if (Singleton<GameManager>.instance.isFeverTime == true)
                {
                    return;
                }

                // Emergency swaps the icon's scale tween for a green rotation tween; ResetHelpIcon
                // turns it white again.
                helpSprite.color = Color.green;
                helpSpriteTS.ResetToBeginning();
                helpSpriteTS.enabled = false;
                helpSpriteTR.enabled = true;
                helpSpriteTR.PlayForward();
                helpSprite.transform.localScale = new Vector3(1f, 1f, 1f);
                helpSprite.transform.localEulerAngles = Vector3.zero;
                break;
            case eState.Sleep:
                m_isSleep = true;
                m_isWorking = false;
                sleepSprite.gameObject.SetActive(true);
                sleepSpriteTA.enabled = true;
                sleepSpriteTA.PlayForward();
                sleepSpriteTR.ResetToBeginning();
                sleepSpriteTR.enabled = false;
                sleepSprite.transform.localScale = new Vector3(1f, 1f, 1f);
                sleepSprite.transform.localEulerAngles = Vector3.zero;
                break;
            case eState.SleepEmergency:
                m_isSleep = true;
                m_isWorking = false;
                sleepSprite.gameObject.SetActive(true);
                sleepSpriteTA.ResetToBeginning();
                sleepSpriteTA.enabled = false;
                // SleepEmergency likewise swaps the alpha tween for a rotation tween.
                sleepSpriteTR.enabled = true;
                sleepSpriteTR.PlayForward();
                sleepSprite.transform.localScale = new Vector3(1f, 1f, 1f);
                sleepSprite.transform.localEulerAngles = Vector3.zero;
                break;
            case eState.Working:
                ResetSleepIcon();
                m_isWorking = true;
                break;
            case eState.EventStory:
                m_isEventStory = true;
                ResetHelpIcon();
                ResetSleepIcon();
                eventSprite.gameObject.SetActive(true);
                break;
        }
    }

    void SetNextState()
    {
        switch (m_state)
        {
            case eState.StandBy:
                // A higher-grade character starts asking for help, while an equal one keeps
                // standing by.
                if (m_rankType == eRankType.HighRank)
                {
                    m_state = eState.Helping;
                    if (m_startHelpCallback != null)
                    {
                        m_startHelpCallback();
                    }
                }
                else if (m_rankType == eRankType.Equal)
                {

                }
                else if (m_rankType == eRankType.LowRank)
                {
                    // During fever a junior stays in StandBy.
                    if (Singleton<GameManager>.instance.isFeverTime == true)
                    {
                        return;
                    }

                    // Below Senior the junior simply stays on stand-by; from Senior up it falls
                    // asleep.
                    if (Singleton<GameManager>.instance.myPlayerInfo.grade < (int)eGrade.Senior)
                    {
                        m_state = eState.StandBy;
                    }
                    else
                    {
                        m_state = eState.Sleep;
                        if (m_startSleepCallback != null)
                        {
                            m_startSleepCallback();
                        }
                    }
                }
                break;
            case eState.Helping:
                // An unanswered help request escalates to Emergency. If the icon was already
                // cleared, the character returns to StandBy.
                if (m_isHelping == true)
                {

                    m_state = eState.Emergency;
                }
                else
                {

                    m_state = eState.StandBy;
                }
                break;
            case eState.Emergency:
                if (m_isHelping == true)
                {
                    ResetHelpIcon();
                    m_state = eState.StandBy;

                    // A timed-out emergency counts toward the NotWork game end. The not-work
                    // callback runs instead when the end is not reached or no end callback is set.
                    bool end = Singleton<GameManager>.instance.CheckGameEnd(eGameEndType.NotWork, 2);

                    if (end == true && m_gameEndCallback != null)
                    {
                        m_gameEndCallback(eGameEndType.NotWork, 2);
                    }
                    else
                    {
                        if (m_notWorkCallback != null)
                        {
                            m_notWorkCallback();
                        }
                    }
                }
                break;
            case eState.Sleep:
                // A junior not woken in time escalates to SleepEmergency, while one already woken
                // goes to work.
                if (m_isSleep == true)
                {
                    m_state = eState.SleepEmergency;
                }
                else
                {
                    m_state = eState.Working;
                }
                break;
            case eState.SleepEmergency:
                if (m_isSleep == true)
                {
                    ResetSleepIcon();
                    m_state = eState.StandBy;

                    // A junior left asleep through both stages counts toward the
                    // JuniorEmployeeNoWork game end.
                    bool end = Singleton<GameManager>.instance.CheckGameEnd(eGameEndType.JuniorEmployeeNoWork, 9);

                    if (end == true && m_gameEndCallback != null)
                    {
                        m_gameEndCallback(eGameEndType.JuniorEmployeeNoWork, 9);
                    }
                    else
                    {
                        if (m_notWorkCallback != null)
                        {
                            m_notWorkCallback();
                        }
                    }
                }
                else
                {
                    m_state = eState.Working;
                }
                break;
            case eState.Working:
                m_state = eState.StandBy;
                break;
            case eState.EventStory:
                // A question left unanswered for its 10 seconds ends and counts toward the
                // NoAnswer game end.
                if (m_isEventStory == true && Singleton<GameManager>.instance.isEventStory == true)
                {
                    EndEventStory();

                    bool end = Singleton<GameManager>.instance.CheckGameEnd(eGameEndType.NoAnswer, 4);

                    if (end == true && m_gameEndCallback != null)
                    {
                        m_gameEndCallback(eGameEndType.NoAnswer, 4);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Places the character beside the player's character, using the charPosArr slot at the
    /// player's grade minus one.
    /// </summary>
    void MoveToMainCharacter()
    {
        int myGrade = Singleton<GameManager>.instance.myPlayerInfo.grade;
        // Grade 0, or a grade past the array's length, has no slot, so the position is left
        // unchanged.
        if (myGrade == 0 || myGrade > Singleton<GameManager>.instance.charPosArr.Length)
        {
            return;
        }

        Vector3 headPos = Singleton<GameManager>.instance.charPosArr[myGrade - 1];

        // Beside the President the character moves left by 120 times the screen ratio, and
        // otherwise right by 80. At ratio 1 and slot x 100 it ends at x -20 or x 180.
        if (myGrade == (int)eGrade.President)
        {
            headPos.x -= 120f * Singleton<GameManager>.instance.GetScreenRatio();
        }
        else
        {
            headPos.x += 80f * Singleton<GameManager>.instance.GetScreenRatio();
        }
        transform.localPosition = headPos;
    }

    void MoveToMyPosition()
    {
        // Returns the character to its own charPosArr slot, with the same bounds check as
        // MoveToMainCharacter.
        if ((int)grade == 0 || (int)grade > Singleton<GameManager>.instance.charPosArr.Length)
        {
            return;
        }
        transform.localPosition = Singleton<GameManager>.instance.charPosArr[(int)grade - 1];
    }

    void ResetHelpIcon()
    {
        // Clearing m_isHelping makes a pending Helping timeout fall back to StandBy and makes an
        // Emergency timeout leave the state unchanged.
        m_isHelping = false;
        helpSprite.color = Color.white;
        helpSprite.gameObject.SetActive(false);
        helpSpriteTS.enabled = false;
        helpSpriteTS.ResetToBeginning();
        helpSpriteTR.enabled = false;
        helpSpriteTR.ResetToBeginning();
        helpSprite.transform.localScale = new Vector3(1f, 1f, 1f);
        helpSprite.transform.localEulerAngles = Vector3.zero;
    }

    void ResetSleepIcon()
    {
        // Clearing m_isSleep makes a pending Sleep or SleepEmergency timeout move to Working.
        m_isSleep = false;
        sleepSprite.gameObject.SetActive(false);
    }

    void ResetEventIcon()
    {
        m_isEventStory = false;
        // Clears the GameManager's question flag whichever character set it, and MoveToMyPosition
        // then puts this character back in its slot.
        Singleton<GameManager>.instance.SetEventStory(false);
        eventSprite.gameObject.SetActive(false);

        MoveToMyPosition();
    }

    void ResetFireEffect()
    {
        fireEffectSprite.gameObject.SetActive(false);
    }

    void SettingBoxCollider()
    {
        UISprite sprite = transform.GetComponent<UISprite>();
        // Auto-resize is turned off first so the sprite does not reset the widened collider.
        sprite.autoResizeBoxCollider = false;

        BoxCollider bc = transform.GetComponent<BoxCollider>();

        if (bc == null)
        {
            return;
        }

        Vector3 size = bc.size;
        // Only the width doubles, so a 100 by 80 collider becomes 200 by 80.
        size.x = size.x * 2f;

        bc.size = size;
    }
}
