/*
 * An end-of-game popup plays a timed reveal of icons and end-text images, then reports the result
 * through a callback. Awake hides everything and schedules the second screen effect. Its end, 2.2
 * s later, shows the first icon panel, and Update fills it by 0.04 each frame. When full, skipping
 * is allowed, and ShowEndIcon shows the box or volunteer object and starts the ShowEndText
 * coroutine. Init must run before that point, because it chooses the text sprites and the starting
 * text index. The callback then fires and the popup closes, either 5 s after the last text or at
 * once on skip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;

public class GameEndPopup : UIBase
{
    public UISprite screenEffect01 = null;
    public UISprite screenEffect02 = null;

    public UIButton button = null;

    public GameObject volunteerObj = null;

    // endIconList[0]:숫자변화패널, endIconList[1]:퇴사승진상자, endIconList[2]:퇴사승진펑&수직이미지
    public List<UISprite> endIconList = null;

    // endTextList[0]:퇴사1/정년퇴직,endTextList[1]:퇴사2/사표or~~주식,endTextList[2]:퇴사3/사장추천,endTextList[3]:퇴사4/강제퇴사,endTextList[4]:종료
    public List<UISprite> endTextList = null;

    eGameEndType m_type;

    bool m_isStartEndIconAni = false;
    /// <summary>
    /// Becomes true once the fill completes; skip is ignored until then.
    /// </summary>
    bool m_finishEndIconAni = false;

    bool m_isClickSkip = false;

    int m_index = 0;

    /// <summary>
    /// Next end-text sprite to reveal: 4 for English, which uses a single sprite, and 0 otherwise,
    /// which uses sprites 0 to 3.
    /// </summary>
    int m_endTextIndex = 0;

    string m_gradeStr = string.Empty;

    eSubGrade m_subGrade;
    int m_severancePay = 0;
    float m_prevPercent = 0.0f;
    float m_nextPercent = 0.0f;

    EndCallback m_endCallback = null;

    void Awake()
    {
        screenEffect01.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

        button.enabled = false;

        Invoke("ShowScreenEffect02", 1.0f);

        foreach (UISprite sprite in endIconList)
        {
            sprite.gameObject.SetActive(false);
        }

        if (endIconList.Count > 0)
        {
            // The panel starts empty for the fill in Update.
            endIconList[0].fillAmount = 0.0f;
        }
        if (endIconList.Count > 1)
        {
            endIconList[1].color = new Color(1, 1, 1, 0);
        }

        foreach (UISprite endSprite in endTextList)
        {
            TweenScale ts = endSprite.GetComponent<TweenScale>();
            if (ts != null)
            {
                // Resetting to the tween's start scale keeps the pop-in from showing a full-size
                // frame first.
                endSprite.transform.localScale = ts.from;
            }

            endSprite.color = new Color(1, 1, 1, 0);
            endSprite.gameObject.SetActive(false);
        }

        volunteerObj.SetActive(false);
    }

    void Update()
    {
        if (m_isStartEndIconAni == false)
        {
            return;
        }

        // 0.04 per frame takes 25 frames to fill, about 0.42 s at 60 fps.
        endIconList[0].fillAmount = endIconList[0].fillAmount + 0.04f;
        if (endIconList[0].fillAmount >= 1.0f)
        {
            m_isStartEndIconAni = false;
            m_finishEndIconAni = true;
            // Enabling the button here is what lets OnClickSkip run.
            button.enabled = true;
            Invoke("ShowEndIcon", 0.2f);
        }
    }

    public void Init(eGameEndType type, int index,string gradeStr, eSubGrade subGrade, int severancePay, float prevPercenet, float nextPercent, EndCallback callback)
    {
        m_type = type;
        m_index = index;
        m_gradeStr = gradeStr;
        m_subGrade = subGrade;
        m_severancePay = severancePay;
        m_prevPercent = prevPercenet;
        m_nextPercent = nextPercent;
        m_endCallback = callback;

        RetirementData rd = GameManager.instance.GetRetirementData((int)type);
        string endTextPath = LocalizationManager.GetTermTranslation(rd.gameEndTextImgPath, false);

        if (GameManager.instance.localizeType == eLocalizeType.English)
        {
            m_endTextIndex = 4;

            UISprite endTextSprite = endTextList[4];
            endTextSprite.spriteName = endTextPath;
            endTextSprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            endTextSprite.MakePixelPerfect();
            endTextSprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;

            TweenScale ts = endTextSprite.GetComponent<TweenScale>();
            if (ts != null)
            {
                endTextSprite.transform.localScale = ts.from;
            }
        }
        else
        {
            m_endTextIndex = 0;
            // The localized path is a format string filled with i+1, so the four sprites use the
            // values 1 to 4.
            for (int i = 0; i < 4; ++i)
            {
                UISprite endTextSprite = endTextList[i];
                endTextSprite.spriteName = string.Format(endTextPath, i+1);
                endTextSprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
                endTextSprite.MakePixelPerfect();
                endTextSprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;


                TweenScale ts = endTextSprite.GetComponent<TweenScale>();
                if (ts != null)
                {
                    endTextSprite.transform.localScale = ts.from;
                }
            }
        }
    }

    public void OnClickSkip()
    {
        if (m_isClickSkip == true)
        {
            return;
        }

        if (m_finishEndIconAni == false)
        {
            return;
        }

        m_isClickSkip = true;

        m_isStartEndIconAni = false;

        // The coroutine is always started by name, so the name also stops the chain of restarts.
        StopCoroutine("ShowEndText");

        if (GameManager.instance.localizeType != eLocalizeType.English)
        {
            for (int i = 0; i < 4; ++i)
            {
                UISprite endTextSprite = endTextList[i];
                if (endTextSprite == null)
                {
                    continue;
                }

                TweenScale ts = endTextSprite.GetComponent<TweenScale>();
                if (ts != null)
                {
                    ts.enabled = false;
                }

                endTextSprite.color = new Color(1, 1, 1, 1);
                endTextSprite.gameObject.SetActive(true);
            }
        }
        else
        {
            UISprite endTextSprite = endTextList[4];
            if (endTextSprite != null)
            {
                TweenScale ts = endTextSprite.GetComponent<TweenScale>();
                if (ts != null)
                {
                    ts.enabled = false;
                }
                endTextSprite.color = new Color(1, 1, 1, 1);
                endTextSprite.gameObject.SetActive(true);            
            }
        }

        // The callback runs before Close, with the same arguments as the timed path.
        if (m_endCallback != null)
        {
            m_endCallback(m_type,m_index, m_prevPercent, m_nextPercent, m_gradeStr, m_subGrade, m_severancePay);
        }

        Close();
    }

    void ShowScreenEffect02()
    {
        screenEffect02.gameObject.SetActive(true);
        Invoke("OnFinishedBackgroundEffect", 2.2f);
    }

    void ShowEndIcon()
    {
        if (m_type == eGameEndType.VolunteeredRetirement)
        {
            volunteerObj.SetActive(true);
        }
        else
        {
            endIconList[1].gameObject.SetActive(true);
        }
        Invoke("ShowEndIcon03", 1.0f);

        // Started by name so OnClickSkip can stop it with StopCoroutine("ShowEndText").
        StartCoroutine("ShowEndText");
    }

    IEnumerator ShowEndText()
    {
        yield return new WaitForSeconds(0.5f);

        SoundManager.instance.PlayEffect(eEffectSoundType.GameEndText);
        endTextList[m_endTextIndex].gameObject.SetActive(true);
        // For English, 4 becomes 5, which is not below 1, so the final wait starts after one text.
        // Otherwise, 0 to 3 each start a new run, and the fourth text leads to the final wait,
        // giving 2 s of reveals and then 5 s.
        m_endTextIndex += 1;

        int count = 0;
        if (GameManager.instance.localizeType == eLocalizeType.English)
        {
            count = 1;
        }
        else
        {
            count = 4;
        }

        if (m_endTextIndex < count)
        {
            // Each run reveals one text and chains the next after another 0.5 s.
            StartCoroutine("ShowEndText");
        }
        else
        {
            yield return new WaitForSeconds(5.0f);
            if (m_endCallback != null)
            {
                m_endCallback(m_type, m_index, m_prevPercent, m_nextPercent, m_gradeStr, m_subGrade, m_severancePay);
            }
            Close();
        }
    }

    void ShowEndIcon03()
    {
        if (m_type == eGameEndType.VolunteeredRetirement)
        {
            volunteerObj.SetActive(true);
        }
        else
        {
            endIconList[2].gameObject.SetActive(true);
        }
    }

    void OnFinishedBackgroundEffect()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.PromotionFail);
        screenEffect02.gameObject.SetActive(false);
        endIconList[0].gameObject.SetActive(true);
        // Starts the panel fill handled in Update.
        m_isStartEndIconAni = true;
    }

    public delegate void EndCallback(eGameEndType _type, int _index, float _prevPercent, float _nextPercent, string _gradeStr, eSubGrade _subGrade, int _severancePay);
}
