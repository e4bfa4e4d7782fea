/*
 * Upgrade category menu. Start plays the open sound and localizes the title and five button
 * labels, and each click opens UpgradeViewPopup for one eUpgradeButtonType. Before opening that
 * view, the menu adds itself to PopupManager's history and hides, so it can be returned to from
 * the detail view. Every detail view receives the action stored by SetUITopRefreshCallback, so
 * that action must be set before a click, or null is passed on.
 */
using UnityEngine;
using System;

public class UpgradePopup : UIBase 
{
    public UILabel titleLabel;
    public UILabel titleShadowLabel;
    public UILabel btnAdventureLabel;
    public UILabel btnWorkLabel;
    public UILabel btnTalkingLabel;
    public UILabel btnHealthLabel;
    public UILabel btnLeaderShipLabel;

    Action m_refreshAction;


    public override void Start()
    {
        base.Start();

        SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);

        titleLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Upgrade");
        // The shadow copies the translated title so both layers show the same text.
        titleShadowLabel.text = titleLabel.text;
        btnAdventureLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("UpgradeAdventure");
        btnWorkLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("UpgradeWork");
        btnTalkingLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("UpgradeTalking");
        btnHealthLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("UpgradeHP");
        btnLeaderShipLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("UpgradeLeaderShip");
    }

    public void OnClickAdventure()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);

        PopupManager.instance.AddHistoryPopup(this.gameObject);

        Hide();

        UpgradeViewPopup upgradeViewPopup = PopupManager.instance.Show<UpgradeViewPopup>();
        upgradeViewPopup.Init(eUpgradeButtonType.Adventure, m_refreshAction);
    }

    public void OnClickWork()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);

        PopupManager.instance.AddHistoryPopup(this.gameObject);

        Hide();

        UpgradeViewPopup upgradeViewPopup = PopupManager.instance.Show<UpgradeViewPopup>();
        upgradeViewPopup.Init(eUpgradeButtonType.Work, m_refreshAction);
    }

    public void OnClickTalking()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);

        PopupManager.instance.AddHistoryPopup(this.gameObject);

        Hide();

        UpgradeViewPopup upgradeViewPopup = PopupManager.instance.Show<UpgradeViewPopup>();
        upgradeViewPopup.Init(eUpgradeButtonType.Talking, m_refreshAction);
    }

    public void OnClickHealth()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);

        PopupManager.instance.AddHistoryPopup(this.gameObject);

        Hide();

        UpgradeViewPopup upgradeViewPopup = PopupManager.instance.Show<UpgradeViewPopup>();
        upgradeViewPopup.Init(eUpgradeButtonType.Health, m_refreshAction);
    }

    public void OnClickLeaderShip()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);

        // Leadership requires a best grade of at least Manager. Below that, a notice appears and
        // this menu stays open without a history entry.
        if (GameManager.instance.myPlayerInfo.highScoreGrade < (int)eGrade.Manager)
        {
            CommonPopup commonPopup = PopupManager.instance.Show<CommonPopup>(false);
            commonPopup.Init(I2.Loc.LocalizationManager.GetTermTranslation("UpgradeLeaderShipDisabledTitle"), I2.Loc.LocalizationManager.GetTermTranslation("UpgradeLeaderShipDisabledDesc"));
        }
        else
        {
            PopupManager.instance.AddHistoryPopup(this.gameObject);

            Hide();

            // Shown with false, like the notice above, whereas the other four categories use the
            // default Show call.
            UpgradeViewPopup upgradeViewPopup = PopupManager.instance.Show<UpgradeViewPopup>( false );
            upgradeViewPopup.Init(eUpgradeButtonType.LeaderShip, m_refreshAction);
        }
    }

    public void SetUITopRefreshCallback(Action refreshAction)
    {
        m_refreshAction = refreshAction;
    }
}
