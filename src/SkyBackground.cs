/*
 * Scrolls a set of background pieces left and wraps them around, and plays ambient sounds on
 * randomized intervals. Awake scales the pieces by the screen ratio. Update returns early while
 * the game is paused or ended, which holds both the scroll and the sound timers. A one-second tick
 * advances five counters, and each sound plays when its counter passes its random threshold and
 * then draws a new, later range.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkyBackground : MonoBehaviour 
{
    public List<GameObject> backList;

    int m_birdCount;
    int m_penWritingCount;
    int m_carPassingCount;
    int m_chairCount;
    int m_carHornCount;

    /// <summary>
    /// m_time collects frame time until it exceeds m_passTime, which is set one second past the
    /// reset value, so the counters advance about once per second.
    /// </summary>
    float m_time;
    float m_passTime;

    /// <summary>
    /// Thresholds are in ticks; the counters are ints compared with floats, so a threshold of 12.4
    /// fires on the tick where the count reaches 13.
    /// </summary>
    float m_birdRandomTime;
    float m_penWritingRandomTime;
    float m_carPassingTime;
    float m_chairTime;
    float m_carHornTime;

    void Awake()
    {
        foreach(GameObject go in backList)
        {
            Vector3 scale = go.transform.localScale;
            scale.x = scale.x * Singleton<GameManager>.instance.GetScreenRatio();
            scale.y = scale.y * Singleton<GameManager>.instance.GetScreenRatio();
            go.transform.localScale = scale;
        }
    }

    /// <summary>
    /// The first thresholds are drawn from earlier ranges than the ones drawn after each sound;
    /// birds, for example, start at 10 to 20 and later use 20 to 25.
    /// </summary>
    void Start()
    {
        m_time = Time.deltaTime;
        m_passTime = Time.deltaTime + 1f;

        m_birdCount = 0;
        m_birdRandomTime = Random.Range(10f, 20f);

        m_penWritingCount = 0;
        m_penWritingRandomTime = Random.Range(15f, 25f);

        m_carPassingCount = 0;
        m_carPassingTime = Random.Range(20f, 30f);

        m_chairCount = 0;
        m_chairTime = Random.Range(25f, 35f);

        m_carHornCount = 0;
        m_carHornTime = Random.Range(30f, 35f);
    }

    void Update()
    {
        if(Singleton<GameManager>.instance.isGamePause)
            return;

        if(Singleton<GameManager>.instance.isGameEnd)
            return;

        foreach(GameObject go in backList)
        {
            // The wrap limit is 7350 x 0.6 = 4410 units times the screen ratio. A piece past the
            // negative limit jumps to the positive limit, and its z becomes 0.
            float width = (7350f * 0.6f) * Singleton<GameManager>.instance.GetScreenRatio();
            if(go.transform.localPosition.x < (width * -1f))
                go.transform.localPosition = new Vector3(width, go.transform.localPosition.y);

            Vector3 newPos = go.transform.localPosition;
            // The shift is 0.4 units per frame and is not scaled by deltaTime, so the scroll speed
            // follows the frame rate.
            newPos.x += -0.4f;
            go.transform.localPosition = newPos;
        }

        if(m_time > m_passTime)
        {
            // The tick restarts from this frame's deltaTime, and frame time is added only in the
            // else branch.
            m_time = Time.deltaTime;
            m_passTime = Time.deltaTime + 1f;

            if(m_birdCount > m_birdRandomTime)
            {
                PlayBirdEffect();

                m_birdCount = 0;
                m_birdRandomTime = Random.Range(20f, 25f);
            }

            if(m_penWritingCount > m_penWritingRandomTime)
            {
                PlayPenWritingEffect();

                m_penWritingCount = 0;
                m_penWritingRandomTime = Random.Range(25f, 30f);                
            }

            if(m_carPassingCount > m_carPassingTime)
            {
                PlayCarPassingEffect();

                m_carPassingCount = 0;
                m_carPassingTime = Random.Range(30f, 35f);
            }

            if(m_chairCount > m_chairTime)
            {
                PlayChairEffect();

                m_chairCount = 0;
                m_chairTime = Random.Range(40f, 45f);
            }

            if(m_carHornCount > m_carHornTime)
            {
                PlayCarHornEffect();

                m_carHornCount = 0;
                m_carHornTime = Random.Range(50f, 55f);
            }

            // Counters advance after the checks, so a counter reset to 0 on this tick reads 1 on
            // the next.
            m_birdCount ++;
            m_penWritingCount ++;
            m_carPassingCount ++;
            m_chairCount ++;
            m_carHornCount ++;
        }
        else
        {
            m_time += Time.deltaTime;
        }

    }

    void PlayBirdEffect()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.MorningBird);
    }

    void PlayPenWritingEffect()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.PenWriting);        
    }

    void PlayCarPassingEffect()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.CarPassing);        
    }

    void PlayChairEffect()
    {
        // The variant depends on the counter's parity when it fired; a threshold of 40.5 fires at
        // 41, which is odd and plays Chair2.
        if(m_chairCount % 2 == 0)
            SoundManager.instance.PlayEffect(eEffectSoundType.Chair1);
        else
            SoundManager.instance.PlayEffect(eEffectSoundType.Chair2);
    }

    void PlayCarHornEffect()
    {
        // The same parity choice as the chair sound: an even count plays CarHorn1 and an odd count
        // plays CarHorn2.
        if(m_carHornCount % 2 == 0)
            SoundManager.instance.PlayEffect(eEffectSoundType.CarHorn1);
        else
            SoundManager.instance.PlayEffect(eEffectSoundType.CarHorn2);        
    }
}
