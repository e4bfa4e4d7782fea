/*
 * Shows one shop row: its title, its price and one of four button and background styles. A buy
 * click reports the row's data index to the callback. The row can be locked once its item is
 * owned. Init must run before SetEnable, because it caches the button components that SetEnable
 * uses.
 */
using UnityEngine;

public class ShopPopupItem : MonoBehaviour 
{
    public delegate void OnClickBuyCallback(int _index);

    public UILabel titleLabel;
    public UILabel priceLabel;
    public UIButton btnBuy;
    public UISprite backSprite;
    public GameObject goldIcon;

    /// <summary>
    /// Data index from ShopItemData, passed back on click so the popup can look the item up again.
    /// </summary>
    int m_index;
    UISprite btnBuySprite;
    UIButtonScale btnBuyBS;
    UILabel btnBuyLabel;
    BoxCollider btnBuyBC;
    OnClickBuyCallback m_onClickBuyCallback;

    public void Init(int index, int backImgRandomNum, string title, string priceStr, bool isAlreadyBuy, OnClickBuyCallback callback)
    {
        m_index = index;
        titleLabel.text = title;
        priceLabel.text = priceStr;
        m_onClickBuyCallback = callback;

        btnBuySprite = btnBuy.GetComponent<UISprite>();
        btnBuyBS = btnBuy.GetComponent<UIButtonScale>();
        btnBuyLabel = btnBuy.GetComponentInChildren<UILabel>();
        btnBuyBC = btnBuy.GetComponent<BoxCollider>();

        // Rows with index 3 or above show the gold icon, and their title moves right by 10 units
        // times the screen ratio to make room.
        if(index >= 3)
        {
            goldIcon.SetActive(true);
            Vector3 labelLocalPos = titleLabel.transform.localPosition;
            labelLocalPos.x += 10f * Singleton<GameManager>.instance.GetScreenRatio();
            titleLabel.transform.localPosition = labelLocalPos;
        }
        else
        {
            goldIcon.SetActive(false);
        }

        // The row's own collider is scaled by the screen ratio to match the scaled grid cells.
        BoxCollider bc = transform.GetComponent<BoxCollider>();
        if(bc != null)
        {
            Vector3 size = bc.size;
            size.x = size.x * Singleton<GameManager>.instance.GetScreenRatio();
            size.y = size.y * Singleton<GameManager>.instance.GetScreenRatio();
            bc.size = size;
        }

        // The shared random offset rotates the four styles, so neighbouring rows differ. For
        // example, index 5 with offset 2 gives 7 % 4 = 3, which is Btn_Confirm with UpgradeBack04.
        int buttonImgNumber = (index + backImgRandomNum) % 4;

        switch(buttonImgNumber)
        {
        case 0:
            btnBuySprite.spriteName = "Btn_Pink";
            backSprite.spriteName = "UpgradeBack01";
            break;

        case 1:
            btnBuySprite.spriteName = "Btn_Cancel";
            backSprite.spriteName = "UpgradeBack02";
            break;

        case 2:
            btnBuySprite.spriteName = "Btn_Ok";
            backSprite.spriteName = "UpgradeBack03";
            break;

        case 3:
            btnBuySprite.spriteName = "Btn_Confirm";
            backSprite.spriteName = "UpgradeBack04";
            break;
        }

        SetEnable(!isAlreadyBuy);
    }

    public void OnClickScrollViewItem()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);

        if(m_onClickBuyCallback != null)
            m_onClickBuyCallback(m_index);
    }

    /// <summary>
    /// Locking disables the button, its scale effect and its collider, and shows the
    /// PurchaseSuccess text in red. Enabling turns them back on and sets the label white, but
    /// leaves the label text as it is.
    /// </summary>
    public void SetEnable(bool isEnable)
    {
        if(isEnable)
        {
            btnBuy.enabled = true;
            btnBuyBS.enabled = true;
            btnBuyLabel.color = Color.white;
            btnBuyBC.enabled = true;
        }
        else
        {
            btnBuy.enabled = false;
            btnBuyBS.enabled = false;
            btnBuyLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("PurchaseSuccess");
            btnBuyLabel.color = Color.red;
            btnBuyBC.enabled = false;
        }
    }
}
