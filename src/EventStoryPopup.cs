/*
 * A popup presents a story event and its two choices. Init looks up the event by index and fills
 * every label with localized text formatted with a grade name. It appends money amounts to the
 * button labels, shows one reward icon and prepares the "not enough money" alert tweens. OnClickOk
 * calls the OK callback only if the player can afford each cost-type reward, and otherwise plays
 * an alert that re-arms the button after two seconds. OnClickCancel counts refusals, may end the
 * game through the game-end callback, and otherwise calls the cancel callback.
 */
using UnityEngine;
using System.Collections.Generic;
using I2.Loc;

public class EventStoryPopup : UIBase
{
    public UILabel titleLabel = null;
    public UILabel titleShadowLabel = null;
    public UILabel storyLabel = null;
    public UILabel subDescLabel = null;
    public UILabel buttonOkLabel = null;
    public UILabel buttonCancelLabel = null;
    public UILabel buttonOkAlertLabel = null;
    public UILabel buttonCancelAlertLabel = null;
    public UISprite character = null;
    public UISprite iconSprite = null;
    public GameObject btnOkAlert = null;
    public GameObject btnCancelAlert = null;

    bool m_isClickOk = false;
    bool m_isClickCancel = false;
    /// <summary>
    /// True when the event's questioner grade equals the player's own grade; such refusals are not
    /// counted.
    /// </summary>
    bool m_isSelfQuestion = false;
    int m_index = 0;
    string m_gradeName = string.Empty;
    TweenPosition m_btnOkAlertTP;
    TweenAlpha m_btnOkAlertTA;
    TweenPosition m_btnCancelAlertTP;
    Dictionary<int, float> m_okRewardList;
    Dictionary<int, float> m_cancelRewardList;
    ClickOkCallback m_clickOkCallback = null;
    ClickCancelCallback m_clickCancelCallback = null;
    GameEndCallback m_gameEndCallback = null;

