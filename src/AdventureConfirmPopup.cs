/*
 * Asks the player to confirm starting an adventure and shows the remaining attempt count. While
 * the GameManager reports a pending charge, it also shows a one-second countdown to the next
 * charge. Init picks which of two layouts to show and seeds the countdown. Update ticks it down,
 * and OnClickOk runs the caller's action.
 */
using System;
using UnityEngine;

public class AdventureConfirmPopup : UIBase
{
    public UILabel titleLabel;
    public UILabel descLabel;
    public UILabel descLable2;
    public UILabel subDescLabel;
    public GameObject oneGroup;
    public GameObject twoGroup;

    bool m_isCheckTime;
    int m_remainMinute;
    int m_remainSecend;

    float m_time = 0f;
    float m_passTime = 0f;

    string m_nextToChargingStr;

    Action m_clickOkAction;

    public void Init(string title, Action clickOkAction)
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);

        m_clickOkAction = clickOkAction;

        titleLabel.text = title;

        string desc = I2.Loc.LocalizationManager.GetTermTranslation("DoYouWantToStartAdventure");

        string remainStr = I2.Loc.LocalizationManager.GetTermTranslation("RemainCount");

        // RemainCount is used as a format string, with the remaining adventure count as its first
        // argument.
        desc = desc + "\n" + string.Format(remainStr, Singleton<GameManager>.instance.myPlayerInfo.numOfPossibleAdventure);

        descLabel.text = desc;
        descLable2.text = desc;

        m_nextToChargingStr = I2.Loc.LocalizationManager.GetTermTranslation("NextToCharging");

        // Both groups are hidden first, so exactly one of them is active after the branch.
        oneGroup.SetActive(false);
        twoGroup.SetActive(false);

        if (Singleton<GameManager>.instance.isCheckAdventureTime)
        {
            m_isCheckTime = true;

            twoGroup.SetActive(true);

            m_time = Time.deltaTime;
            m_passTime = Time.deltaTime;

            // Only the minute and second components of the span are used. A charge time already
            // past makes the first tick show 00:00 and stop.
            TimeSpan t = Singleton<GameManager>.instance.adventureChargeTime - DateTime.Now;
            m_remainMinute = t.Minutes;
            m_remainSecend = t.Seconds;
        }
        else
        {
            // With no pending charge, Update returns at once and subDescLabel is left as it is.
            m_isCheckTime = false;

            oneGroup.SetActive(true);
        }
    }

    void Update()
    {
        if (m_isCheckTime == false)
        {
            return;
        }

        // Shows the current value, then decrements it, borrowing a minute when seconds drop below
        // zero: 2:00 shows 02:00 and becomes 1:59.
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

    public void OnClickOk()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.ButtonOk);

        if (m_clickOkAction != null)
        {
            m_clickOkAction();
        }
    }
}
