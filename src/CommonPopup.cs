/*
 * A reusable message popup. The shorter Init overloads fill in defaults (no sub text, no callback,
 * close button shown, one button) and all pass to the last overload, which shows either a
 * one-label or a two-label body and the chosen buttons. ClickOk runs the stored callback and then
 * closes the popup.
 */
using UnityEngine;

public class CommonPopup : UIBase
{
    public enum ButtonType
    {
        None,
        One,
        Two
    }

    public GameObject btnCloseObj;
    public GameObject btnOne;
    public GameObject btnTwo;
    public GameObject descOne;
    public GameObject descTwo;
    public UILabel titleLabel;
    public UILabel titleShadowLabel;

    private System.Action m_clickOkCallback = null;

    /// 초기화.
    ///
    public void Init(string title, string desc)
    {
        Init(title, desc, string.Empty, null);
    }

    public void Init(string title, string desc, string subDesc)
    {
        Init(title, desc, subDesc, null);
    }

    public void Init(string title, string desc, string subDesc, System.Action clickOkCallback)
    {
        Init(title, desc, subDesc, clickOkCallback, true);
    }

    public void Init(string title, string desc, string subDesc, System.Action clickOkCallback, bool closeBtnEnable)
    {
        Init(title, desc, subDesc, clickOkCallback, closeBtnEnable, ButtonType.One);
    }

    public void Init(string title, string desc, string subDesc, System.Action clickOkCallback, ButtonType buttonType)
    {
        Init(title, desc, subDesc, clickOkCallback, true, buttonType);
    }

    public void Init(string title, string desc, string subDesc, System.Action clickOkCallback, bool closeBtnEnable, ButtonType buttonType)
    {
        //사운드.
        SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);

        titleLabel.text = title;
        titleShadowLabel.text = title;
        m_clickOkCallback = clickOkCallback;

        // Everything starts hidden so that a reused popup shows only what this call asks for.
        btnOne.SetActive(false);
        btnTwo.SetActive(false);
        descOne.SetActive(false);
        descTwo.SetActive(false);
        // A null or empty subDesc chooses the one-label layout. Otherwise desc and subDesc go to
        // the first and second labels under descTwo, and any missing label is simply skipped.
        if (string.IsNullOrEmpty(subDesc)) {
            descOne.SetActive(true);
            UILabel contentLabel = descOne.GetComponentInChildren<UILabel>();
            contentLabel.text = desc;
        } else {
            descTwo.SetActive(true);
            UILabel[] contentLabel = descTwo.GetComponentsInChildren<UILabel>();
            if (contentLabel.Length > 0) {
                contentLabel[0].text = desc;
            }
            if (contentLabel.Length > 1) {
                contentLabel[1].text = subDesc;
            }
        }

        // ButtonType.None leaves both buttons hidden.
        switch (buttonType)
        {
            case ButtonType.One: btnOne.SetActive(true); break;
            case ButtonType.Two: btnTwo.SetActive(true); break;
        }

        // This only ever hides the close button; nothing here shows it again.
        if (!closeBtnEnable) {
            btnCloseObj.SetActive(false);
        }
    }

    /// 확인 클릭.
    ///
    public void ClickOk()
    {
        // The callback runs before Close, while the popup is still open.
        if (m_clickOkCallback != null) {
            m_clickOkCallback();
        }

        Close();   
    }
}
