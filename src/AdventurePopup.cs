/*
 * Plays a short story popup that moves forward one step per tap. Each text starts with a
 * typewriter effect; one tap shows it in full and the next moves on. The fourth tap either plays
 * two screen effects on timers before calling back, or dims the background and calls back at once.
 * The callback passes the index and game-end flag given to Init.
 */
using UnityEngine;

public class AdventurePopup : UIBase
{
    public UILabel titleLabel;
    public UILabel titleShadowLabel;
    public UILabel descLabel01;
    public UILabel descLabel02;
    public UISprite imgSprite;
    public UISprite screenEffect01;
    public UISprite screenEffect02;
    public UISprite blackBack;

    string m_desc01 = string.Empty;
    string m_desc02 = string.Empty;

    bool m_checkGameEnd;
    int m_index;
    int m_touchCount;

    TypewriterEffect twe01;
    TypewriterEffect twe02;

    public delegate void AdventurePopupEndCallback(int _index, bool _checkGameEnd);

    AdventurePopupEndCallback m_callback;

    public void Init(int index, int retirementIndex, string title, string desc01, string desc02, bool checkGameEnd, AdventurePopupEndCallback callback)
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);

        m_index = index;
        m_checkGameEnd = checkGameEnd;
        m_callback = callback;

        // The sprite name is built from the retirement index, so 3 gives "3-1".
        imgSprite.spriteName = retirementIndex + "-1";
        imgSprite.MakePixelPerfect();

        titleLabel.text = title;
        titleShadowLabel.text = title;
        descLabel01.text = desc01;
        descLabel02.text = desc02;

        // The second text stays hidden until the second tap swaps it in.
        descLabel02.gameObject.SetActive(false);

        m_desc01 = desc01;
        m_desc02 = desc02;

        m_touchCount = 0;

        twe01 = descLabel01.GetComponent<TypewriterEffect>();
        twe02 = descLabel02.GetComponent<TypewriterEffect>();
    }

    public void OnClickNext()
    {
        // m_touchCount counts taps from zero. After the fourth tap it is past every case, so later
        // taps change nothing.
        switch (m_touchCount)
        {
            case 0:
                // Destroying the TypewriterEffect stops the reveal, and resetting the text shows
                // the whole string.
                Destroy(twe01);
                descLabel01.text = m_desc01;
                break;
            case 1:
                descLabel01.gameObject.SetActive(false);
                descLabel02.gameObject.SetActive(true);
                break;
            case 2:
                Destroy(twe02);
                descLabel02.text = m_desc02;
                break;
            case 3:

                // Index 7, an unfinished game, or a player already at President gets the screen
                // effects. Otherwise the callback fires immediately.
                if (m_index == 7 || m_checkGameEnd == false || Singleton<GameManager>.instance.myPlayerInfo.grade == (int)eGrade.President)
                {

                    screenEffect01.gameObject.SetActive(true);
                    // Invoke looks methods up by name, so renaming ShowScreenEffect02 or
                    // OnFinishedScreenEffect02 breaks the chain. The callback arrives about 3.2
                    // seconds after the tap.
                    Invoke("ShowScreenEffect02", 1f);
                }
                else
                {
                    blackBack.color = new Color(1f, 1f, 1f, 0.9f);

                    if (m_callback != null)
                    {
                        m_callback(m_index, m_checkGameEnd);
                    }
                }
                break;
        }

        m_touchCount++;
    }

    void ShowScreenEffect02()
    {
        screenEffect02.gameObject.SetActive(true);
        Invoke("OnFinishedScreenEffect02", 2.2f);
    }

    void OnFinishedScreenEffect02()
    {
        screenEffect02.gameObject.SetActive(false);

        if (m_callback != null)
        {
            m_callback(m_index, m_checkGameEnd);
        }
    }
}
