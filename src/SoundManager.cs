/*
 * Plays the game's looping background music and short effect sounds from one persistent object,
 * reached through the static instance. Awake takes the AudioSources already attached as effect
 * channels and then adds one looping source per scene type for music. Start loads one effect clip
 * per effect type from Resources. PlayEffect gives each effect type a channel and reuses it until
 * the channels run out, and playback only starts while the game's sound setting is on.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
    private static SoundManager _instance;

    /// <summary>
    /// Next free channel in m_soundArr for an effect type that is not yet in m_soundPool.
    /// </summary>
    private int m_soundIndex; // 재생을 시작할 Sound 인덱스

    /// <summary>
    /// Maps an effect type's int value to the index of the channel that last played it.
    /// </summary>
    private Dictionary<int, int> m_soundPool = new Dictionary<int, int>(); // 재생된 Sound 리스트

    private List<AudioClip> m_clipList = new List<AudioClip>(); // AudioClip 리스트

    private AudioSource[] m_bgm; // BGM AudioSource
    private AudioSource[] m_soundArr; // SoundFx AudioSource

    public static SoundManager instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
        m_soundIndex = 0;

        // This must run before SettingBGM, because the music sources are added afterwards and so
        // are not counted among the effect channels.
        m_soundArr = this.transform.GetComponents<AudioSource>();
        SettingBGM();
        // Keeps the object, and with it the instance, alive across scene loads.
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        for (int i = 0; i < (int)eEffectSoundType.Size; i++)
        {
            if (i == (int)eEffectSoundType.Background || i == (int)eEffectSoundType.Size)
            {
                continue;
            }

            eEffectSoundType type = (eEffectSoundType)i;
            AudioClip clip = Resources.Load("Sound/" + type.ToString()) as AudioClip;
            m_clipList.Add(clip);
        }
    }

    void OnDestroy()
    {
        _instance = null;
    }

    /// <summary>
    /// BGM 셋팅
    /// </summary>
    void SettingBGM()
    {
        m_bgm = new AudioSource[(int)eSceneType.Size];
        for (int i = 0; i < m_bgm.Length; i++)
        {
            m_bgm[i] = this.gameObject.AddComponent<AudioSource>();
            string soundName = string.Empty;
            switch ((eSceneType)i)
            {
                case eSceneType.StartMenu: soundName = "Sound/StartMenuBGM"; m_bgm[i].volume = 0.5f; break;
                case eSceneType.Opening: soundName = "Sound/OpeningBGM"; m_bgm[i].volume = 0.6f; break;
                case eSceneType.GameMain: soundName = "Sound/GameMainBGM"; m_bgm[i].volume = 0.8f; break;
            }

            m_bgm[i].loop = true;
            m_bgm[i].clip = Resources.Load(soundName) as AudioClip;
        }
    }

    /// <summary>
    /// BGM Play
    /// </summary>
    /// <param name="sceneType">Scene type</param>
    public void PlayBGM(eSceneType sceneType)
    {
        if (!Singleton<GameManager>.instance.settingSound)
        {
            return;
        }

        // Volume is reset on every play, so a fade made with SetBGMVolumeDown does not carry over.
        AudioSource bgm = m_bgm[(int)sceneType];
        bgm.Play();

        switch (sceneType)
        {
            case eSceneType.StartMenu: bgm.volume = 0.5f; break;
            case eSceneType.Opening: bgm.volume = 0.6f; break;
            case eSceneType.GameMain: bgm.volume = 0.8f; break;
        }
    }

    /// <summary>
    /// BGM Stop
    /// </summary>
    /// <param name="sceneType">Scene type</param>
    public void StopBGM(eSceneType sceneType)
    {
        AudioSource bgm = m_bgm[(int)sceneType];
        bgm.Stop();
    }

    public void SetBGMVolumeDown(eSceneType sceneType)
    {
        AudioSource bgm = m_bgm[(int)sceneType];
        if (bgm.volume <= 0)
        {
            return;
        }

        // Each call lowers the volume by 0.05, so repeated calls fade the track out; from 0.5 it
        // takes about ten calls to reach zero.
        bgm.volume -= 0.05f;
    }

    /// <summary>
    /// Sound Effect 재생
    /// </summary>
    /// <param name="type">Sound Type</param>
    public void PlayEffect(eEffectSoundType type)
    {
        if (!Singleton<GameManager>.instance.settingSound)
        {
            return;
        }

        int soundKey = (int)type;
        // A type that already holds a channel restarts on that same source, which cuts off its
        // previous play.
        if (m_soundPool.ContainsKey(soundKey))
        {
            int soundIndex = m_soundPool[soundKey];
            AudioSource sound = m_soundArr[soundIndex];
            sound.volume = 0.4f;
            sound.Play();
        }
        else
        {
            // When every channel is taken, assignment wraps to channel 0 and all mappings are
            // dropped. With three sources, types A, B and C get channels 0, 1 and 2. A fourth type
            // D finds the index at 3 and takes channel 0, and A gets a fresh channel the next time
            // it plays.
            if (m_soundIndex >= m_soundArr.Length)
            {
                m_soundIndex = 0;
                m_soundPool.Clear();
            }

            AudioSource sound = m_soundArr[m_soundIndex];
            sound.volume = 0.4f;
            sound.clip = m_clipList[soundKey - 1];
            sound.Play();

            m_soundPool.Add(soundKey, m_soundIndex);
            m_soundIndex++;
        }
    }
}
