/*
 * Shows the end-of-game result: an ending image, the final grade, severance pay, employment or
 * survival percentages and a restart button. When severance pay is positive, the shop offer hasn't
 * been shown and the double pay isn't owned, the first restart press offers an in-app purchase
 * instead. The purchase path runs in order. OnClickBuySeverancePay shows a waiting popup and
 * attaches billing handlers. OnBillingConnected asks for confirmation and starts the purchase.
 * OnProductPurchased then hands the purchase to OnProcessingPurchasedProduct, which credits the
 * pay, redraws the text, saves and, when online and connected, uploads a saved-game snapshot.
 * TimeOutWaitingPopup detaches the billing handlers if no result comes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResultPopup : UIBase 
{
	/// <summary>
	/// Receives the stored game-end type when the restart goes ahead.
	/// </summary>
	public delegate void ClickRestartCallback(eGameEndType _type);
	public UILabel titleLabel;
	public UILabel titleShadowLabel;
	public UILabel descLabel;
	public UILabel charInfoLabel;
	public UILabel btnReStartLabel;
	public UISprite endingSprite;
	public GameObject btnReStart;
	/// <summary>
	/// Ending atlases: one per supported language for indexes up to 100, and adventureAtlas for
	/// higher indexes.
	/// </summary>
	public UIAtlas endingAtlas_en;
	public UIAtlas endingAtlas_jp;
	public UIAtlas adventureAtlas;
	private eGameEndType m_type;
	private string m_gradeStr = string.Empty;
	private eSubGrade m_subGrade;
	/// <summary>
	/// Displayed severance amount. A double_severance purchase adds this amount to the player's
	/// money and then doubles the field. For example, 500 adds 500 money and the text then shows
	/// 1000.
	/// </summary>
	private int m_severancePay;
	/// <summary>
	/// Percentages before and after this run. Equal values print one figure, different ones print
	/// "a% -&gt; b%", for example "40% -&gt; 55%".
	/// </summary>
	private float m_prevPercent;
	private float m_nextPercent;
	private ClickRestartCallback m_onClickRestartCallback;

	public void Init(eGameEndType type, int retirementIndex, string title, string desc, string gradeStr, eSubGrade subGrade, 
	                 int severancePay, float prevPercent, float nextPercent, ClickRestartCallback callback)
	{
		SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);
		m_type = type;
		m_gradeStr = gradeStr;
		m_subGrade = subGrade;
		m_severancePay = severancePay;
		m_prevPercent = prevPercent;
		m_nextPercent = nextPercent;
		m_onClickRestartCallback = callback;
		titleLabel.text = title;
		titleShadowLabel.text = title;
		descLabel.text = desc;
		// VolunteeredRetirement labels the button "GoToStart"; every other end type labels it
		// "ReEmployment".
		if(m_type == eGameEndType.VolunteeredRetirement)
			btnReStartLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("GoToStart");
		else
			btnReStartLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("ReEmployment");

		// Indexes above 100 use adventureAtlas in any language. Lower indexes pick the English or
		// Japanese atlas, and any other language keeps the atlas already on the sprite. For
		// example, index 103 shows sprite "103" from adventureAtlas.
		if(retirementIndex > 100)
		{
			endingSprite.atlas = adventureAtlas;
		}
		else
		{
			switch(Singleton<GameManager>.instance.localizeType)
			{
			case eLocalizeType.English:
				endingSprite.atlas = endingAtlas_en;
				break;
			case eLocalizeType.Japanese:
				endingSprite.atlas = endingAtlas_jp;
				break;
			}
		}
		
		endingSprite.spriteName = retirementIndex.ToString();
		// Resizes the sprite to the chosen image's native pixel size.
		endingSprite.MakePixelPerfect();
		
		SetCharInfo();
	}

	/// <summary>
	/// The GameManager flag turns repeated taps into no-ops; the Twitter and Instagram handlers
	/// below follow the same pattern.
	/// </summary>
	public void OnClickFaceBook()
	{
		if( Singleton<GameManager>.instance.isClickFacebook )
			return;
		Singleton<GameManager>.instance.OnClickFaceBook();
	}

	public void OnClickTwitter()
	{
		if( Singleton<GameManager>.instance.isClickTwitter )
			return;
		Singleton<GameManager>.instance.OnClickTwitter();
	}
	
	public void OnClickInstagrame()
	{
		if( Singleton<GameManager>.instance.isClickInstagram )
			return;
		Singleton<GameManager>.instance.OnClickInstagram();
	}

	public void OnClickReStart()
	{
		// showShopItem is set before the offer appears, so the offer is made once and the next
		// press restarts. With severance pay 0, or the double already bought, the first press
		// restarts at once.
		if(m_severancePay > 0 && Singleton<GameManager>.instance.showShopItem == false && Singleton<GameManager>.instance.buyDoubleSeverancePay == false)
		{
			Singleton<GameManager>.instance.SetShowShopItem(true);
			// Shown without the back-button flag, so this offer doesn't become PopupManager's top
			// popup.
			CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>();
			popup.Init(I2.Loc.LocalizationManager.GetTermTranslation("ShowShopItemTitle"), I2.Loc.LocalizationManager.GetTermTranslation("ShowShopItemDesc"), string.Empty, OnClickBuySeverancePay, CommonPopup.ButtonType.Two);
			return;
		}

		if(m_onClickRestartCallback != null)
			m_onClickRestartCallback(m_type);
		Close();
	}

	void OnClickBuySeverancePay()
	{
		WaitingPopup popup = Singleton<PopupManager>.instance.Show<WaitingPopup>();
		popup.Init(I2.Loc.LocalizationManager.GetTermTranslation("Connecting"), I2.Loc.LocalizationManager.GetTermTranslation("ConnectingDesc"), TimeOutWaitingPopup);
		// The handlers are attached before loadStore, so a result raised during that call is still
		// received.
		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
		AndroidInAppPurchaseManager.instance.loadStore();
	}
	
	/// <summary>
	/// The first assignment replaces the whole label, so calling this again after a purchase
	/// redraws the text instead of appending to it.
	/// </summary>
	private void SetCharInfo()
	{
		charInfoLabel.text = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("FinalGrade"), m_gradeStr);
		charInfoLabel.text += "\n";

		bool haveSpecialRewardByGrade = false;
		// Only a nonzero sub-grade is looked up. The grade bonus counts when its reward list has a
		// SeverancePayDouble key.
		if(m_subGrade > 0)
		{
			SubGradeData data = Singleton<GameManager>.instance.GetSubGradeData(m_subGrade);
			
			foreach(int key in data.rewardList.Keys)
			{
				if(key == (int)eSubGradeRewardType.SeverancePayDouble)
				{
					haveSpecialRewardByGrade = true;
					break;
				}
			}
		}

		// The severance wording depends on two things. Bought double pay plus the grade bonus
		// gives "SeverancePayTriple", either one alone gives "SeverancePayDouble", and neither
		// gives "SeverancePay". In every case m_severancePay is appended as it stands.
		switch(m_type)
		{
		case eGameEndType.InterviewFail:
			// Interview failure shows no severance, only the employment percentage, and centres
			// the restart button horizontally.
			Vector3 pos = btnReStart.transform.localPosition;
			pos.x = 0.0f;
			btnReStart.transform.localPosition = pos;

			if(m_prevPercent == m_nextPercent)
			{
				charInfoLabel.text += I2.Loc.LocalizationManager.GetTermTranslation("EmploymentPercent");
				charInfoLabel.text += "\n";
				charInfoLabel.text += string.Format("{0}%", m_prevPercent);
			}
			else
			{
				charInfoLabel.text += I2.Loc.LocalizationManager.GetTermTranslation("EmploymentPercent");
				charInfoLabel.text += "\n";
				charInfoLabel.text += string.Format("{0}% -> {1}%", m_prevPercent, m_nextPercent);
			}
			break;
		case eGameEndType.InternFail:
		case eGameEndType.ContractEmployeeFail:
		case eGameEndType.PromotionFail:
		case eGameEndType.EventStoryFail:
			if(Singleton<GameManager>.instance.buyDoubleSeverancePay)
			{
				if(haveSpecialRewardByGrade == true)
				{
					charInfoLabel.text += I2.Loc.LocalizationManager.GetTermTranslation("SeverancePayTriple") + m_severancePay;
				}
				else
				{
					charInfoLabel.text += I2.Loc.LocalizationManager.GetTermTranslation("SeverancePayDouble") + m_severancePay;
				}
			}
			else if(haveSpecialRewardByGrade == true)
			{
				charInfoLabel.text += I2.Loc.LocalizationManager.GetTermTranslation("SeverancePayDouble") + m_severancePay;
			}
			else
			{
				charInfoLabel.text += I2.Loc.LocalizationManager.GetTermTranslation("SeverancePay") + m_severancePay;
			}
			break;
		// All other end types show the severance line followed by the survival percentage.
		default:
			if(m_prevPercent == m_nextPercent)
			{
				if(Singleton<GameManager>.instance.buyDoubleSeverancePay)
				{
					if(haveSpecialRewardByGrade == true)
					{
						charInfoLabel.text += I2.Loc.LocalizationManager.GetTermTranslation("SeverancePayTriple") + m_severancePay;
					}
					else
					{
						charInfoLabel.text += I2.Loc.LocalizationManager.GetTermTranslation("SeverancePayDouble") + m_severancePay;
					}
				}
				else if(haveSpecialRewardByGrade == true)
				{
					charInfoLabel.text += I2.Loc.LocalizationManager.GetTermTranslation("SeverancePayDouble") + m_severancePay;
				}
				else
				{
					charInfoLabel.text += I2.Loc.LocalizationManager.GetTermTranslation("SeverancePay") + m_severancePay;
				}
				charInfoLabel.text += "\n";
				charInfoLabel.text += I2.Loc.LocalizationManager.GetTermTranslation("SurvivalPercent");
				charInfoLabel.text += string.Format("{0}%", m_prevPercent);
			}
			else
			{
				if(Singleton<GameManager>.instance.buyDoubleSeverancePay)
				{
					if(haveSpecialRewardByGrade == true)
					{
						charInfoLabel.text += I2.Loc.LocalizationManager.GetTermTranslation("SeverancePayTriple") + m_severancePay;
					}
					else
					{
						charInfoLabel.text += I2.Loc.LocalizationManager.GetTermTranslation("SeverancePayDouble") + m_severancePay;
					}
				}
				else if(haveSpecialRewardByGrade == true)
				{
					charInfoLabel.text += I2.Loc.LocalizationManager.GetTermTranslation("SeverancePayDouble") + m_severancePay;
				}
				else
				{
					charInfoLabel.text += I2.Loc.LocalizationManager.GetTermTranslation("SeverancePay") + m_severancePay;
				}
				charInfoLabel.text += "\n";
				charInfoLabel.text += I2.Loc.LocalizationManager.GetTermTranslation("SurvivalPercent");
				charInfoLabel.text += string.Format("{0}% -> {1}%", m_prevPercent, m_nextPercent);
			}
			break;
		}
	}

	private void OnProductPurchased(BillingResult result)
	{
		// Detaches itself on the first result, so a later purchase doesn't run this handler again.
		AndroidInAppPurchaseManager.ActionProductPurchased -= OnProductPurchased;
		if(result.isSuccess)
		{
			OnProcessingPurchasedProduct(result.purchase);
		}
		else
		{
			Debug.Log("ResultPopup:: OnProductPurchased - Product Purchase Failed. " + result.response + ", " + result.message);
			Singleton<PopupManager>.instance.Close<WaitingPopup>();
			// An already-owned result is processed the same way as a successful purchase.
			if(result.response == 7)	// BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED
				OnProcessingPurchasedProduct(result.purchase);
		}
	}

	/// <summary>
	/// Only the "double_severance" SKU has an effect; any other SKU just closes the waiting popup.
	/// </summary>
	private void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase)
	{
		Singleton<PopupManager>.instance.Close<WaitingPopup>();
		if(purchase.SKU.Equals("double_severance"))
		{
			Singleton<GameManager>.instance.SetBuyDoubleSeverancePay(true);
			Singleton<GameManager>.instance.myPlayerInfo.AddMoney(m_severancePay);
			m_severancePay += m_severancePay;
			SetCharInfo();

			// The achievement is unlocked only if it isn't already recorded, Google Play is
			// connected and the network is reachable. The local flag is set before the unlock
			// call.
			if(Singleton<GameManager>.instance.IsAchievementUpdateOk("ACHIEVEMENT_ID_PLACEHOLDER") == false &&
			   GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED && 
			   Application.internetReachability != NetworkReachability.NotReachable)
			{
				Singleton<GameManager>.instance.SetAchievementClear("achievement_thank_you_for_payment", true);
				GooglePlayManager.instance.UnlockAchievement("achievement_thank_you_for_payment");
			}
			// Saved locally first; the snapshot upload below only happens when online and
			// connected.
			Singleton<GameManager>.instance.SaveGameData();

			if(Application.internetReachability != NetworkReachability.NotReachable &&
			   GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
			{
				StartCoroutine(MakeScreenshotAndSaveGameData());
			}
		}
	}

	/// <summary>
	/// Detaches itself and closes the waiting popup whatever the result. On success it asks for
	/// confirmation, and the confirm starts the purchase and shows a second waiting popup with the
	/// same timeout. On failure it only logs.
	/// </summary>
	private void OnBillingConnected(BillingResult result)
	{
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		Singleton<PopupManager>.instance.Close<WaitingPopup>();
		if(result.isSuccess)
		{
			ShopItemData data = Singleton<GameManager>.instance.GetShopItemData(2);
			string title = I2.Loc.LocalizationManager.GetTermTranslation("Purchase");
			string desc = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("PurchaseDesc"), 
			                            I2.Loc.LocalizationManager.GetTermTranslation(string.Format("ShopItem{0:00}", data.index)), data.priceStr);
			string priceStr = I2.Loc.LocalizationManager.GetTermTranslation("Price") + string.Format(" : {0}", data.priceStr);

			Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
			CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
			popup.Init(title, desc, priceStr, delegate() {
				AndroidInAppPurchaseManager.instance.purchase(data.id);
				WaitingPopup waitingPopup = Singleton<PopupManager>.instance.Show<WaitingPopup>();
				waitingPopup.Init(I2.Loc.LocalizationManager.GetTermTranslation("PurchaseInProgressTitle"), 
				                  I2.Loc.LocalizationManager.GetTermTranslation("PurchaseInProgressDesc"), TimeOutWaitingPopup);
			}, CommonPopup.ButtonType.Two);
		}
		Debug.Log("ResultPopup:: OnBillingConnected - Connection Responce: " + result.response + " " + result.message);
	}

	/// <summary>
	/// Detaching both billing handlers means a result that arrives after the timeout is ignored.
	/// </summary>
	private void TimeOutWaitingPopup()
	{
		Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
		CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
		popup.Init(I2.Loc.LocalizationManager.GetTermTranslation("Networks"), I2.Loc.LocalizationManager.GetTermTranslation("NetworkConnectionIsUnstable"));
		AndroidInAppPurchaseManager.ActionProductPurchased -= OnProductPurchased;
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
	}

	IEnumerator MakeScreenshotAndSaveGameData() 
	{
		// ReadPixels reads the current render target, so the capture waits until the frame has
		// finished drawing.
		yield return new WaitForEndOfFrame();
		
		Texture2D Screenshot = new Texture2D(10, 10, TextureFormat.RGB24, false);
		// Copies a 10×10-pixel area from the lower-left corner of the screen into the texture.
		Screenshot.ReadPixels(new Rect(0, 0, 10, 10), 0, 0);
		Screenshot.Apply();

		long TotalPlayedTime = 20000;

		// Integer Random.Range excludes the upper bound, so names end in 1 to 280.
		string currentSaveName = "snapshotTemp-" + UnityEngine.Random.Range(1, 281);
		string description = "Modified data at: " + DateTime.Now.ToString("MM/dd/yyyy H:mm:ss");
		GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
		GooglePlaySavedGamesManager.instance.CreateNewSnapshot(currentSaveName, description, Screenshot, Singleton<GameManager>.instance.GetSaveGameDataJSONStr(), TotalPlayedTime);
		// The texture is destroyed once CreateNewSnapshot has returned.
		GameObject.Destroy (Screenshot);
	}
	
	private void ActionGameSaveResult(GP_SpanshotLoadResult result)
	{
		// Detaches itself after the first save result, so each snapshot request is logged once.
		GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;
		Debug.Log("ResultPopup:: ActionGameSaveResult - ActionGameSaveResult: " + result.message + ", isSuccess: " + result.isSuccess);
	}
}
