/*
 * A fever-time banner runs as a chain of Invokes. Awake places the slide tween off-screen right
 * and shows the first effect. After 1 s the second effect and a sound play, with a repeat of the
 * sound 0.9 s later. At 3.2 s the effects are hidden, the menu BGM starts and the backdrop is
 * tinted. At 4.7 s the banner slides out left, and at 5.7 s the popup closes.
 */
using UnityEngine;
using I2.Loc;

public class FeverTimePopup : UIBase
{
    public UISprite screenEffect01 = null;
    public UISprite screenEffect02 = null;
    public UISprite m_blackBack = null;
    public UISprite m_img = null;
    public TweenPosition m_tp;  // 마지막에 날라가는 트윈 포지션

    void Awake()
    {
        Vector3 from = m_tp.from;
        from.x = 1000.0f; // 매번 설정하지 않도록
        m_tp.from = from;

        screenEffect01.gameObject.SetActive(true);

        // Places the banner at the start of the tween before its first frame.
        m_tp.transform.localPosition = m_tp.from;

        Invoke("ShowScreenEffect02", 1.0f);
    }

    void Start()
    {
        m_img.spriteName = LocalizationManager.GetTermTranslation("Img_FeverTimeText", false);
        m_img.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        m_img.MakePixelPerfect();
        // Pixel-perfect runs under Free so the sprite takes its native size; switching to
        // BasedOnHeight then makes the ratio-scaled height carry the width along.
        m_img.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
        m_img.height = (int)(m_img.height * GameManager.instance.GetScreenRatio());
    }

    void ShowScreenEffect02()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.EmployerAppear);
        screenEffect02.gameObject.SetActive(true);

        Invoke("OnFinishedScreenEffect", 2.2f);

        Invoke("PlayEmployeeApperEffect", 0.9f);
    }

    void PlayEmployeeApperEffect()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.EmployerAppear);
    }

    void OnFinishedScreenEffect()
    {
        SoundManager.instance.PlayBGM(eSceneType.StartMenu);
        screenEffect01.gameObject.SetActive(false);
        screenEffect02.gameObject.SetActive(false);
        m_blackBack.color = new Color(1.0f, 1.0f, 1.0f, 0.8f);
        Invoke("ReverseTweenPosition", 1.5f);
    }

    void ReverseTweenPosition()
    {
        // Zeroing first leaves from at (-1000, 0, 0), so the reversed tween, which runs from "to"
        // back to "from", exits to the left.
        m_tp.from = Vector3.zero;
        Vector3 from = m_tp.from;
        from.x = -1000.0f; // 매번 설정하지 않도록
        m_tp.from = from;
        m_tp.delay = 0.0f;
        m_tp.PlayReverse();
        Invoke("Close", 1.0f);
    }
}
