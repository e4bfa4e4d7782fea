/*
 * One row of the upgrade list. Init stores the row's index and category, fills in the title and
 * localized price, picks a colour theme and scales the collider. OnClickScrollViewItem reports the
 * index and category back through the supplied action. SetComplete switches the row between its
 * ready and complete groups, and SetEnable turns the buy button's interaction on or off and greys
 * its label.
 */
using UnityEngine;
using System;

public class UpgradeViewItem : MonoBehaviour 
{
    public UILabel titleLabel;
    public UILabel priceLabel;                
    public UIButton btnBuy;
    public UISprite backSprite;
    public GameObject m_readyGroup;
    public GameObject m_completeGroup;
    int m_index;
    eUpgradeButtonType m_type;
    System.Action<int, eUpgradeButtonType> m_onClickAction;

    public void Init(int index, int backImgRandomNum, eUpgradeButtonType type, string title, string requireMoney, System.Action<int, eUpgradeButtonType> onClickAction)
    {
        m_index = index;
        m_type = type;

        titleLabel.text = title;
        priceLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Price") + " : " + requireMoney;

        m_onClickAction = onClickAction;

        UISprite btnSprite = btnBuy.GetComponent<UISprite>();
        // The random offset rotates the four themes across rows: index 5 with offset 2 gives 7 % 4
        // = 3, which selects Btn_Confirm with UpgradeBack04. A negative sum leaves a negative
        // remainder that matches no case, so the previous sprites stay.
        int imgIndex = (index + backImgRandomNum) % 4;
        switch (imgIndex)
        {
            case 0:
                btnSprite.spriteName = "Btn_Pink";
                backSprite.spriteName = "UpgradeBack01";
                break;
            case 1:
                btnSprite.spriteName = "Btn_Cancel";
                backSprite.spriteName = "UpgradeBack02";
                break;
            case 2:
                btnSprite.spriteName = "Btn_Ok";
                backSprite.spriteName = "UpgradeBack03";
                break;
            case 3:
                btnSprite.spriteName = "Btn_Confirm";
                backSprite.spriteName = "UpgradeBack04";
                break;
        }

        // The collider is multiplied in place by the screen ratio, so each Init call on the same
        // item scales it again.
        BoxCollider boxCollider = transform.GetComponent<BoxCollider>();
        if (boxCollider != null)
        {
            Vector3 size = boxCollider.size;
            size.x = size.x * GameManager.instance.GetScreenRatio();
            size.y = size.y * GameManager.instance.GetScreenRatio();
            boxCollider.size = size;
        }

        // Init always starts the row in the ready state; SetComplete changes that afterwards.
        m_readyGroup.SetActive(true);
        m_completeGroup.SetActive(false);
    }

    public void OnClickScrollViewItem()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);

        // Does nothing when Init received a null action.
        if (m_onClickAction != null)
            m_onClickAction(m_index, m_type);
    }

    /// <summary>
    /// Both groups are hidden first, so exactly one ends up visible. The price label and buy button
    /// are hidden on completion and shown again for false.
    /// </summary>
    public void SetComplete(bool isComplete)
    {
        m_readyGroup.SetActive(false);
        m_completeGroup.SetActive(false);

        if (isComplete)
        {
            priceLabel.gameObject.SetActive(false);
            btnBuy.gameObject.SetActive(false);
            m_completeGroup.SetActive(true);
        }
        else
        {
            m_readyGroup.SetActive(true);
            priceLabel.gameObject.SetActive(true);
            btnBuy.gameObject.SetActive(true);
        }
    }

    void SetActive(bool isAtctive)
    {
        if (isAtctive)
        {
            btnBuy.gameObject.SetActive(true);
        }
        else
        {
            btnBuy.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Disabling the button and its scale effect stops clicks and the press animation. The child
    /// label turns grey, and white again when re-enabled. A missing scale or label component is
    /// skipped.
    /// </summary>
    public void SetEnable(bool isEnable)
    {
        UIButtonScale btnScale = btnBuy.GetComponent<UIButtonScale>();
        UILabel label = btnBuy.GetComponentInChildren<UILabel>();
        if (isEnable)
        {
            btnBuy.enabled = true;
            if (btnScale != null)
                btnScale.enabled = true;
            if (label != null)
                label.color = Color.white;
        }
        else
        {
            btnBuy.enabled = false;
            if (btnScale != null)
                btnScale.enabled = false;
            if (label != null)
                label.color = Color.gray;
        }
    }
}
