/*
 * Shows a titled waiting message and, only when a timeout action is given, runs it and closes the
 * popup after about 15 seconds.
 */
using UnityEngine;

public class WaitingPopup : UIBase
{
    public UILabel titleLabel;
    public UILabel titleShadowLabel;
    public UILabel descLabel;
    float m_time;
    float m_passTime;

    System.Action m_timeOutAction = null;
    public void Init(string title, string desc, System.Action timeOutAction = null)
    {
        titleLabel.text = title;
        titleShadowLabel.text = title;
        descLabel.text = desc;

        m_timeOutAction = timeOutAction;
        // Both values start from the same frame delta, so the action fires once m_time has grown
        // by more than 15 seconds of scaled frame time.
        m_time = Time.deltaTime;
        m_passTime = Time.deltaTime + 15.0f;
    }

    void Update()
    {
        if (m_timeOutAction == null)
            return;

        if (m_time > m_passTime)
        {
            if (m_timeOutAction != null)
                m_timeOutAction();
            Close();
        }
        else
        {
            m_time += Time.deltaTime;
        }
    }
}
