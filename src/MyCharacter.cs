/*
 * The player's character sprite sizes itself by the screen ratio and takes its image from the
 * current grade or sub-grade. Its frame animation starts after a random delay. Clicking it shows a
 * fire effect for half a second. ChangeEventStroyState raises an event-story marker that
 * OnClickEventStory consumes once, handing the stored index and image path to the registered
 * callback. Positions come from GameManager.charPosArr and are 1-based.
 */
using UnityEngine;

public class MyCharacter : CharacterBase
{
    const float FIRE_TIME_GAB = 0.5f;

    public delegate void ClickEventStoryCallback(int _eventStoryIndex, string _imgPath);

    public UISprite fireEffectSprite;
    public UISprite eventSprite;

    private bool m_isMyPosition;
    private bool m_isClickMyChar;

    private int m_eventStoryIndex;

    private float m_time;
    private float m_passTime;

    private ClickEventStoryCallback m_clickEventStoryCallback;

    protected override void Awake()
    {
        m_charSprite = transform.GetComponent<UISprite>();
        m_charCA = transform.GetComponent<CharacterAnimation>();

        // Cached before RefreshCharSprite, which rebuilds the scale from it on each call so
        // repeated refreshes don't compound the screen ratio.
        m_initScale = this.transform.localScale;

        Vector3 pos = transform.localPosition;
        pos.x *= Singleton<GameManager>.instance.GetScreenRatio();
        pos.y *= Singleton<GameManager>.instance.GetScreenRatio();
        transform.localPosition = pos;

        RefreshCharSprite();
    }
    
    void Update()
    {
        // Hard-work animation runs only at the character's own slot and while currWorkCount is
        // above zero; MovePostion clears the slot flag.
        if (m_isMyPosition)
        {
            if (Singleton<GameManager>.instance.myPlayerInfo.currWorkCount > 0)
            {
                ShowHardWorkAni();
            }
        }

        if (m_isClickMyChar)
        {
            if (m_time > m_passTime)
            {
                fireEffectSprite.gameObject.SetActive(false);
                m_isClickMyChar = false;
            }
            else
                m_time += Time.deltaTime;
        }
    }
    
    public void SetClickEventStoryCallback(ClickEventStoryCallback callback)
    {
        m_clickEventStoryCallback = callback;
    }
	
	public void RefreshCharSprite()
	{
        // Image path is a format string: "01" fills its placeholder, and "_1" names the first
        // frame.
        if(Singleton<GameManager>.instance.myPlayerInfo.subGrade == eSubGrade.None)
        {
            GradeData gradeData = Singleton<GameManager>.instance.GetMyGradeData();
            m_charImgPath = string.Format(gradeData.imgPath, "01");
        }
        else
        {
            SubGradeData gradeData = Singleton<GameManager>.instance.GetCurrSubGradeData();
            m_charImgPath = string.Format(gradeData.imgPath, "01");
        }
		
		m_charSprite.spriteName = m_charImgPath + "_1";
		m_charSprite.MakePixelPerfect();
		
		m_charSprite.transform.localScale = new Vector3(1f, 1f, 1f);
		Vector3 tempScale = m_initScale;

        // Only x and y take the ratio; z keeps the cached value.
        tempScale.x *= Singleton<GameManager>.instance.GetScreenRatio();
        tempScale.y *= Singleton<GameManager>.instance.GetScreenRatio();
        this.transform.localScale = tempScale;

        m_charCA.enabled = false;
        eventSprite.gameObject.SetActive(false);

        // Float Random.Range includes both ends, so the animation restarts 0 to 1 second after the
        // refresh.
        float randTime = Random.Range(0f, 1f);
        Invoke("StartCharacterAnimation", randTime);
	}

    public void OnClickMyCharacter()
    {
        if (Singleton<GameManager>.instance.isGamePause)
            return;

        if (Singleton<GameManager>.instance.isGameEnd)
            return;

        // While the effect shows, further clicks are ignored, so the sound plays at most once per
        // 0.5-second window.
        if (!m_isClickMyChar)
        {
            m_isClickMyChar = true;

            m_time = Time.deltaTime;
            m_passTime = Time.deltaTime + FIRE_TIME_GAB;
            fireEffectSprite.gameObject.SetActive(true);
            SoundManager.instance.PlayEffect(eEffectSoundType.Burning);
        }
    }

    public void OnClickEventStory()
    {
        if (!Singleton<GameManager>.instance.isEventStory)
            return;

        // The flag is cleared before the callback runs, so one raised event is delivered only
        // once.
        Singleton<GameManager>.instance.SetEventStory(false);
        eventSprite.gameObject.SetActive(false);

        if (m_clickEventStoryCallback != null)
            m_clickEventStoryCallback(m_eventStoryIndex, m_charImgPath);
    }

    public void MovePostion(int index)
    {
        if (Singleton<GameManager>.instance.isGameEnd)
            return;

        // Index is 1-based: 0 or a value past the array length is ignored, and index 2 uses
        // charPosArr[1].
        if (index == 0 || index > Singleton<GameManager>.instance.charPosArr.Length)
            return;

        m_isMyPosition = false;

        Vector3 pos = Singleton<GameManager>.instance.charPosArr[index - 1];
        // Shifted along x by 80 units times the screen ratio, e.g. 96 at ratio 1.2.
        pos.x += 80f * Singleton<GameManager>.instance.GetScreenRatio();
        this.transform.localPosition = pos;
    }

    public void MoveMyPosition(int index)
    {
        if (Singleton<GameManager>.instance.isGameEnd)
            return;

        if (index == 0 || index > Singleton<GameManager>.instance.charPosArr.Length)
            return;

        m_isMyPosition = true;
        this.transform.localPosition = Singleton<GameManager>.instance.charPosArr[index - 1];
    }

    public void StartFeverTime()
    {
        // Hides the marker only; the GameManager event flag stays set.
        eventSprite.gameObject.SetActive(false);
    }

    public void EndFeverTime()
    {
    }

    public void ChangeEventStroyState(int eventStoryIndex)
    {
        m_eventStoryIndex = eventStoryIndex;

        Singleton<GameManager>.instance.SetEventStory(true);
        eventSprite.gameObject.SetActive(true);
    }

    void StartCharacterAnimation()
    {
        m_charCA.enabled = true;
        m_charCA.namePrefix = m_charImgPath;
    }
}
