/*
 * Runs the collection menu popup. Start fills a summary of the player's level, grade, rank,
 * promotion bonus and owned properties, and lights up the icons of properties the player owns. The
 * Grade and Retirement buttons push this popup onto the popup history, hide it and open a
 * CollectionViewPopup of the matching type. That popup receives the bottom-bar refresh callback
 * and, on close, a callback that refreshes this popup's "new" badges.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollectionPopup : UIBase
{
    public delegate void UIBottomRefreshCallback();

    public UISprite             character;
    
    public UISprite             carIcon;
    public UISprite             marryIcon;
    public UISprite             houseIcon;
    public UISprite             newIcon01;
    public UISprite             newIcon02;
    public List<UISprite>       goodIconList;
    public UILabel              infoLabel;

    public UILabel              titleLable;
    public UILabel              titleShadowLabel;

    public UILabel              btnGradeLabel;
    public UILabel              btnRetirementLable;

   

    /// <summary>
    /// Stored until a button opens a CollectionViewPopup, which receives it; it is never called
    /// here, so it has to be set before either button is clicked.
    /// </summary>
    private UIBottomRefreshCallback m_UIBottomRefreshCallback;
    public override void Start()
    {
        base.Start();

        SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);

        PlayerInfo myPlayerInfo = Singleton<GameManager>.instance.myPlayerInfo;

        // Without player info, Start stops here, leaving the labels, icons and new badges in their
        // prefab state.
        if(myPlayerInfo == null)
            return;
        
        Singleton<GameManager>.instance.SetCharacterImg(character, myPlayerInfo.grade, myPlayerInfo.subGrade);
        titleLable.text     = I2.Loc.LocalizationManager.GetTermTranslation("Collection");
        titleShadowLabel.text = titleLable.text;

        // Builds the summary line by line: level, then the current grade name. Rank, promotion
        // bonus and the property-list heading are appended after the icon checks below.
        infoLabel.text  = string.Format("{0}{1}", myPlayerInfo.level, I2.Loc.LocalizationManager.GetTermTranslation("UITop_LevelText"));
        infoLabel.text  += "\n";
        infoLabel.text  += I2.Loc.LocalizationManager.GetTermTranslation("CurrentGrade");
        infoLabel.text  += myPlayerInfo.GetMyGradeName();

        // Owned items get opaque white. Items not owned keep the color set in the prefab.
        if(Singleton<GameManager>.instance.haveCar)
            carIcon.color   = new Color(1f, 1f, 1f, 1f);
        
        if(Singleton<GameManager>.instance.getMarried)
            marryIcon.color = new Color(1f, 1f, 1f, 1f);

        if(Singleton<GameManager>.instance.haveHouse)
            houseIcon.color = new Color(1f, 1f, 1f, 1f);
        
        // Lights one icon per counted good. The bounds check means a count larger than
        // goodIconList lights every icon and ignores the rest.
        for(int i = 0; i < Singleton<GameManager>.instance.goodIconCount; ++i)
        {
            if(goodIconList.Count > i)
                goodIconList[i].color   = new Color(1f, 1f, 1f, 1f);
        }
        infoLabel.text  += "\n";
        infoLabel.text  += I2.Loc.LocalizationManager.GetTermTranslation("Rank");
        infoLabel.text  += Singleton<GameManager>.instance.GetCharacterClassTypeStr();

        infoLabel.text  += "\n";
        // The localized term is used as a format string, with the total promotion bonus filled
        // into its placeholder.
        infoLabel.text  += string.Format(I2.Loc.LocalizationManager.GetTermTranslation("PromotionPercentBonus"),Singleton<GameManager>.instance.GetTotalAddPromotionPercentAtClassType());

        infoLabel.text  += "\n";
        infoLabel.text  += I2.Loc.LocalizationManager.GetTermTranslation("PropertyList");

        btnGradeLabel.text  = I2.Loc.LocalizationManager.GetTermTranslation("Grade");
        btnRetirementLable.text    = I2.Loc.LocalizationManager.GetTermTranslation("ReasonForRetirement");

        RefreshNewIcons();
    }

    public void SetUIBottomRefreshCallback(UIBottomRefreshCallback callback)
    {
        m_UIBottomRefreshCallback   = callback;
    }

    public void OnClickGrade()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);

        // Adds this popup to the history before hiding it, so it can be shown again after the view
        // popup closes.
        Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
        
        Hide();

        var collectionViewPopup = Singleton<PopupManager>.instance.Show<CollectionViewPopup>(true);
        collectionViewPopup.Init(eCollectionButtonType.Grade, m_UIBottomRefreshCallback);
        // On close, RefreshNewIcons re-reads the retirement "new" state, which clicks inside the
        // view popup may have cleared.
        collectionViewPopup.SetCloseCallback(RefreshNewIcons);
    }

    public void OnClickRetirement()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);

        Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
        
        Hide();

        var collectionViewPopup = Singleton<PopupManager>.instance.Show<CollectionViewPopup>(true);
        collectionViewPopup.Init(eCollectionButtonType.Retirement, m_UIBottomRefreshCallback);
        collectionViewPopup.SetCloseCallback(RefreshNewIcons);
    }

    /// <summary>
    /// Always hides the first badge. The second badge shows only while some retirement entry is
    /// still flagged as new.
    /// </summary>
    private void RefreshNewIcons()
    {
        newIcon01.gameObject.SetActive(false);
        var isRetire = Singleton<GameManager>.instance.IsExistMyRetirementNew();
        newIcon02.gameObject.SetActive(isRetire);
    }
}
