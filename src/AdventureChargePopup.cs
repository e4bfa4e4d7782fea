/*
 * Shows a popup that offers to buy adventure attempts or to earn one through an ad, with a
 * once-per-second countdown to the next free charge. Init fills the labels, stores the caller's
 * actions and takes the remaining time from the GameManager's charge time. Update then counts that
 * snapshot down locally and does not reread the clock. The ad button is greyed out while the
 * GameManager reports an ad cooldown, and again after it is pressed. Close calls the
 * bottom-refresh callback only once the countdown has reached zero.
 */
using System;
using UnityEngine;

public class AdventureChargePopup : UIBase
{
    public UILabel titleLabel;
    public UILabel titleShadowLabel;
    public UILabel descLable;
    public UILabel subDescLabel;
    public UILabel buyLabel;
    public UILabel ADLabel;
    public UILabel ADChargeLabel;
    public UIButton btnAD;

    /// <summary>
    /// Stays true while the countdown runs. Update clears it after showing 00:00, and Close reads
    /// it to decide whether to refresh.
    /// </summary>
    bool m_isCheckTime;
    int m_remainMinute;
    int m_remainSecend;

    /// <summary>
    /// m_time accumulates frame time and m_passTime is the mark it must pass. Both are reset from
    /// Time.deltaTime after each tick, so ticks come about one second apart.
    /// </summary>
    float m_time = 0f;
    float m_passTime = 0f;

    string m_nextToChargingStr;

    Action m_clickBuyAction;
    Action m_clickADAction;
    UISprite m_btnADSprite;
    BoxCollider m_btnADBC;

    UIBottomRefreshCallback m_uiBottomRefreshCallback;

    public void Init(string title, Action clickBuyAction, Action clickADAction, UIBottomRefreshCallback uiBottomRefreshCallback)
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);

        titleLabel.text = title;
        titleShadowLabel.text = title;
        descLable.text = I2.Loc.LocalizationManager.GetTermTranslation("DoYouWantBuyAdventureCount");
        buyLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Buy");
        ADLabel.text = "1";

        m_clickBuyAction = clickBuyAction;
        m_clickADAction = clickADAction;
        m_uiBottomRefreshCallback = uiBottomRefreshCallback;

        m_nextToChargingStr = I2.Loc.LocalizationManager.GetTermTranslation("NextToCharging");

        // Cached for OnClickAD, which greys the sprite and disables the collider.
        m_btnADSprite = btnAD.GetComponent<UISprite>();
        m_btnADBC = btnAD.GetComponent<BoxCollider>();

        m_isCheckTime = true;

        m_time = Time.deltaTime;
        m_passTime = Time.deltaTime;

        // Minutes and Seconds are the span's components, so a span of 1:02:30 gives 2 and 30. A
        // charge time already past gives a negative component, and the first tick shows 00:00.
        TimeSpan t = Singleton<GameManager>.instance.adventureChargeTime - DateTime.Now;
        m_remainMinute = t.Minutes;
        m_remainSecend = t.Seconds;

        // Refreshes the GameManager's ad cooldown state before isCheckAdventureADTime is read
        // below.
        Singleton<GameManager>.instance.CheckAdventureADChargeTime();

        if (Singleton<GameManager>.instance.isCheckAdventureADTime)
        {
            ADLabel.color = Color.gray;

            btnAD.enabled = false;
            UIButtonScale btnADBS = btnAD.GetComponent<UIButtonScale>();
            if (btnADBS != null)
            {
                btnADBS.enabled = false;
            }
            UISprite btnADSprite = btnAD.GetComponent<UISprite>();
            if (btnADSprite != null)
            {
                btnADSprite.color = Color.gray;
            }
            ADChargeLabel.gameObject.SetActive(true);

            // The ad cooldown text is written once here, and Update does not change it.
            TimeSpan t2 = Singleton<GameManager>.instance.adventureADChargeTime - DateTime.Now;

            ADChargeLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("NextTo");

            ADChargeLabel.text += string.Format(" {0:00}:{1:00}", t2.Minutes, t2.Seconds);
        }
        else
        {
            ADChargeLabel.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (m_isCheckTime == false)
        {
            return;
        }

        // On the first frame m_time equals m_passTime, so the label first updates on the second
        // frame. Example: 0:01 shows 00:01, a second later 00:00 leaving -1:59, and the next tick
        // shows 00:00 again and stops.
        if (m_time > m_passTime)
        {
            if (m_remainMinute >= 0 && m_remainSecend >= 0)
            {
                subDescLabel.text = m_nextToChargingStr + string.Format(" {0:00}:{1:00}", m_remainMinute, m_remainSecend);

                m_remainSecend--;
                if (m_remainSecend < 0)
                {
                    m_remainMinute--;
                    m_remainSecend = 59;
                }
            }
            else
            {
                subDescLabel.text = m_nextToChargingStr + " 00:00";
                m_isCheckTime = false;
            }

            m_time = Time.deltaTime;
            m_passTime = Time.deltaTime + 1f;
        }
        else
        {
            m_time += Time.deltaTime;
        }
    }

    public override void Close()
    {
        base.Close();

        // The refresh depends on the countdown having finished while the popup was open.
        if (m_isCheckTime == false)
        {
            // 남은시간이 0일 경우
            if (m_uiBottomRefreshCallback != null)
            {
                m_uiBottomRefreshCallback();
            }
        }
    }

    public void OnClickBuy()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.ButtonOk);

        if (m_clickBuyAction != null)
        {
            m_clickBuyAction();
        }
    }

    public void OnClickAD()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.ButtonOk);

        // Greying the sprite and disabling both the button and its collider stop repeated taps
        // before the ad action runs.
        m_btnADSprite.color = Color.gray;

        btnAD.enabled = false;
        m_btnADBC.enabled = false;

        if (m_clickADAction != null)
        {
            m_clickADAction();
        }
    }

    public delegate void UIBottomRefreshCallback();
}