    public void Init(int index, string charImgPath, ClickOkCallback clickOkCallback, ClickCancelCallback clickCancelCallback)
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);
        m_index = index;
        EventStoryData data = GameManager.instance.GetEventStoryData(m_index);

        // Grade 5 gives the term "GradeName05". The player's own grade is the default, and
        // HighRank events switch to the questioner's grade below.
        m_gradeName = LocalizationManager.GetTermTranslation(string.Format("GradeName{0:00}", GameManager.instance.myPlayerInfo.grade), false);


        if (data.rankType == (int)eRankType.HighRank) // 등급에 따라 달라짐
        {
            m_gradeName = LocalizationManager.GetTermTranslation(string.Format("GradeName{0:00}", data.randomQuestioner), false);
        }

        string titleText = LocalizationManager.GetTermTranslation(string.Format("EventStoryTitle{0:00}", data.index), false);
        // The localized text holds {0} for the grade name. The same pattern is used for each label
        // below.
        titleLabel.text = string.Format(titleText, m_gradeName); // 타이틀
        titleShadowLabel.text = titleLabel.text;

        string storyText = LocalizationManager.GetTermTranslation(string.Format("EventStoryDesc{0:00}", data.index), false);
        storyLabel.text = string.Format(storyText, m_gradeName); // 이벤트 상세 설명

        string subDescText = LocalizationManager.GetTermTranslation(string.Format("EventStorySubDesc{0:00}", data.index), false);
        subDescLabel.text = string.Format(subDescText, m_gradeName); // 이벤트부가 설명

        string buttonOkText = LocalizationManager.GetTermTranslation(string.Format("EventStoryOkLabel{0:00}", data.index), false);
        buttonOkLabel.text = string.Format(buttonOkText, m_gradeName);

        string buttonCancelText = LocalizationManager.GetTermTranslation(string.Format("EventStoryCancelLabel{0:00}", data.index), false);
        buttonCancelLabel.text = string.Format(buttonCancelText, m_gradeName);

        buttonOkAlertLabel.text = LocalizationManager.GetTermTranslation("LackOfMoneyAlert", false);  // 돈이 부족합니다
        buttonCancelAlertLabel.text = LocalizationManager.GetTermTranslation("LackOfMoneyAlert", false);  // 돈이 부족합니다

        m_okRewardList = data.okRewardList;
        m_cancelRewardList = data.cancelRewardList;

        m_isSelfQuestion = data.randomQuestioner == GameManager.instance.myPlayerInfo.grade;

        m_clickOkCallback = clickOkCallback;
        m_clickCancelCallback = clickCancelCallback;

        iconSprite.gameObject.SetActive(false);
        // When several icon rewards are present, each overwrites the sprite, so the last key
        // enumerated decides the icon shown.
        foreach (int type in m_okRewardList.Keys)
        {
            // The float reward is truncated for display, so 150.7 shows as 150.
            int rewardInt = (int)m_okRewardList[type];
            switch ((eOkRewardType)type)
            {
                case eOkRewardType.PlusMoney:
                    buttonOkLabel.text += string.Format(LocalizationManager.GetTermTranslation("PlusMoney", false), rewardInt);  //  +  $ 획득
                    break;
                case eOkRewardType.MinusMoney:
                    buttonOkLabel.text += string.Format(LocalizationManager.GetTermTranslation("MinusMoney", false), rewardInt);  //  -  $ 획득

                    break;
                case eOkRewardType.BuyCar:
                    {
                        iconSprite.gameObject.SetActive(true);
                        iconSprite.spriteName = "CarIcon";
                        iconSprite.MakePixelPerfect();
                    }
                    break;
                case eOkRewardType.GetMarried:
                    {
                        iconSprite.gameObject.SetActive(true);
                        iconSprite.spriteName = "MarryIcon";
                        iconSprite.MakePixelPerfect();
                    }
                    break;
                case eOkRewardType.BuyHouse:
                    {
                        iconSprite.gameObject.SetActive(true);
                        iconSprite.spriteName = "HouseIcon";
                        iconSprite.MakePixelPerfect();
                    }
                    break;
                case eOkRewardType.GoodIconSNS:
                case eOkRewardType.GoodIconReview:
                    {
                        iconSprite.gameObject.SetActive(true);
                        iconSprite.spriteName = "GoodIcon";
                        iconSprite.MakePixelPerfect();
                    }
                    break;
                case eOkRewardType.BuyLotto:
                    buttonOkLabel.text += string.Format(LocalizationManager.GetTermTranslation("MinusMoney", false), rewardInt);  //  -  $ 획득
                    break;
                case eOkRewardType.GoodIconBonus:
                    {
                        iconSprite.gameObject.SetActive(true);
                        iconSprite.spriteName = "GoodIcon";
                        iconSprite.MakePixelPerfect();
                    }
                    break;
            }
        }

        foreach (int type in m_cancelRewardList.Keys)
        {
            int rewardInt = (int)m_cancelRewardList[type];
            switch ((eCancelRewardType)type)
            {
                case eCancelRewardType.PlusMoney:
                    buttonCancelLabel.text += string.Format(LocalizationManager.GetTermTranslation("PlusMoney", false), rewardInt);  //  +  $ 획득
                    break;
                case eCancelRewardType.MinusMoney:
                    buttonCancelLabel.text += string.Format(LocalizationManager.GetTermTranslation("MinusMoney", false), rewardInt);  //  -  $ 획득
                    break;
            }
        }
        GameManager.instance.SetCharacterImg(character, charImgPath); // 이벤트 캐릭터 이미지

        // The alert tween flies from where the alert sits now to a target whose y is scaled by the
        // screen ratio.
        m_btnOkAlertTA = btnOkAlert.GetComponent<TweenAlpha>();
        m_btnOkAlertTP = btnOkAlert.GetComponent<TweenPosition>();
        m_btnOkAlertTP.from = btnOkAlert.transform.localPosition;
        Vector3 to = m_btnOkAlertTP.to;
        to.y = to.y * GameManager.instance.GetScreenRatio();
        m_btnOkAlertTP.to = to;

        m_btnCancelAlertTP = btnCancelAlert.GetComponent<TweenPosition>();
        m_btnCancelAlertTP.from = btnCancelAlert.transform.localPosition;
        to = m_btnCancelAlertTP.to;
        to.y = to.y * GameManager.instance.GetScreenRatio();
        m_btnCancelAlertTP.to = to;

    }

    public void SetGameEndCallback(GameEndCallback callback)
    {
        m_gameEndCallback = callback;
    }

    public void OnClickOk()
    {
        if (m_isClickOk == true)
        {
            return;
        }

        // Set before the money check. Only ResetBtnOkAlert clears it, so after a successful OK
        // further clicks are ignored.
        m_isClickOk = true;

        bool enableOk = true;
        foreach (int type in m_okRewardList.Keys)
        {
            float reward = m_okRewardList[type];
            switch ((eOkRewardType)type)
            {
                case eOkRewardType.MinusMoney:
                case eOkRewardType.BuyCar:
                case eOkRewardType.GetMarried:
                case eOkRewardType.BuyHouse:
                case eOkRewardType.BuyLotto:
                case eOkRewardType.StudentLoan:
                    // Each cost is compared with the money on its own, not summed. With 300 money,
                    // MinusMoney 200 passes and BuyCar 500 blocks the click.
                    if (GameManager.instance.myPlayerInfo.money < (int)reward)
                    {
                        enableOk = false;
                    }
                    break;
            }
        }
        if (enableOk)
        {
            if (m_clickOkCallback != null)
            {
                m_clickOkCallback(m_index,m_gradeName);
            }
        }
        else
        {
            m_btnOkAlertTP.gameObject.SetActive(true);
            m_btnOkAlertTP.PlayForward();
            m_btnOkAlertTA.PlayForward();
            // Invoked by name, so renaming ResetBtnOkAlert silently stops the button from
            // re-arming.
            Invoke("ResetBtnOkAlert", 2.0f);
        }
    }

    public void OnClickCancel()
    {
        if (m_isClickCancel == true)
        {
            return;
        }

        // Nothing shown here clears this flag, so each popup accepts one cancel.
        m_isClickCancel = true;

        if (!m_isSelfQuestion)
        {
            GameManager.instance.myPlayerInfo.AddNegativeAnswerCount();
        }
        // The count is reset on reaching the threshold even when CheckGameEnd declines to end the
        // game.
        if (GameManager.instance.myPlayerInfo.negativeAnswerCount >= GameManager.instance.etcData.negativeAnswerCheckNum)
        {
            GameManager.instance.myPlayerInfo.ResetNegativeAnswerCount();
            bool isSuccessNagativeGameEnd = GameManager.instance.CheckGameEnd(eGameEndType.NegativeAnswer, 14);
            if (isSuccessNagativeGameEnd && m_gameEndCallback != null)
            {
                // On a game end the cancel callback is skipped and the popup closes itself.
                m_gameEndCallback(eGameEndType.NegativeAnswer, 14);
                Close();
                return;
            }
        }
        if (m_clickCancelCallback != null)
        {
            m_clickCancelCallback(m_index, m_gradeName);
        }
    }

    /// <summary>
    /// Hides the alert and rewinds its tweens so OK can be tried again.
    /// </summary>
    private void ResetBtnOkAlert()
    {
        m_isClickOk = false;
        m_btnOkAlertTA.ResetToBeginning();
        m_btnOkAlertTP.ResetToBeginning();
        m_btnOkAlertTP.gameObject.SetActive(false);
    }

    public delegate void ClickOkCallback(int _index, string _gradeName);

    public delegate void ClickCancelCallback(int _index, string _gradeName);

    public delegate void GameEndCallback(eGameEndType _type, int _index);
}
