/*
 * Lists the upgrades of one category as rows in a scroll view, marks each row as bought, buyable
 * or locked from the player's upgrade count for that category, and runs the purchase flow. Init
 * sets the title, fills m_itemList from GameManager data and then scales the view. A row click
 * stores m_selectedIndex and opens either a confirm popup or a lack-of-money popup. Confirming
 * deducts money, raises the count, applies the effect, calls the caller's refresh action, saves
 * and redraws the rows. Choosing the shop in the lack-of-money popup hides this popup and opens
 * the shop once that popup closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UpgradeViewPopup : UIBase
{
    /// <summary>
    /// Parent of every created row; SetScrollViewSize multiplies its cell width and height by the
    /// screen ratio.
    /// </summary>
    public UIGrid grid;
    /// <summary>
    /// Its base clip region is resized by SetScrollViewSize after the rows are built.
    /// </summary>
    public UIPanel scrollViewPanel;
    public UIScrollView scrollView;

    public UILabel titleLabel;
    public UILabel titleShadowLabel;
    public UILabel moneyLabel;

    /// <summary>
    /// Prefab cloned once per upgrade entry; a clone without an UpgradeViewItem component is not
    /// added to m_itemList.
    /// </summary>
    public GameObject scrollViewItem;

    /// <summary>
    /// Set by OnClickShop, then read and reset by CloseLackOfMoneyPopup, so the shop opens only
    /// when a lack-of-money popup closes after OnClickShop ran.
    /// </summary>
    bool m_isClickLackOfMoneyPopup = false;

    /// <summary>
    /// Rows in creation order; a row's position in this list, not its data index, is what
    /// RefreshUpgradeViewItems compares with the bought count.
    /// </summary>
    List<UpgradeViewItem> m_itemList = new List<UpgradeViewItem>();

    /// <summary>
    /// Data index of the last clicked row. The click handler and the later buy callback both look
    /// up their data with it, so it must stay unchanged while a confirm popup is open.
    /// </summary>
    int m_selectedIndex = 0;

    /// <summary>
    /// Action supplied by the caller, run after each purchase and when the shop reports a change;
    /// it may be null, and every use checks for that.
    /// </summary>
    System.Action m_refreshAction = null;

    public override void Start()
    {
        // Plays the popup-open sound and snaps the scroll view back to its start position.
        SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);
        scrollView.ResetPosition();
    }

    /// <summary>
    /// Resets the selection and the row list, sets the translated title on both the label and its
    /// shadow, builds the rows for the given category, then scales the view.
    /// </summary>
    public void Init(eUpgradeButtonType type, System.Action refreshAction)
    {
        m_refreshAction = refreshAction;
        m_selectedIndex = 0;
        m_itemList.Clear();
        RefreshMoneyLabel();
        switch (type)
        {
            case eUpgradeButtonType.Adventure:
                {
                    titleLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("UpgradeAdventure");
                    titleShadowLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("UpgradeAdventure");
                    AddAdventureItems();
                    break;
                }
            case eUpgradeButtonType.Work:
                {
                    titleLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("UpgradeWork");
                    titleShadowLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("UpgradeWork");
                    AddWorkItems();
                    break;
                }
            case eUpgradeButtonType.Talking:
                {
                    titleLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("UpgradeTalking");
                    titleShadowLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("UpgradeTalking");
                    AddTalkingItems();
                    break;
                }
            case eUpgradeButtonType.Health:
                {
                    titleLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("UpgradeHP");
                    titleShadowLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("UpgradeHP");
                    AddHealthItems();
                    break;
                }
            case eUpgradeButtonType.LeaderShip:
                {
                    titleLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("UpgradeLeaderShip");
                    titleShadowLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("UpgradeLeaderShip");
                    AddLeaderShipItems();
                    break;
                }
        }
        // Runs after the rows exist; it changes the clip region and the grid cell size, not the
        // rows themselves.
        SetScrollViewSize();
    }

    private void RefreshMoneyLabel()
    {
        // Shows the current balance as plain digits.
        moneyLabel.text = GameManager.instance.myPlayerInfo.money.ToString();
    }

    /// <summary>
    /// Enables rows up to and including compareIndex and marks the rows below it complete. With
    /// compareIndex 2, rows 0 and 1 are enabled and complete, row 2 is enabled but not complete,
    /// and rows 3 onward are disabled; with 0, only row 0 is enabled and none is complete.
    /// </summary>
    private void RefreshUpgradeViewItems(int compareIndex)
    {
        for (int i = 0; i < m_itemList.Count; i++)
        {
            var item = m_itemList[i];
            if (item == null)
                continue;
            // Without player info, each row keeps its previous state.
            if (GameManager.instance.myPlayerInfo == null)
                continue;
            if (i <= compareIndex)
            {
                item.SetEnable(true);
            }
            else
            {
                item.SetEnable(false);
            }
            // Completion is one row behind the enable test, so while compareIndex is below the row
            // count exactly the row at compareIndex is open to buy.
            var isComplete = ((i + 1) <= compareIndex) ? true : false;
            item.SetComplete(isComplete);
        }
        // Refreshed here as well so the label matches the money left after a purchase.
        RefreshMoneyLabel();
    }
    #region AddUpgradeItem
    private void AddAdventureItems()
    {
        // Integer Random.Range excludes the upper bound, so this is 0 to 3; it is drawn once per
        // list and passed to every row.
        int randomIndex = UnityEngine.Random.Range(0, 4);
        var data = GameManager.instance.adventureDataList;
        // Rows follow the enumeration order of the adventure data's Values, and that order is what
        // upgradeAdventureCount is later compared against.
        foreach (var item in data.Values)
        {
            var go = Instantiate(scrollViewItem);
            if (go == null)
                continue;
            var upgradeViewItem = go.GetComponent<UpgradeViewItem>();
            if (upgradeViewItem == null)
                continue;
            // The term key pads the index to two digits, so index 3 gives AdventureTitle03.
            var desc = I2.Loc.LocalizationManager.GetTermTranslation(string.Format("AdventureTitle{0:00}", item.index));

            // Adventure entries show requireMoney as their price, and the same field is checked
            // and deducted on purchase.
            upgradeViewItem.Init(item.index, randomIndex, eUpgradeButtonType.Adventure, desc, item.requireMoney.ToString(), OnClickUpgradeViewItem);
            // Assigning transform.parent keeps the world scale, which changes the local scale
            // under the grid; resetting it to one keeps rows at the grid's own scale.
            upgradeViewItem.transform.parent = grid.transform;
            upgradeViewItem.transform.localScale = new Vector3(1, 1, 1);
            m_itemList.Add(upgradeViewItem);
        }
        // States are applied only after every row exists, using the bought count for this
        // category.
        RefreshUpgradeViewItems(GameManager.instance.myPlayerInfo.upgradeAdventureCount);
    }

    private void AddWorkItems()
    {
        int randomIndex = UnityEngine.Random.Range(0, 4);
        // The running ability starts from the initial player data, not from the current value, so
        // each description shows its step as the table lays it out.
        int workAbility = GameManager.instance.initPlayerData.workAbility;

        int workCount = GameManager.instance.GetUpgradeWorkDataListCount();

        // Upgrade data ids are 1-based: row i reads entry i + 1.
        for (int i = 0; i < workCount; i++)
        {
            var data = GameManager.instance.GetUpgradeWorkData(i + 1);

            var go = Instantiate(scrollViewItem);
            if (go == null)
                continue;
            var upgradeViewItem = go.GetComponent<UpgradeViewItem>();
            if (upgradeViewItem == null)
                continue;
            string desc = string.Empty;
            // Only UpgradeWorkAbility rows format a from/to pair and advance the running value;
            // other types format a single value, and a type matching no case leaves desc empty.
            switch ((eUpgradeWorkType)data.type)
            {
                case eUpgradeWorkType.UpgradeWorkAbility:
                    {
                        // With a starting ability of 10 and two +5 ability rows, the first row
                        // formats 10 and 15 and the second 15 and 20; a touch or help-time row
                        // between them leaves the running value unchanged.
                        desc = string.Format(I2.Loc.LocalizationManager.GetTermTranslation(string.Format("UpgradeWork{0:00}", data.index)), workAbility, workAbility + data.upgradeWorkAbility);
                        workAbility += data.upgradeWorkAbility;
                        break;
                    }
                case eUpgradeWorkType.UpgradeTouchWorkAbility:
                    {
                        // Touch and help-time rows show only their own step value.
                        desc = string.Format(I2.Loc.LocalizationManager.GetTermTranslation(string.Format("UpgradeWork{0:00}", data.index)), data.upgradeTouchWorkAbility);
                        break;
                    }
                case eUpgradeWorkType.ReducedHelpMaxTime:
                    {
                        desc = string.Format(I2.Loc.LocalizationManager.GetTermTranslation(string.Format("UpgradeWork{0:00}", data.index)), data.reducedHelpMaxTime);
                        break;
                    }
            }

            // data.index is what the click callback hands back and what m_selectedIndex later
            // looks up.
            upgradeViewItem.Init(data.index, randomIndex, eUpgradeButtonType.Work, desc, data.price.ToString(), OnClickUpgradeViewItem);
            upgradeViewItem.transform.parent = grid.transform;
            upgradeViewItem.transform.localScale = new Vector3(1, 1, 1);
            m_itemList.Add(upgradeViewItem);
        }
        RefreshUpgradeViewItems(GameManager.instance.myPlayerInfo.upgradeWorkCount);
    }
    private void AddTalkingItems()
    {
        int randomIndex = UnityEngine.Random.Range(0, 4);
        // Float running total for the promotion percent, seeded from initial data like the work
        // list.
        float increasedPromotionPercent = GameManager.instance.initPlayerData.increasedPromotionPercent;

        int talkingCount = GameManager.instance.GetUpgradeTalkingDataListCount();
        for (int i = 0; i < talkingCount; i++)
        {
            var data = GameManager.instance.GetUpgradeTalkingData(i + 1);

            var go = Instantiate(scrollViewItem);
            if (go == null)
                continue;
            var upgradeViewItem = go.GetComponent<UpgradeViewItem>();
            if (upgradeViewItem == null)
                continue;
            string desc = string.Empty;
            switch ((eUpgradeTalkingType)data.type)
            {
                case eUpgradeTalkingType.UpgradePromotionPercent:
                    {
                        // Starting at 5 with rows of +2 and then +3, the descriptions read 5 to 7
                        // and then 7 to 10.
                        desc = string.Format(I2.Loc.LocalizationManager.GetTermTranslation(string.Format("UpgradeTalking{0:00}", data.index)), increasedPromotionPercent, increasedPromotionPercent + data.upgradePromotionPercent);
                        increasedPromotionPercent += data.upgradePromotionPercent;
                        break;
                    }
                case eUpgradeTalkingType.UpgradeAddSalary:
                    {
                        desc = string.Format(I2.Loc.LocalizationManager.GetTermTranslation(string.Format("UpgradeTalking{0:00}", data.index)), data.upgradeAddMoney);
                        break;
                    }
                case eUpgradeTalkingType.UpgradeAddExp:
                    {
                        desc = string.Format(I2.Loc.LocalizationManager.GetTermTranslation(string.Format("UpgradeTalking{0:00}", data.index)), data.upgradeAddExp);
                        break;
                    }
                case eUpgradeTalkingType.UpgradeLowRankWorkAbility:
                    {
                        desc = string.Format(I2.Loc.LocalizationManager.GetTermTranslation(string.Format("UpgradeTalking{0:00}", data.index)), data.upgradeLowRankWorkAbility);
                        break;
                    }
            }

            upgradeViewItem.Init(data.index, randomIndex, eUpgradeButtonType.Talking, desc, data.price.ToString(), OnClickUpgradeViewItem);
            upgradeViewItem.transform.parent = grid.transform;
            upgradeViewItem.transform.localScale = new Vector3(1, 1, 1);
            m_itemList.Add(upgradeViewItem);
        }
        // Rows are marked against the talking upgrade count.
        RefreshUpgradeViewItems(GameManager.instance.myPlayerInfo.upgradeTalingCount);
    }
    private void AddHealthItems()
    {
        int randomIndex = UnityEngine.Random.Range(0, 4);
        // Like work and talking, this starts from the initial data, so the from/to values stay the
        // same however many HP upgrades are bought.
        int hp = GameManager.instance.initPlayerData.hp;

        int healthCount = GameManager.instance.GetUpgradeHPDataListCount();
        for (int i = 0; i < healthCount; i++)
        {
            var data = GameManager.instance.GetUpgradeHPData(i + 1);

            var go = Instantiate(scrollViewItem);
            if (go == null)
                continue;
            var upgradeViewItem = go.GetComponent<UpgradeViewItem>();
            if (upgradeViewItem == null)
                continue;
            string desc = string.Empty;
            switch ((eUpgradeHPType)data.type)
            {
                case eUpgradeHPType.UpgradeHP:
                    {
                        // From an initial HP of 100 with steps of +20, rows read 100 to 120 and
                        // then 120 to 140; charge-quantity rows don't advance hp.
                        desc = string.Format(I2.Loc.LocalizationManager.GetTermTranslation(string.Format("UpgradeHP{0:00}", data.index)), hp, hp + data.upgradeHP);
                        hp += data.upgradeHP;
                        break;
                    }
                case eUpgradeHPType.UpgradeHPChargeQuantity:
                    {
                        desc = string.Format(I2.Loc.LocalizationManager.GetTermTranslation(string.Format("UpgradeHP{0:00}", data.index)), data.upgradeHPChargeQuantity);
                        break;
                    }
            }

            upgradeViewItem.Init(data.index, randomIndex, eUpgradeButtonType.Health, desc, data.price.ToString(), OnClickUpgradeViewItem);
            upgradeViewItem.transform.parent = grid.transform;
            upgradeViewItem.transform.localScale = new Vector3(1, 1, 1);
            m_itemList.Add(upgradeViewItem);
        }
        RefreshUpgradeViewItems(GameManager.instance.myPlayerInfo.upgradeHPCount);
    }
    private void AddLeaderShipItems()
    {
        int randomIndex = UnityEngine.Random.Range(0, 4);
        // Leadership HP steps chain from the initial HP just as the health list does.
        int hp = GameManager.instance.initPlayerData.hp;

        int leaderShipCount = GameManager.instance.GetUpgradeLeaderShipDataListCount();
        for (int i = 0; i < leaderShipCount; i++)
        {
            var data = GameManager.instance.GetUpgradeLeaderShipData(i + 1);

            var go = Instantiate(scrollViewItem);
            if (go == null)
                continue;
            var upgradeViewItem = go.GetComponent<UpgradeViewItem>();
            if (upgradeViewItem == null)
                continue;
            string desc = string.Empty;
            switch ((eUpgradeLeaderShipType)data.type)
            {
                case eUpgradeLeaderShipType.UpgradeHP:
                    {
                        // Only UpgradeHP rows advance the running hp; money and exp rows format
                        // their single value.
                        desc = string.Format(I2.Loc.LocalizationManager.GetTermTranslation(string.Format("UpgradeLeaderShip{0:00}", data.index)), hp, hp + data.upgradeLeaderShipHP);
                        hp += data.upgradeLeaderShipHP;
                        break;
                    }
                case eUpgradeLeaderShipType.UpgradeLowRankMoney:
                    {
                        desc = string.Format(I2.Loc.LocalizationManager.GetTermTranslation(string.Format("UpgradeLeaderShip{0:00}", data.index)), data.upgradeLeaderShipMoney);
                        break;
                    }
                case eUpgradeLeaderShipType.UpgradeLowRankExp:
                    {
                        desc = string.Format(I2.Loc.LocalizationManager.GetTermTranslation(string.Format("UpgradeLeaderShip{0:00}", data.index)), data.upgradeLeaderShipExp);
                        break;
                    }
            }

            upgradeViewItem.Init(data.index, randomIndex, eUpgradeButtonType.LeaderShip, desc, data.price.ToString(), OnClickUpgradeViewItem);
            upgradeViewItem.transform.parent = grid.transform;
            upgradeViewItem.transform.localScale = new Vector3(1, 1, 1);
            m_itemList.Add(upgradeViewItem);
        }
        RefreshUpgradeViewItems(GameManager.instance.myPlayerInfo.upgradeLeaderShipCount);
    }
    #endregion

    #region OnClick
    /// <summary>
    /// Called by a row with its data index and category. The index is stored first because the buy
    /// callback runs later, after the confirm popup, and takes no argument.
    /// </summary>
    private void OnClickUpgradeViewItem(int index, eUpgradeButtonType type)
    {
        m_selectedIndex = index;
        switch (type)
        {
            case eUpgradeButtonType.Adventure:
                {
                    OnClickAdventureItem();
                    break;
                }
            case eUpgradeButtonType.Work:
                {
                    OnClickWorkItem();
                    break;
                }
            case eUpgradeButtonType.Talking:
                {
                    OnClickTalkingItem();
                    break;
                }
            case eUpgradeButtonType.Health:
                {
                    OnClickHealthItem();
                    break;
                }
            case eUpgradeButtonType.LeaderShip:
                {
                    OnClickLeaderShipItem();
                    break;
                }
        }
    }

    /// <summary>
    /// Looks up the clicked entry and opens a two-button CommonPopup whose content depends on
    /// whether money covers requireMoney.
    /// </summary>
    private void OnClickAdventureItem()
    {
        var data = GameManager.instance.GetAdventureData(m_selectedIndex);
        // The test is strict, so money exactly equal to the price leads to the purchase popup.
        if (GameManager.instance.myPlayerInfo.money < data.requireMoney)
        {
            Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
            var popup = Singleton<PopupManager>.instance.Show<CommonPopup>();
            // The shortfall is appended to the translated term; a price of 500 with 320 money
            // appends 180.
            var content = I2.Loc.LocalizationManager.GetTermTranslation("LackOfMoney") + (data.requireMoney - GameManager.instance.myPlayerInfo.money);
            // Confirm only sets the shop flag; the move to the shop happens in
            // CloseLackOfMoneyPopup when this popup closes.
            popup.Init(I2.Loc.LocalizationManager.GetTermTranslation("LackOfMoneyTitle"), I2.Loc.LocalizationManager.GetTermTranslation("LackOfMoneyDesc"), content, OnClickShop, false, CommonPopup.ButtonType.Two);
            popup.SetCloseCallback(CloseLackOfMoneyPopup);
        }
        else
        {
            Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
            var popup = Singleton<PopupManager>.instance.Show<CommonPopup>();
            var content = I2.Loc.LocalizationManager.GetTermTranslation("Price") + ": " + data.requireMoney;
            // Confirming runs OnClickBuyAdventure, which looks up the entry again through
            // m_selectedIndex.
            popup.Init(I2.Loc.LocalizationManager.GetTermTranslation("Purchase"), I2.Loc.LocalizationManager.GetTermTranslation("YouWantToBuy"), content, OnClickBuyAdventure, false, CommonPopup.ButtonType.Two);
        }
    }
    /// <summary>
    /// Same flow as the adventure handler, using the work entry's price field.
    /// </summary>
    private void OnClickWorkItem()
    {
        var data = GameManager.instance.GetUpgradeWorkData(m_selectedIndex);
        if (GameManager.instance.myPlayerInfo.money < data.price)
        {
            Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
            var popup = Singleton<PopupManager>.instance.Show<CommonPopup>();
            var content = I2.Loc.LocalizationManager.GetTermTranslation("LackOfMoney") + (data.price - GameManager.instance.myPlayerInfo.money);
            popup.Init(I2.Loc.LocalizationManager.GetTermTranslation("LackOfMoneyTitle"), I2.Loc.LocalizationManager.GetTermTranslation("LackOfMoneyDesc"), content, OnClickShop, false, CommonPopup.ButtonType.Two);
            popup.SetCloseCallback(CloseLackOfMoneyPopup);
        }
        else
        {
            Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
            var popup = Singleton<PopupManager>.instance.Show<CommonPopup>();
            var content = I2.Loc.LocalizationManager.GetTermTranslation("Price") + ": " + data.price;
            popup.Init(I2.Loc.LocalizationManager.GetTermTranslation("Purchase"), I2.Loc.LocalizationManager.GetTermTranslation("YouWantToBuy"), content, OnClickBuyWork, false, CommonPopup.ButtonType.Two);
        }
    }
    /// <summary>
    /// Same flow, using the talking entry's price.
    /// </summary>
    private void OnClickTalkingItem()
    {
        var data = GameManager.instance.GetUpgradeTalkingData(m_selectedIndex);
        if (GameManager.instance.myPlayerInfo.money < data.price)
        {
            Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
            var popup = Singleton<PopupManager>.instance.Show<CommonPopup>();
            var content = I2.Loc.LocalizationManager.GetTermTranslation("LackOfMoney") + (data.price - GameManager.instance.myPlayerInfo.money);
            popup.Init(I2.Loc.LocalizationManager.GetTermTranslation("LackOfMoneyTitle"), I2.Loc.LocalizationManager.GetTermTranslation("LackOfMoneyDesc"), content, OnClickShop, false, CommonPopup.ButtonType.Two);
            popup.SetCloseCallback(CloseLackOfMoneyPopup);
        }
        else
        {
            Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
            var popup = Singleton<PopupManager>.instance.Show<CommonPopup>();
            var content = I2.Loc.LocalizationManager.GetTermTranslation("Price") + ": " + data.price;
            popup.Init(I2.Loc.LocalizationManager.GetTermTranslation("Purchase"), I2.Loc.LocalizationManager.GetTermTranslation("YouWantToBuy"), content, OnClickBuyTalking, false, CommonPopup.ButtonType.Two);
        }
    }
    /// <summary>
    /// Same flow, using the HP entry's price.
    /// </summary>
    private void OnClickHealthItem()
    {
        var data = GameManager.instance.GetUpgradeHPData(m_selectedIndex);
        if (GameManager.instance.myPlayerInfo.money < data.price)
        {
            Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
            var popup = Singleton<PopupManager>.instance.Show<CommonPopup>();
            var content = I2.Loc.LocalizationManager.GetTermTranslation("LackOfMoney") + (data.price - GameManager.instance.myPlayerInfo.money);
            popup.Init(I2.Loc.LocalizationManager.GetTermTranslation("LackOfMoneyTitle"), I2.Loc.LocalizationManager.GetTermTranslation("LackOfMoneyDesc"), content, OnClickShop, false, CommonPopup.ButtonType.Two);
            popup.SetCloseCallback(CloseLackOfMoneyPopup);
        }
        else
        {
            Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
            var popup = Singleton<PopupManager>.instance.Show<CommonPopup>();
            var content = I2.Loc.LocalizationManager.GetTermTranslation("Price") + ": " + data.price;
            popup.Init(I2.Loc.LocalizationManager.GetTermTranslation("Purchase"), I2.Loc.LocalizationManager.GetTermTranslation("YouWantToBuy"), content, OnClickBuyHealth, false, CommonPopup.ButtonType.Two);
        }
    }
    /// <summary>
    /// Unlike the other handlers, neither branch records this popup with AddHistoryPopup, and Show
    /// is called with false.
    /// </summary>
    private void OnClickLeaderShipItem()
    {
        var data = GameManager.instance.GetUpgradeLeaderShipData(m_selectedIndex);
        if (GameManager.instance.myPlayerInfo.money < data.price)
        {
            var popup = Singleton<PopupManager>.instance.Show<CommonPopup>(false);
            var content = I2.Loc.LocalizationManager.GetTermTranslation("LackOfMoney") + (data.price - GameManager.instance.myPlayerInfo.money);
            popup.Init(I2.Loc.LocalizationManager.GetTermTranslation("LackOfMoneyTitle"), I2.Loc.LocalizationManager.GetTermTranslation("LackOfMoneyDesc"), content, OnClickShop, false, CommonPopup.ButtonType.Two);
            popup.SetCloseCallback(CloseLackOfMoneyPopup);
        }
        else
        {
            var popup = Singleton<PopupManager>.instance.Show<CommonPopup>(false);
            var content = I2.Loc.LocalizationManager.GetTermTranslation("Price") + ": " + data.price;
            popup.Init(I2.Loc.LocalizationManager.GetTermTranslation("Purchase"), I2.Loc.LocalizationManager.GetTermTranslation("YouWantToBuy"), content, OnClickBuyLeaderShip, false, CommonPopup.ButtonType.Two);
        }
    }

    /// <summary>
    /// Runs from the confirm popup. Money is not checked again, so it relies on the check made when
    /// the popup opened.
    /// </summary>
    private void OnClickBuyAdventure()
    {
        var data = GameManager.instance.GetAdventureData(m_selectedIndex);
        // When the entry is missing, nothing is deducted or counted, but the refresh action, the
        // save and the redraw still run.
        if (data != null)
        {
            GameManager.instance.myPlayerInfo.MinusMoney(data.requireMoney);
            GameManager.instance.myPlayerInfo.AddUpgradeAdventureCount(1);
        }
        // The caller's screen is refreshed first, then data is saved with the new money and count,
        // then rows are redrawn so the bought row is marked complete and the next one is enabled.
        if (m_refreshAction != null)
            m_refreshAction();
        SaveData();
        RefreshUpgradeViewItems(GameManager.instance.myPlayerInfo.upgradeAdventureCount);
    }
    private void OnClickBuyWork()
    {
        var data = GameManager.instance.GetUpgradeWorkData(m_selectedIndex);

        if (data != null)
        {
            GameManager.instance.myPlayerInfo.MinusMoney(data.price);
            // The count decides which rows are complete, so it rises by one per purchase.
            GameManager.instance.myPlayerInfo.AddUpgradeWorkCount(1);

            // The effect applied matches the case used to build the row's description.
            switch ((eUpgradeWorkType)data.type)
            {
                case eUpgradeWorkType.UpgradeWorkAbility:
                    {
                        GameManager.instance.myPlayerInfo.AddWorkAbility(data.upgradeWorkAbility);
                        break;
                    }
                case eUpgradeWorkType.UpgradeTouchWorkAbility:
                    {
                        GameManager.instance.myPlayerInfo.AddTouchWorkAbility(data.upgradeTouchWorkAbility);
                        break;
                    }
                case eUpgradeWorkType.ReducedHelpMaxTime:
                    {
                        GameManager.instance.myPlayerInfo.AddMinusHelpMaxTime(data.reducedHelpMaxTime);
                        break;
                    }
            }
        }

        if (m_refreshAction != null)
            m_refreshAction();
        SaveData();
        RefreshUpgradeViewItems(GameManager.instance.myPlayerInfo.upgradeWorkCount);
    }

    private void OnClickBuyTalking()
    {
        var data = GameManager.instance.GetUpgradeTalkingData(m_selectedIndex);
        if (data != null)
        {
            GameManager.instance.myPlayerInfo.MinusMoney(data.price);
            GameManager.instance.myPlayerInfo.AddUpgradeTalkingCount(1);

            switch ((eUpgradeTalkingType)data.type)
            {
                case eUpgradeTalkingType.UpgradePromotionPercent:
                    {
                        // Applies the same step that the description added to the running percent.
                        GameManager.instance.myPlayerInfo.AddPromotionPercent(data.upgradePromotionPercent);
                        break;
                    }
                case eUpgradeTalkingType.UpgradeAddSalary:
                    {
                        GameManager.instance.myPlayerInfo.AddUpgradeAddMoney(data.upgradeAddMoney);
                        break;
                    }
                case eUpgradeTalkingType.UpgradeAddExp:
                    {
                        GameManager.instance.myPlayerInfo.AddUpgradeAddExp(data.upgradeAddExp);
                        break;
                    }
                case eUpgradeTalkingType.UpgradeLowRankWorkAbility:
                    {
                        GameManager.instance.myPlayerInfo.AddUpgradeLowRankWorkAbility(data.upgradeLowRankWorkAbility);
                        break;
                    }
            }
        }

        if (m_refreshAction != null)
            m_refreshAction();
        SaveData();
        RefreshUpgradeViewItems(GameManager.instance.myPlayerInfo.upgradeTalingCount);
    }
    private void OnClickBuyHealth()
    {
        var data = GameManager.instance.GetUpgradeHPData(m_selectedIndex);
        if (data != null)
        {
            GameManager.instance.myPlayerInfo.MinusMoney(data.price);
            GameManager.instance.myPlayerInfo.AddUpgradeHPCount(1);

            switch ((eUpgradeHPType)data.type)
            {
                case eUpgradeHPType.UpgradeHP:
                    {
                        // Passes the same amount to AddMaxHP and AddHP.
                        GameManager.instance.myPlayerInfo.AddMaxHP(data.upgradeHP);
                        GameManager.instance.myPlayerInfo.AddHP(data.upgradeHP);
                        break;
                    }
                case eUpgradeHPType.UpgradeHPChargeQuantity:
                    {
                        // Charge-quantity rows change only the charge amount, not HP.
                        GameManager.instance.myPlayerInfo.AddHPChargeQuantity(data.upgradeHPChargeQuantity);
                        break;
                    }
            }
        }

        if (m_refreshAction != null)
            m_refreshAction();
        SaveData();
        RefreshUpgradeViewItems(GameManager.instance.myPlayerInfo.upgradeHPCount);
    }

    private void OnClickBuyLeaderShip()
    {
        var data = GameManager.instance.GetUpgradeLeaderShipData(m_selectedIndex);
        if (data != null)
        {
            GameManager.instance.myPlayerInfo.MinusMoney(data.price);
            GameManager.instance.myPlayerInfo.AddLeaderShipCount(1);

            switch ((eUpgradeLeaderShipType)data.type)
            {
                case eUpgradeLeaderShipType.UpgradeHP:
                    {
                        GameManager.instance.myPlayerInfo.AddMaxHP(data.upgradeLeaderShipHP);
                        GameManager.instance.myPlayerInfo.AddHP(data.upgradeLeaderShipHP);
                        break;
                    }
                case eUpgradeLeaderShipType.UpgradeLowRankMoney:
                    {
                        GameManager.instance.myPlayerInfo.AddUpgradeLowRankAddMoney(data.upgradeLeaderShipMoney);
                        break;
                    }
                case eUpgradeLeaderShipType.UpgradeLowRankExp:
                    {
                        GameManager.instance.myPlayerInfo.AddUpgradeLowRankAddExp(data.upgradeLeaderShipExp);
                        break;
                    }
            }
        }

        if (m_refreshAction != null)
            m_refreshAction();
        SaveData();
        RefreshUpgradeViewItems(GameManager.instance.myPlayerInfo.upgradeLeaderShipCount);
    }

    /// <summary>
    /// Only records the choice; the shop itself is opened in CloseLackOfMoneyPopup.
    /// </summary>
    private void OnClickShop()
    {
        m_isClickLackOfMoneyPopup = true;
    }
    #endregion

    /// <summary>
    /// Close callback of every lack-of-money popup. It returns at once unless OnClickShop ran
    /// first; otherwise it clears the flag, records this popup with PopupManager, hides it and
    /// opens the shop.
    /// </summary>
    private void CloseLackOfMoneyPopup()
    {
        if (!m_isClickLackOfMoneyPopup)
            return;

        m_isClickLackOfMoneyPopup = false;
        Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
        Hide();
        var shopPopup = Singleton<PopupManager>.instance.Show<ShopPopup>();
        // When the shop reports a change, the caller's refresh action runs and this popup's money
        // label is updated.
        shopPopup.SetUITopRefreshCallback(() =>
        {
            if (m_refreshAction != null)
                m_refreshAction();
            RefreshMoneyLabel();
        });
    }

    /// <summary>
    /// Scales the clip region and the grid cell size by the screen ratio and recentres the clip at
    /// the origin. Sizes are read from their current values, so each call multiplies them again;
    /// with a ratio of 1.5, a 600 by 800 clip becomes 900 by 1200.
    /// </summary>
    private void SetScrollViewSize()
    {
        Vector2 size = Vector2.zero;
        size.x = scrollViewPanel.baseClipRegion.z * GameManager.instance.GetScreenRatio();
        size.y = scrollViewPanel.baseClipRegion.w * GameManager.instance.GetScreenRatio();
        scrollViewPanel.baseClipRegion = new Vector4(0, 0, size.x, size.y);
        grid.cellWidth = grid.cellWidth * GameManager.instance.GetScreenRatio();
        grid.cellHeight = grid.cellHeight * GameManager.instance.GetScreenRatio();
    }

    /// <summary>
    /// Always saves locally; the cloud snapshot is attempted only with a network connection and a
    /// connected Google Play session.
    /// </summary>
    private void SaveData()
    {
        GameManager.instance.SaveGameData();
        if (Application.internetReachability != NetworkReachability.NotReachable && GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
        {
            StartCoroutine(MakeScreenshotAndSaveGameData());
        }
    }

    IEnumerator MakeScreenshotAndSaveGameData()
    {
        // ReadPixels reads the rendered frame, so the coroutine waits until rendering for this
        // frame is done.
        yield return new WaitForEndOfFrame();
        // A 10 by 10 RGB24 texture is filled from the bottom-left corner of the screen and used as
        // the snapshot image.
        Texture2D Screenshot = new Texture2D(10, 10, TextureFormat.RGB24, false);
        Screenshot.ReadPixels(new Rect(0, 0, 10, 10), 0, 0);
        Screenshot.Apply();
        long TotalPlayedTime = 20000;
        // The integer range gives a suffix from 1 to 280.
        string currentSaveName = "snapshotTemp-" + UnityEngine.Random.Range(1, 281);
        // The description carries the local time of the save.
        string description = "Modified data at: " + System.DateTime.Now.ToString("MM/dd/yyyy H:mm:ss");
        // Subscribed on each save; the handler removes itself when a result arrives.
        GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
        // The payload is GameManager's JSON save string, sent with the name, description, image
        // and a fixed played-time value.
        GooglePlaySavedGamesManager.instance.CreateNewSnapshot(currentSaveName, description, Screenshot, GameManager.instance.GetSaveGameDataJSONStr(), TotalPlayedTime);
        Destroy(Screenshot);
    }

    /// <summary>
    /// Unsubscribes itself, then logs the message and success flag of the snapshot save.
    /// </summary>
    void ActionGameSaveResult(GP_SpanshotLoadResult result)
    {
        GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;
        Debug.Log("UpgradeViewPopup:: ActionGameSaveResult - ActionGameSaveResult: " + result.message + ", isSuccess: " + result.isSuccess);
    }
}
