/*
 * Drives a sprite character's idle animation and three kinds of overlay effects: experience
 * pickups, money pickups and a one-shot hard-work effect. Awake scales the character to the screen
 * ratio, and Start caches the tweens of every effect object so later calls can rewind them.
 * Experience and money effects draw from fixed pools of objects that are reused round-robin: each
 * Show call schedules one play per unit through Invoke, and each play starts a coroutine that
 * rewinds and hides its object 0.8 seconds later. The hard-work effect plays all its tweens at
 * once and is locked until OnFinishedHardWorkAni resets it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterBase : MonoBehaviour
{
    /// <summary>
    /// Pool of objects for the experience effect; each entry needs a TweenPosition on itself and
    /// TweenAlpha components on itself or its children.
    /// </summary>
    public List<GameObject>     expAniList;
    public List<GameObject>     moneyAniList;
    /// <summary>
    /// Sprites for the hard-work effect; each sprite's own GameObject supplies one TweenAlpha and
    /// one TweenPosition.
    /// </summary>
    public List<UISprite>       hardWorkAniList;
    
    protected UISprite          m_charSprite;
    /// <summary>
    /// Sprite name with its last two characters removed, set in Start and handed to
    /// CharacterAnimation as the frame prefix.
    /// </summary>
    protected string            m_charImgPath   = string.Empty;
    protected CharacterAnimation m_charCA;
    /// <summary>
    /// Local scale as authored, captured before Awake multiplies it by the screen ratio.
    /// </summary>
    protected Vector3           m_initScale     = Vector3.zero;

    /// <summary>
    /// Blocks ShowHardWorkAni from restarting while the effect is still running.
    /// </summary>
    private bool                m_isShowHardWork;
    /// <summary>
    /// Next slot in expAniList to play; it wraps back to zero after the last slot.
    /// </summary>
    private int                 m_gainExpAniIndex;
    private int                 m_gainMoneyAniIndex;

    /// <summary>
    /// Parallel to expAniList: entry i holds the alpha tweens of expAniList[i], so index i
    /// addresses the same object in both lists.
    /// </summary>
    private List<TweenAlpha[]>  m_expTAList     = new List<TweenAlpha[]>();
    private List<TweenPosition> m_expTPList     = new List<TweenPosition>();
    private List<TweenAlpha[]>  m_moneyTAList   = new List<TweenAlpha[]>();
    private List<TweenPosition> m_moneyTPList   = new List<TweenPosition>();
    private List<TweenAlpha>    m_hardWorkTAList = new List<TweenAlpha>();
    private List<TweenPosition> m_hardWorkTPList = new List<TweenPosition>();


    /// <summary>
    /// Runs before Start, so the frame prefix computed in Start reads the sprite only after it has
    /// been scaled. Scale and position are both multiplied by the screen ratio. For example, with a
    /// ratio of 1.5, a scale of (2, 2) becomes (3, 3) and a position x of 100 becomes 150.
    /// </summary>
    protected virtual void Awake()
    {
        m_charSprite    = transform.GetComponent<UISprite>();
        m_charCA        = transform.GetComponent<CharacterAnimation>();
        m_initScale     = transform.localScale;

        m_charSprite.MakePixelPerfect();

        Vector3 charScale   = m_initScale;
        charScale.x         = charScale.x * Singleton<GameManager>.instance.GetScreenRatio();
        charScale.y         = charScale.y * Singleton<GameManager>.instance.GetScreenRatio();
        transform.localScale = charScale;

        Vector3 charLocalPosition   = transform.localPosition;
        charLocalPosition.x         = charLocalPosition.x * Singleton<GameManager>.instance.GetScreenRatio();
        charLocalPosition.y         = charLocalPosition.y * Singleton<GameManager>.instance.GetScreenRatio();
        transform.localPosition     = charLocalPosition;
    }

    protected void Start()
    {
        // Strips the two trailing characters, so a sprite named "walk01" yields "walk". A name
        // shorter than two characters makes Substring throw.
        m_charImgPath   = m_charSprite.spriteName.Substring(0, m_charSprite.spriteName.Length - 2);

        // A random delay between 0 and 1 second means several characters that load together start
        // their animation at different moments.
        Invoke("StartCharacterAnimation", Random.Range(0.0f, 1.0f));
        // Caches the tweens in pool order so StopGainExpAni and StopGainMoneyAni can look them up
        // by the same slot index.
        for(int i = 0; i < expAniList.Count; ++i)
        {
            GameObject expAniObectItem  = expAniList[i];
            TweenAlpha[]    taItemArr   = expAniObectItem.GetComponentsInChildren<TweenAlpha>();
            m_expTAList.Add(taItemArr);

            TweenPosition   tpItem      = expAniObectItem.GetComponent<TweenPosition>();
            m_expTPList.Add(tpItem);
        }

        for(int i = 0; i < moneyAniList.Count; ++i)
        {
            GameObject moneyAniObectItem= moneyAniList[i];
            TweenAlpha[]    taItemArr   = moneyAniObectItem.GetComponentsInChildren<TweenAlpha>();
            m_moneyTAList.Add(taItemArr);

            TweenPosition   tpItem      = moneyAniObectItem.GetComponent<TweenPosition>();
            m_moneyTPList.Add(tpItem);
        }

        for(int i = 0; i < hardWorkAniList.Count; ++i)
        {
            UISprite hardWorkItem= hardWorkAniList[i];
            TweenAlpha  taItem = hardWorkItem.gameObject.GetComponent<TweenAlpha>();
            m_hardWorkTAList.Add(taItem);

            TweenPosition   tpItem = hardWorkItem.gameObject.GetComponent<TweenPosition>();
            m_hardWorkTPList.Add(tpItem);
        }
    }

    private void StartCharacterAnimation()
    {
        m_charCA.enabled = true;
        m_charCA.namePrefix  = m_charImgPath;
    }

    public void ShowGainExpAni(int exp)
    {
        // The index wraps below Count after every play, so this returns only when the pool is
        // empty or has shrunk since the last play.
        if(m_gainExpAniIndex >= expAniList.Count)
            return;
            
        // Schedules one effect per unit, 0.6 seconds apart. For exp = 3, plays run at 0, 0.6 and
        // 1.2 seconds. Because each one hides after 0.8 seconds, neighbouring plays overlap for
        // 0.2 seconds and use different pool slots.
        for(int i = 0; i < exp; ++i)
        {
            float accumulateTime = i * 0.6f;
            Invoke("PalyGainExpAni", accumulateTime);
        }
    }

    private void PalyGainExpAni()
    {
        GameObject gainExpAniObject = expAniList[m_gainExpAniIndex];
        if(gainExpAniObject == null)
            return;
        gainExpAniObject.SetActive(true);

        # region [Text Setting]
        var textComponent = gainExpAniObject.GetComponentInChildren<UILabel>();
        if(textComponent != null)
            textComponent.gameObject.SetActive(false);
        # endregion  

        // Passes the slot index by value so the coroutine still rewinds this slot after the shared
        // index has moved on.
        StartCoroutine(StopGainExpAni(m_gainExpAniIndex));        
        
        ++m_gainExpAniIndex;
        if(m_gainExpAniIndex >= expAniList.Count)
            m_gainExpAniIndex = 0;
    }

    /// <summary>
    /// After 0.8 seconds, rewinds every tween of the given slot to its start and deactivates the
    /// object, leaving it ready for its next turn in the pool.
    /// </summary>
    private IEnumerator StopGainExpAni(int gainExpAniIndex)
    {
        yield return new WaitForSeconds(0.8f);
        
        if(m_gainExpAniIndex < expAniList.Count)
        {
            TweenAlpha[] taList = m_expTAList[gainExpAniIndex];
            foreach(var ta in taList)
            {
                if(ta == null)
                    continue;
                    
                ta.ResetToBeginning();
            }

            TweenPosition   tp  = m_expTPList[gainExpAniIndex];
            if(tp != null)
            {
                tp.ResetToBeginning();
            }

            GameObject gainExpAniObject = expAniList[gainExpAniIndex];
            if(gainExpAniObject != null)
                gainExpAniObject.SetActive(false); 
        }
    }

    public void ShowGainMoneyAni(int money)
    {
        // Skips the whole effect, including its coin sounds, when the game manager reports
        // isNoMoneyToPromotion.
        if(Singleton<GameManager>.instance.isNoMoneyToPromotion)
            return;
            
        for(int i = 0; i < money; ++i)
        {
            float accumulateTime = i * 0.6f;
            Invoke("PalyGainMoneyAni", accumulateTime);
        }
    }

    private void PalyGainMoneyAni()
    {
        if(m_gainMoneyAniIndex >= moneyAniList.Count)
            return;

        # region [Move Animation ]
        GameObject gainMoneyAniObject = moneyAniList[m_gainMoneyAniIndex];
        if(gainMoneyAniObject == null)
            return;
        gainMoneyAniObject.SetActive(true);

        # region [Text Setting]
        var textComponent = gainMoneyAniObject.GetComponentInChildren<UILabel>();
        if(textComponent != null)
            textComponent.gameObject.SetActive(false);
        # endregion

        StartCoroutine(StopGainMoneyAni(m_gainMoneyAniIndex));

        ++m_gainMoneyAniIndex;
        if(m_gainMoneyAniIndex >= moneyAniList.Count)
            m_gainMoneyAniIndex = 0;           

        // Random.Range with int bounds excludes the upper bound, so rand is 0 or 1 and each coin
        // sound is picked about half the time.
        var rand = Random.Range(0, 2);
        if(rand == 1)
            SoundManager.instance.PlayEffect(eEffectSoundType.Coin1);
        else
            SoundManager.instance.PlayEffect(eEffectSoundType.Coin2);
        # endregion  
    }
    private IEnumerator StopGainMoneyAni(int gainMoneyAniIndex)
    {
        yield return new WaitForSeconds(0.8f);
        
        if(m_gainMoneyAniIndex < moneyAniList.Count)
        {
            TweenAlpha[] taList = m_moneyTAList[gainMoneyAniIndex];
            foreach(var ta in taList)
            {
                if(ta == null)
                    continue;
                    
                ta.ResetToBeginning();
            }

            TweenPosition   tp  = m_moneyTPList[gainMoneyAniIndex];
            if(tp != null)
            {
                tp.ResetToBeginning();
            }

            GameObject gainMoneyAniObject = moneyAniList[gainMoneyAniIndex];
            if(gainMoneyAniObject != null)
                gainMoneyAniObject.SetActive(false); 
        }
    }

    # region [Hard Work Animation ]
    /// <summary>
    /// Plays every hard-work tween forward from its current state, then shows the sprites. Later
    /// calls do nothing until OnFinishedHardWorkAni clears the flag.
    /// </summary>
    public void ShowHardWorkAni()
    {
        if(m_isShowHardWork)
            return;
        m_isShowHardWork = true;

        for(int i = 0; i < m_hardWorkTAList.Count; ++i)
        {
            TweenAlpha ta = m_hardWorkTAList[i];
            if(ta != null)
                ta.PlayForward();
        }
        
        for(int i = 0; i < m_hardWorkTPList.Count; ++i)
        {
            TweenPosition  tp = m_hardWorkTPList[i];
            if(tp != null)
                tp.PlayForward();
        }

        for(int i = 0; i < hardWorkAniList.Count; ++i)
        {
            UISprite hardWorkItem    = hardWorkAniList[i];
            if(hardWorkItem != null)
            {
                hardWorkItem.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Re-arms the hard-work effect: rewinds its tweens, hides the sprites and sets their alpha to
    /// 0 so the next play fades in from transparent.
    /// </summary>
    public void OnFinishedHardWorkAni()
    {
        m_isShowHardWork    = false;

        for(int i = 0; i < m_hardWorkTAList.Count; ++i)
        {
            TweenAlpha ta = m_hardWorkTAList[i];
            if(ta != null)
                ta.ResetToBeginning();
        }
        
        for(int i = 0; i < m_hardWorkTPList.Count; ++i)
        {
            TweenPosition  tp = m_hardWorkTPList[i];
            if(tp != null)
                tp.ResetToBeginning();
        }
        
        for(int i = 0; i < hardWorkAniList.Count; ++i)
        {
            UISprite hardWorkItem    = hardWorkAniList[i];
            if(hardWorkItem != null)
            {
                hardWorkItem.gameObject.SetActive(false);
                hardWorkItem.color = new Color(1f, 1f, 1f, 0f);
            }
        }
    }
    # endregion 
}
