/*
 * Builds the shop list from GameManager's shop item data and runs Google Play in-app purchases for
 * those items. A row click checks network, Google Play sign-in and billing state, then asks for
 * confirmation and starts the purchase. The purchase result arrives in OnProductPurchased.
 * One-time items are flagged in GameManager and their rows locked, while gold packs are consumed
 * and only credited once OnProductConsumed reports success. When billing setup succeeds, retrieved
 * inventory re-syncs the one-time flags and consumes leftover gold purchases. Optional callbacks
 * set by the owner report UI refresh, ad removal, achievement clears and added money.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopPopup : UIBase
{
    /// <summary>
    /// Hooks the owner registers through the matching Set methods; every call site checks them for
    /// null, so any of them may be left unset.
    /// </summary>
    public delegate void UITopRefreshCallback();
    public delegate void AchievementClearCallback(string _id);
    public delegate void RemoveADCallback();
    public delegate void CheckAddMoneyAchievementCallback(int _addMoney);

    public UIGrid grid;
    public UIPanel scrollViewPanel;
    public UIScrollView scrollView;
    public UILabel titleLabel;
    public UILabel titleShadowLabel;
    /// <summary>
    /// Template row cloned once per shop item in AddItems; it must carry a ShopPopupItem component
    /// or the clone is skipped.
    /// </summary>
    public GameObject scrollViewItem;

    UITopRefreshCallback m_UITopRefreshCallback;
    AchievementClearCallback m_AchievementClearCallback; 
    RemoveADCallback m_removeADCallback;
    CheckAddMoneyAchievementCallback m_checkAddMoneyAchievementCallback;

    /// <summary>
    /// Rows in creation order; the purchase handlers lock the no-ad row as entry 0 and the
    /// double_severance row as entry 1, guarded by count checks.
    /// </summary>
    List<ShopPopupItem> shopItemList = new List<ShopPopupItem>();

    /// <summary>
    /// Rows are added before the sizing step and before ResetPosition, so the scroll view is reset
    /// with the filled, scaled grid.
    /// </summary>
    public override void Start()
    {
        titleLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Shop");
        titleShadowLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Shop");

        SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);

        AddItems();
        SetScrollViewSize();

        scrollView.ResetPosition();

        // These events are static, so the handlers are attached here and removed in OnDestroy;
        // they are attached before loadStore so a setup result raised from that call can reach
        // OnBillingConnected.
        AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
        AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;

        // When Google Play is not yet connected, the store is loaded later through the connected
        // branch of OnClickShopPopupItem.
        if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
            AndroidInAppPurchaseManager.instance.loadStore();
    }

    /// <summary>
    /// Without these removals the static events would keep calling handlers on a destroyed popup.
    /// </summary>
    void OnDestroy()
    {
        AndroidInAppPurchaseManager.ActionProductPurchased -= OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed -= OnProductConsumed;
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
    }

    public void SetUITopRefreshCallback(UITopRefreshCallback callback)
    {
        m_UITopRefreshCallback = callback;
    }    
    public void SetAchievementClearCallback(AchievementClearCallback callback)
    {
        m_AchievementClearCallback = callback;
    }
    public void SetRemoveADCallback(RemoveADCallback callback)
    {
        m_removeADCallback = callback;
    }
    public void SetCheckAddMoneyAchievementCallback(CheckAddMoneyAchievementCallback callback)
    {
        m_checkAddMoneyAchievementCallback = callback;
    }

    /// <summary>
    /// Shop data is numbered from 1, so row i reads item i + 1. All rows share one background
    /// offset from Random.Range(0, 4), which yields 0 to 3.
    /// </summary>
    void AddItems()
    {
        int backImgRandomNum = Random.Range(0, 4);
        int count = Singleton<GameManager>.instance.GetShopItemDataListCount();

        for(int i = 0; i < count; ++ i)
        {
            ShopItemData shopItemData = Singleton<GameManager>.instance.GetShopItemData(i + 1);
            GameObject scrollViewItemClone = Instantiate(scrollViewItem);
            // A failed clone or a clone without ShopPopupItem is skipped, so later rows shift to
            // lower list positions.
            if(scrollViewItemClone == null)
                continue;

            ShopPopupItem shopPopupItem = scrollViewItemClone.GetComponent<ShopPopupItem>();
            if(shopPopupItem == null)
                continue;

            bool isAlreadyBuy = false;

            // Only the two one-time items can start locked; gold packs and any id not listed stay
            // buyable.
            switch(shopItemData.id)
            {
            case "buy_no_ad":
                isAlreadyBuy = Singleton<GameManager>.instance.buyNoAD;
                break;

            case "double_severance":
                isAlreadyBuy = Singleton<GameManager>.instance.buyDoubleSeverancePay;
                break;

            case "buy_gold_1000":
            case "buy_gold_3000":
            case "buy_gold_6000":
            case "buy_gold_10000":
            case "buy_gold_30000":
            case "buy_gold_60000":
            case "buy_gold_100000":
                isAlreadyBuy = false;
                break;
            }

            // The title term is "ShopItem" plus the index padded to two digits, so index 7 looks
            // up "ShopItem07".
            shopPopupItem.Init(shopItemData.index, backImgRandomNum, I2.Loc.LocalizationManager.GetTermTranslation(string.Format("ShopItem{0:00}", shopItemData.index)), shopItemData.priceStr, isAlreadyBuy, OnClickShopPopupItem);
            // Setting transform.parent keeps the world scale, so local scale is reset to 1
            // afterward to match the grid.
            shopPopupItem.transform.parent = grid.transform;
            shopPopupItem.transform.localScale = new Vector3(1f, 1f, 1f);

            shopItemList.Add(shopPopupItem);
        }
    }

    /// <summary>
    /// Multiplies the clip size and the grid cell size by the screen ratio and moves the clip
    /// centre to 0,0. For example, ratio 1.5 turns a 600 x 800 clip into 900 x 1200. Each call
    /// multiplies again, so it runs once from Start.
    /// </summary>
    void SetScrollViewSize()
    {
        Vector2 clipRagionVec2 = Vector2.zero;
        clipRagionVec2.x = scrollViewPanel.baseClipRegion.z * Singleton<GameManager>.instance.GetScreenRatio();
        clipRagionVec2.y = scrollViewPanel.baseClipRegion.w * Singleton<GameManager>.instance.GetScreenRatio();
        scrollViewPanel.baseClipRegion = new Vector4(0f, 0f, clipRagionVec2.x, clipRagionVec2.y);

        grid.cellWidth = grid.cellWidth * Singleton<GameManager>.instance.GetScreenRatio();
        grid.cellHeight = grid.cellHeight * Singleton<GameManager>.instance.GetScreenRatio();
    }

    /// <summary>
    /// Checks are made in order: no internet, Google Play disconnected, Google Play connected, then
    /// any other connection state. Only a connected account with connected billing reaches the
    /// purchase confirmation.
    /// </summary>
    void OnClickShopPopupItem(int index)
    {
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);

            CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
            popup.Init(I2.Loc.LocalizationManager.GetTermTranslation("Networks"),
                       I2.Loc.LocalizationManager.GetTermTranslation("NetworkConnectionIsUnstable"));
        }
        else if(GooglePlayConnection.state == GPConnectionState.STATE_DISCONNECTED)
        {
            Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);

            CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
            popup.Init(I2.Loc.LocalizationManager.GetTermTranslation("GoogleAccount"),
                       I2.Loc.LocalizationManager.GetTermTranslation("GoogleAccountDesc"),
                       string.Empty,
                       delegate {
                            // The sign-in handlers are attached only when the user confirms, and
                            // each one removes only itself when it runs.
                            GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
                            GooglePlayConnection.ActionPlayerConnected += ActionPlayConnected;
                            GooglePlayConnection.ActionPlayerDisconnected += ActionPlayDisConnected;
                            GooglePlayConnection.instance.connect();
                        },
                        CommonPopup.ButtonType.Two);
        }
        else if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
        {
            if(AndroidInAppPurchaseManager.instance.IsConnectd)
            {
                ShowReallyBuyPopup(index);
            }
            else
            {
                Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);

                CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
                popup.Init(I2.Loc.LocalizationManager.GetTermTranslation("Networks"),
                           I2.Loc.LocalizationManager.GetTermTranslation("NetworkConnectionIsUnstable"));

                // Reloading the store lets a later click find billing connected and reach the
                // confirmation.
                AndroidInAppPurchaseManager.instance.loadStore();
            }
        }
        else
        {
            Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);

            CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
            popup.Init(I2.Loc.LocalizationManager.GetTermTranslation("GoogleLoginRequired"),
                       I2.Loc.LocalizationManager.GetTermTranslation("GoogleLoginRequiredDesc"));
        }
    }

    /// <summary>
    /// itemIndex is the data index a row passes back, so GetShopItemData(int) finds the same item
    /// shown in that row. The PurchaseDesc text is formatted with the item name as {0} and the
    /// price as {1}.
    /// </summary>
    void ShowReallyBuyPopup(int itemIndex)
    {
        ShopItemData shopItemData = Singleton<GameManager>.instance.GetShopItemData(itemIndex);
        string titleStr = I2.Loc.LocalizationManager.GetTermTranslation("Purchase");
        string descStr = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("PurchaseDesc"), I2.Loc.LocalizationManager.GetTermTranslation(string.Format("ShopItem{0:00}", shopItemData.index)), shopItemData.priceStr);
        string etcStr = I2.Loc.LocalizationManager.GetTermTranslation("Price") + string.Format(" : {0}", shopItemData.priceStr);

        Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);

        CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
        popup.Init(titleStr,
                   descStr,
                   etcStr,
                   delegate {
                        // Confirming starts the purchase by SKU id, and the result comes back
                        // through OnProductPurchased.
                        AndroidInAppPurchaseManager.instance.purchase(shopItemData.id);
                   },
                   CommonPopup.ButtonType.Two);
    }

    /// <summary>
    /// Success is handed to OnProcessingPurchasedProduct. On failure only ITEM_ALREADY_OWNED gets
    /// further handling: the SKU is consumed and a waiting popup shown, and any credit then happens
    /// in OnProductConsumed. Other failures are only logged.
    /// </summary>
    void OnProductPurchased(BillingResult result)
    {
        if(result.isSuccess)
        {
            OnProcessingPurchasedProduct(result.purchase);
        }
        else
        {
            Debug.Log("ShopPopup:: OnProductPurchased - Product Purchase Failed. " + result.response.ToString() + ", " + result.message);

            if(result.response == BillingResponseCodes.BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED)
            {
                AndroidInAppPurchaseManager.instance.consume(result.purchase.SKU);

                // TimeOutWaitingPopup is handed to the waiting popup as its callback and shows the
                // unstable-network message.
                WaitingPopup popup = Singleton<PopupManager>.instance.Show<WaitingPopup>(false);
                popup.Init(I2.Loc.LocalizationManager.GetTermTranslation("PurchaseInProgressTitle"),
                           I2.Loc.LocalizationManager.GetTermTranslation("PurchaseInProgressDesc"),
                           TimeOutWaitingPopup);
            }
        }
    }

    /// <summary>
    /// One-time items set their GameManager flag and lock their row. Gold packs are consumed and
    /// return early, so refresh, achievement and save happen in OnProductConsumed once the consume
    /// succeeds. An SKU not listed skips the switch and goes straight to refresh and save.
    /// </summary>
    void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase)
    {
        switch(purchase.SKU)
        {
        case "buy_no_ad":
            Singleton<GameManager>.instance.SetBuyNoAD(true);
            if(shopItemList.Count > 0)
                shopItemList[0].SetEnable(false);

            // Ad removal is reported to the owner only for the no-ad purchase.
            if(m_removeADCallback != null)
                m_removeADCallback();
            break;

        case "double_severance":
            Singleton<GameManager>.instance.SetBuyDoubleSeverancePay(true);
            if(shopItemList.Count > 1)
                shopItemList[1].SetEnable(false);
            break;

        case "buy_gold_1000":
        case "buy_gold_3000":
        case "buy_gold_6000":
        case "buy_gold_10000":
        case "buy_gold_30000":
        case "buy_gold_60000":
        case "buy_gold_100000":
            AndroidInAppPurchaseManager.instance.consume(purchase.SKU);

            WaitingPopup popup = Singleton<PopupManager>.instance.Show<WaitingPopup>(false);
            popup.Init(I2.Loc.LocalizationManager.GetTermTranslation("PurchaseInProgressTitle"),
                       I2.Loc.LocalizationManager.GetTermTranslation("PurchaseInProgressDesc"),
                       TimeOutWaitingPopup);
            return;
        }

        if(m_UITopRefreshCallback != null)
            m_UITopRefreshCallback();

        if(m_AchievementClearCallback != null)
        {
            // The thank-you achievement is set and reported only when IsAchievementUpdateOk
            // returns false for the queried id.
            if(!Singleton<GameManager>.instance.IsAchievementUpdateOk("YOUR_ACHIEVEMENT_ID"))
            {
                Singleton<GameManager>.instance.SetAchievementClear("achievement_thank_you_for_payment", true);
                m_AchievementClearCallback("achievement_thank_you_for_payment");
            }
        }

        // The local save always runs, and the cloud snapshot follows only with internet reachable
        // and Google Play connected.
        Singleton<GameManager>.instance.SaveGameData();

        if(Application.internetReachability != NetworkReachability.NotReachable && GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
        {
            StartCoroutine(MakeScreenshotAndSaveGameData());
        }
    }

    void TimeOutWaitingPopup()
    {
        Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);

        CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
        popup.Init(I2.Loc.LocalizationManager.GetTermTranslation("Networks"),
                   I2.Loc.LocalizationManager.GetTermTranslation("NetworkConnectionIsUnstable"));
    }

    /// <summary>
    /// Waits for end of frame so ReadPixels reads the finished frame, then takes a 10 x 10 pixel
    /// thumbnail from the bottom-left corner. The int Random.Range excludes its upper bound, so the
    /// name suffix runs from 1 to 280.
    /// </summary>
    IEnumerator MakeScreenshotAndSaveGameData()
    {
        yield return new WaitForEndOfFrame();

        Texture2D Screenshot = new Texture2D(10, 10, TextureFormat.RGB24, false);
        Screenshot.ReadPixels(new Rect(0, 0, 10, 10), 0, 0);
        Screenshot.Apply();

        long TotalPlayedTime = 20000;
        string currentSaveName = "snapshotTemp-" + Random.Range(1, 281).ToString();
        string description = "Modified data at: " + System.DateTime.Now.ToString("MM/dd/yyyy H:mm:ss");

        // The result handler is attached before CreateNewSnapshot and detaches itself in
        // ActionGameSaveResult.
        GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;

        GooglePlaySavedGamesManager.instance.CreateNewSnapshot(
            currentSaveName,
            description,
            Screenshot,
            Singleton<GameManager>.instance.GetSaveGameDataJSONStr(),
            TotalPlayedTime
        );
        Destroy(Screenshot);
    }

    /// <summary>
    /// Only logs the outcome; a failed cloud save leaves the local save from SaveGameData in place.
    /// </summary>
    void ActionGameSaveResult(GP_SpanshotLoadResult result)
    {
        GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;

        Debug.Log("ShopPopup:: ActionGameSaveResult - ActionGameSaveResult: " + result.message + ", isSuccess: " + result.isSuccess);
    }

    /// <summary>
    /// On success the waiting popup is closed and the item is looked up by SKU. Its changeMoney is
    /// added to the player, then reported to the money callback, and the same refresh, achievement
    /// and save steps as a one-time purchase follow. On failure no money is added and the message
    /// asks the player to reopen the shop.
    /// </summary>
    void OnProductConsumed(BillingResult result)
    {
        if(result.isSuccess)
        {
            Debug.Log("ShopPopup:: OnProductConsumed - success");

            Singleton<PopupManager>.instance.Close<WaitingPopup>();

            Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
            CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
            popup.Init(I2.Loc.LocalizationManager.GetTermTranslation("PurchaseSuccess"),
                       I2.Loc.LocalizationManager.GetTermTranslation("PurchaseSuccessDesc"));

            // This overload looks the item up by SKU string, not by the numeric index used for
            // rows.
            ShopItemData shopItemData = Singleton<GameManager>.instance.GetShopItemData(result.purchase.SKU);
            Singleton<GameManager>.instance.myPlayerInfo.AddMoney(shopItemData.changeMoney);

            if(m_checkAddMoneyAchievementCallback != null)
                m_checkAddMoneyAchievementCallback(shopItemData.changeMoney);

            if(m_UITopRefreshCallback != null)
                m_UITopRefreshCallback();

            if(m_AchievementClearCallback != null)
            {
                if(!Singleton<GameManager>.instance.IsAchievementUpdateOk("YOUR_ACHIEVEMENT_ID"))
                {
                    Singleton<GameManager>.instance.SetAchievementClear("achievement_thank_you_for_payment", true);
                    m_AchievementClearCallback("achievement_thank_you_for_payment");
                }
            }

            Singleton<GameManager>.instance.SaveGameData();            

            if(Application.internetReachability != NetworkReachability.NotReachable && GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
            {
                StartCoroutine(MakeScreenshotAndSaveGameData());
            }
        }
        else
        {
            Debug.Log("ShopPopup:: OnProductConsumed - fail. " + result.response + ", " + result.message);

            Singleton<PopupManager>.instance.Close<WaitingPopup>();

            Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
            CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
            popup.Init(I2.Loc.LocalizationManager.GetTermTranslation("Networks"),
                       I2.Loc.LocalizationManager.GetTermTranslation("NetworkConnectionIsUnstableReOpenShop"));
        }
    }

    /// <summary>
    /// Product details are requested only after a successful setup; a failed setup is only logged.
    /// </summary>
    void OnBillingConnected(BillingResult result)
    {
        if(result.isSuccess)
        {
            // The handler is attached per request and removes itself in OnRetriveProductsFinised,
            // so one request gets one callback.
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetriveProductsFinised;
            AndroidInAppPurchaseManager.instance.retrieveProducDetails();
        }

        Debug.Log("ShopPopup:: OnBillingConnected - Connection Responce: " + result.response.ToString() + " " + result.message);
    }

    /// <summary>
    /// The retrieved inventory decides both one-time flags. They are set to false as well as true,
    /// so a local flag without a matching purchase is cleared. The loop then locks owned rows and
    /// consumes each gold purchase still held, showing a waiting popup for each.
    /// </summary>
    void OnRetriveProductsFinised(BillingResult result)
    {
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetriveProductsFinised;
        if(result.isSuccess)
        {
            Debug.Log("ShopPopup:: OnRetriveProductsFinised - Success. Billing init complete inventory contains: " + AndroidInAppPurchaseManager.instance.inventory.purchases.Count + " products");

            bool ownNoAD = AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased("buy_no_ad");
            Singleton<GameManager>.instance.SetBuyNoAD(ownNoAD);

            bool ownDoubleSeverancePay = AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased("double_severance");
            Singleton<GameManager>.instance.SetBuyDoubleSeverancePay(ownDoubleSeverancePay);

            int purchaseCount = AndroidInAppPurchaseManager.instance.inventory.purchases.Count;
            for(int i = 0; i < purchaseCount; ++ i)
            {
                GooglePurchaseTemplate purchase = AndroidInAppPurchaseManager.instance.inventory.purchases[i];

                switch(purchase.SKU)
                {
                case "buy_no_ad":
                    if(shopItemList.Count > 0)
                        shopItemList[0].SetEnable(false);
                    if(m_removeADCallback != null)
                        m_removeADCallback();
                    break;

                case "double_severance":
                    if(shopItemList.Count > 1)
                        shopItemList[1].SetEnable(false);
                    break;

                case "buy_gold_1000":
                case "buy_gold_3000":
                case "buy_gold_6000":
                case "buy_gold_10000":
                case "buy_gold_30000":
                case "buy_gold_60000":
                case "buy_gold_100000":
                    AndroidInAppPurchaseManager.instance.consume(purchase.SKU);

                    WaitingPopup popup = Singleton<PopupManager>.instance.Show<WaitingPopup>(false);
                    popup.Init(I2.Loc.LocalizationManager.GetTermTranslation("PurchaseInProgressTitle"),
                               I2.Loc.LocalizationManager.GetTermTranslation("PurchaseInProgressDesc"),
                               TimeOutWaitingPopup);
                    break;
                }
            }
        }
        else
            Debug.Log("ShopPopup:: OnRetriveProductsFinised - Connection Responce. " + result.response.ToString() + " " + result.message);
    }

    /// <summary>
    /// Only logs; the prompts the user sees come from ActionPlayConnected and
    /// ActionPlayDisConnected.
    /// </summary>
    void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {
        GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
        if(result.IsSuccess)
        {
            Debug.Log("ShopPopup:: ActionConnectionResultReceived - Google Play Connected!");
        }
        else
        {
            Debug.Log("ShopPopup:: ActionConnectionResultReceived - Google Play Connection Failed. with code: " + result.code.ToString());
        }
    }

    /// <summary>
    /// After sign-in the user is asked to click again, and that click takes the connected branch of
    /// OnClickShopPopupItem.
    /// </summary>
    void ActionPlayConnected()
    {
        GooglePlayConnection.ActionPlayerConnected -= ActionPlayConnected;
        Debug.Log("ShopPopup:: ActionPlayConnected - state: " + GooglePlayConnection.state);

        Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);

        CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
        popup.Init(I2.Loc.LocalizationManager.GetTermTranslation("LoginSuccess"),
                   I2.Loc.LocalizationManager.GetTermTranslation("LoginSuccessDescRetry"));
    }

    void ActionPlayDisConnected()
    {
        GooglePlayConnection.ActionPlayerDisconnected -= ActionPlayDisConnected;
        Debug.Log("ShopPopup:: ActionPlayDisConnected - state: " + GooglePlayConnection.state);

        Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);

        CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
        popup.Init(I2.Loc.LocalizationManager.GetTermTranslation("LoginFail"),
                   I2.Loc.LocalizationManager.GetTermTranslation("LoginFailDesc"));
    }
}
