/*
 * A UI character walks in from off-screen left, stands for two seconds showing a random localized
 * speech line, then turns around, walks back out and runs a finish callback. Update drives a
 * four-state machine. ChangeState resets the step timers, swaps the walk or stand animation prefix
 * and shows or hides the text tweens when a state begins. Start must run before StartWalkIn,
 * because it sets the start position and speed from the screen ratio and caches the text tweens.
 */
using UnityEngine;
using I2.Loc;

public class EmployerCharacter : MonoBehaviour
{
    public UISprite m_sprite;
    public UILabel m_text;
    public CharacterAnimation m_ch;
    eState m_state = eState.None;
    Vector3 m_fromPos = Vector3.zero;
    /// <summary>
    /// Walk-in target x is a fixed 10, not scaled by the screen ratio, while the start x is -500
    /// times the ratio.
    /// </summary>
    Vector3 m_toPos = new Vector3(10.0f, 150.0f, 0.0f);
    float m_angle = 0.0f;
    float m_moveSpeed = 0.0f;
    /// <summary>
    /// Minimum seconds between movement steps while walking.
    /// </summary>
    const float ANI_TAB = 0.01f;
    float m_time = 0.0f;
    float m_passTime = 0.0f;
    /// <summary>
    /// Seconds spent in StandBy before walking out.
    /// </summary>
    const float FEVER_TIME = 2.0f;
    /// <summary>
    /// Called once when the walk-out reaches the start x.
    /// </summary>
    System.Action m_finishAction;
    const float ANGLE_TAB = 10.0f;
    TweenPosition m_tp;
    TweenAlpha m_ta;

    void Start()
    {
        Vector3 scale = this.transform.localScale;
        UISprite sprite = GetComponent<UISprite>();
        if (sprite != null)
        {
            // Runs before the ratio scaling below, so the scaling applies on top of the
            // pixel-perfect size.
            sprite.MakePixelPerfect();
        }
        scale = new Vector3(scale.x * GameManager.instance.GetScreenRatio(), scale.y * GameManager.instance.GetScreenRatio(), scale.z);
        this.transform.localScale = scale;

        Vector3 pos = this.transform.localPosition;
        pos = new Vector3(pos.x * GameManager.instance.GetScreenRatio(), pos.y * GameManager.instance.GetScreenRatio(), pos.z);
        this.transform.localPosition = pos;

        Vector3 startPos = this.transform.localPosition;
        // Only x is moved off-screen; y keeps the ratio-scaled value from the line above.
        startPos.x = -500.0f * GameManager.instance.GetScreenRatio();
        this.transform.localPosition = startPos;
        m_fromPos = startPos;

        // Units per second, scaled so the crossing takes the same share of the screen on every
        // resolution.
        m_moveSpeed = 200.0f * GameManager.instance.GetScreenRatio();

        m_tp = m_text.GetComponent<TweenPosition>();
        m_ta = m_text.GetComponent<TweenAlpha>();
        m_text.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Returning here also stops the timers from counting during a pause.
        if (GameManager.instance.isGamePause)
        {
            return;
        }

        switch (m_state)
        {
            case eState.WalkIn:  // 입장
                {
                    Vector3 pos = this.transform.localPosition;
                    if (pos.x < (m_toPos.x))
                    {
                        // A step is taken only once the accumulated time passes m_passTime. At 60
                        // fps (dt about 0.0167), a step sets m_time to 0.0167 and m_passTime to
                        // 0.0267. The next frame brings m_time to 0.0333, so a step happens every
                        // other frame. Each step moves by speed times that frame's dt only.
                        if (m_time > m_passTime)
                        {
                            m_angle += ANGLE_TAB;
                            if (m_angle > 180.0f)
                            {
                                m_angle = 0.0f;
                            }
                            pos.x += (m_moveSpeed * Time.deltaTime);
                            this.transform.localPosition = pos;
                            m_time = Time.deltaTime;
                            m_passTime = Time.deltaTime + ANI_TAB;
                        }
                        else
                        {
                            m_time += Time.deltaTime;
                        }
                    }
                    else
                    {
                        // Reaching x >= 10 ends the walk.
                        ChangeState(eState.StandBy);
                    }
                }
                break;
            case eState.StandBy:  // 대기
                {
                    // m_passTime was set to dt + FEVER_TIME, so this waits about two seconds.
                    if (m_time > m_passTime)
                    {
                        ChangeState(eState.WalkOut);
                    }
                    else
                    {
                        m_time += Time.deltaTime;
                    }
                }
                break;
            case eState.WalkOut:  // 퇴장
                {
                    Vector3 pos = this.transform.localPosition;
                    if (pos.x > m_fromPos.x)
                    {
                        if (m_time > m_passTime)
                        {
                            m_angle += ANGLE_TAB;
                            if (m_angle > 180.0f)
                            {
                                m_angle = 0.0f;
                            }
                            pos.x -= (m_moveSpeed * Time.deltaTime);
                            this.transform.localPosition = pos;
                            m_time = Time.deltaTime;
                            m_passTime = Time.deltaTime + ANI_TAB;
                        }
                        else
                        {
                            m_time += Time.deltaTime;
                        }
                    }
                    else
                    {
                        // State is set directly, not through ChangeState, so the animation is not
                        // changed. Leaving WalkOut makes the callback run only once.
                        m_state = eState.None;
                        if (m_finishAction != null)
                        {
                            m_finishAction();
                        }
                    }
                }
                break;
        }
    }

    public void StartWalkIn()
    {
        ChangeState(eState.WalkIn);
    }

    public void SetFinishAction(System.Action action)
    {
        m_finishAction = action;
    }

    void ChangeState(eState state)
    {
        switch (state)
        {
            case eState.WalkIn:
                {
                    m_time = Time.deltaTime;
                    m_passTime = Time.deltaTime + ANI_TAB;
                    m_ch.namePrefix = "Character_walk_01_09";
                    Vector3 rot = this.transform.localEulerAngles;
                    // WalkIn faces y = 0 and WalkOut faces y = 180, which mirrors the sprite to
                    // face the exit.
                    rot.y = 0.0f;
                    this.transform.localEulerAngles = rot;
                }
                break;
            case eState.StandBy:
                {
                    m_ch.namePrefix = "Character_01_09";
                    m_time = Time.deltaTime;
                    m_passTime = Time.deltaTime + FEVER_TIME;
                    // Unity's integer Range excludes the maximum, so index runs from 1 to
                    // employerTextCount - 1; index 3 gives the term "EmployerText03".
                    int index = UnityEngine.Random.Range(1, GameManager.instance.etcData.employerTextCount);
                    m_text.text = LocalizationManager.GetTermTranslation(string.Format("EmployerText{0:00}", index), false);
                    m_tp.PlayForward();
                    m_ta.PlayForward();
                    m_text.gameObject.SetActive(true);
                }
                break;
            case eState.WalkOut:
                {
                    m_ch.namePrefix = "Character_walk_01_09";
                    Vector3 rot = this.transform.localEulerAngles;
                    rot.y = 180.0f;
                    this.transform.localEulerAngles = rot;
                    m_time = Time.deltaTime;
                    m_passTime = Time.deltaTime + ANI_TAB;
                    // Rewinds the text tweens so the next StandBy plays them from the start again.
                    m_tp.ResetToBeginning();
                    m_ta.ResetToBeginning();
                    m_text.gameObject.SetActive(false);
                }
                break;
        }

        m_state = state;
    }

    enum eState
    {
        None = 0,
        WalkIn,
        StandBy,
        WalkOut,
        Count
    }
}
