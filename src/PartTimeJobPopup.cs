/*
 * Part-time work popup showing a title, a description and either an OK button or an mm:ss
 * countdown to partTimeJobChargeTime. GameManager's isCheckPartTimeJobTime picks which one. Update
 * steps the countdown about once a second, and OnClickOk runs the caller's action, then swaps the
 * button for a connecting message.
 */
using UnityEngine;
using System;

public class PartTimeJobPopup : UIBase
{
    public UILabel titleLabel;
    public UILabel titleShadowLabel;
    public UILabel descLabel;
    public UILabel chargeLabel;
    public UISprite btnOkSprie;

    bool m_isCheckTime;
    int m_remainMinute;
    int m_remainSecend;
    
    float m_time;
    float m_passTime;

    System.Action m_clickOkAction;

    //=========================================================
    // public
    //=========================================================
    public void Init(System.Action clickOkAction)
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);

        m_clickOkAction = clickOkAction;
        
        titleLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("PartTimeWork");
        titleShadowLabel.text = titleLabel.text;
        descLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("PartTimeWorkDesc");

        if (Singleton<GameManager>.instance.isCheckPartTimeJobTime)
        {
            this.chargeLabel.gameObject.SetActive(true);
            this.btnOkSprie.gameObject.SetActive(false);

            m_isCheckTime = true;

            // Both timers start equal, so the first tick comes on the next frame with a positive
            // deltaTime.
            m_time = Time.deltaTime;
            m_passTime = Time.deltaTime;
            // TimeSpan.Minutes and Seconds are components, not totals, so whole hours are left
            // out; a past charge time gives negative values and Update shows 00:00 at once.
            TimeSpan span = Singleton<GameManager>.instance.partTimeJobChargeTime - System.DateTime.Now;
            m_remainMinute = span.Minutes;
            m_remainSecend = span.Seconds;
        }
        else
        {
            this.chargeLabel.gameObject.SetActive(false);
            this.btnOkSprie.gameObject.SetActive(true);
        }
    }

    void Update()
    {
        if (!m_isCheckTime)
            return;

        if(m_time > m_passTime)
        {           
            // Each tick shows the value, then decrements it: from 01:00 it shows 01:00, then
            // 00:59, and after showing 00:00 the minute drops to -1, so the next tick shows 00:00
            // and stops.
            if (m_remainMinute >= 0 && m_remainSecend >= 0)
            {
                chargeLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("NextToPartTimeWork");
                chargeLabel.text += string.Format(" {0:00}:{1:00}", m_remainMinute, m_remainSecend);

                m_remainSecend--;
                if (m_remainSecend < 0)
                {
                    m_remainMinute--;
                    m_remainSecend = 59;
                }
            }
            else
            {
                chargeLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("NextToPartTimeWork");
                chargeLabel.text += " 00:00";
                m_isCheckTime = false;
            }

            m_time = Time.deltaTime;
            m_passTime = Time.deltaTime + 1.0f;
        }
        else
            m_time += Time.deltaTime;
    }

    //=========================================================
    // public - button click
    //========================================================= 
    public void OnClickOk()
    {
        // The caller's action runs before the OK button is hidden and "Connecting" is shown.
        if (m_clickOkAction != null)
        {
            m_clickOkAction();
        }

        this.btnOkSprie.gameObject.SetActive(false);
        this.chargeLabel.gameObject.SetActive(true);
        chargeLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Connecting");
    }
}
