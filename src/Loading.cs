/*
 * Shows a loading screen with a random character and tip, frees unused assets and clears popups,
 * then changes scene. Start reads the previous and next scene numbers that the caller stored in
 * GameManager. Update counts ticks of about one second, lowering the previous scene's music on
 * each tick. After a random 4 to 6 ticks it stops that music and loads the next scene by index.
 */
using UnityEngine;

public class Loading : UIBase
{
    public UILabel textLabel;
    public UILabel versionLabel;
    public UILabel loadingLabel;
    public UISprite character;

    eSceneType m_prevScene;
    eSceneType m_nextScene;
    int m_count;
    int m_checkCount;
    float m_time;
    float m_passTime;
    
    //Random
    string[] m_charArr = new string[]
    {
        "Character_01_01", "Character_01_02", "Character_01_03", "Character_01_04", "Character_01_05",
        "Character_01_06", "Character_01_07", "Character_01_08", "Character_01_09", "Character_02_01",
        "Character_02_02", "Character_02_03", "Character_02_04", "Character_02_05", "Character_02_06",
        "Character_02_07", "Character_03_01", "Character_04_01", "Character_05_01", "Character_06_01"
    };

    /// <summary>
    /// Int Random.Range excludes the upper bound, so any of the 20 names can be picked; the name
    /// plus "_1" is the sprite and the bare name is the animation prefix.
    /// </summary>
    void Awake()
    {
        int index = Random.Range(0, m_charArr.Length);
        character.spriteName = m_charArr[index] + "_1";
        // MakePixelPerfect resizes the sprite, so the scale set in the scene is saved and put
        // back.
        Vector3 tempScale = character.transform.localScale;
        character.MakePixelPerfect();
        character.transform.localScale = tempScale;
        versionLabel.text = Singleton<GameManager>.instance.bundleVersion;

        CharacterAnimation charAnim = character.GetComponent<CharacterAnimation>();
        if (charAnim != null)
        {
            charAnim.namePrefix = m_charArr[index];
        }
    }

    public override void Start()
    {
        base.Start();

        m_prevScene = (eSceneType)Singleton<GameManager>.instance.prevSceneNum;
        m_nextScene = (eSceneType)Singleton<GameManager>.instance.nextSceneNum;

        // The upper bound is excluded, so this gives 4, 5 or 6 ticks.
        m_checkCount = Random.Range(4, 7);

        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        Singleton<PopupManager>.instance.Clear();
        
        // Tip number runs from 1 to loadingTextCount inclusive; 3 gives the term "LoadingText03".
        int index = Random.Range(1, (Singleton<GameManager>.instance.etcData.loadingTextCount + 1));
        textLabel.text = I2.Loc.LocalizationManager.GetTermTranslation(string.Format("LoadingText{0:00}", index));
        loadingLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Loading");
    }

    void Update()
    {
        // Both timers start at 0, so the first tick comes on the first frame; with 4 ticks the
        // scene loads about 3 seconds in.
        if(m_time > m_passTime)
        {
            ++m_count;
            if(m_count >= m_checkCount)
            {
                SoundManager.instance.StopBGM(m_prevScene);
                Application.LoadLevel((int)m_nextScene);
            }

            SoundManager.instance.SetBGMVolumeDown(m_prevScene);
            m_time = Time.deltaTime;
            m_passTime = Time.deltaTime + 1.0f;
        }
        else
            m_time += Time.deltaTime;
    }
}
