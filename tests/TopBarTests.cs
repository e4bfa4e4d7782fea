/*
 * Drives the top bar's buttons in the office and asserts on both the Host log lines (purchases,
 * sign-in, shares, achievements, pages opened) and the screen dump. Office restarts into the
 * office with the tutorials already seen. Spill forces the camera's secret-spill ending, and Buy
 * clicks a shop row and confirms it. Purchases are cancelled unless
 * AndroidInAppPurchaseManager.NextPurchaseSucceeds is set first, so each paid test sets that flag
 * just before its confirming click. The last test builds the cloud save text directly from a
 * loaded GameManager, without the scenes.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The top bar's jobs (shop, settings, cloud load, ranking, camera) and first-time tutorials, each run from the title.
public class TopBarTests
{
	static string Run(params string[] commands)
	{
		// All commands' output is joined into one string, so a log line from any of them can be
		// asserted.
		string output = string.Empty;
		foreach (string c in commands) output += Host.Run(c);
		return output;
	}

	// The office with the help, sleep and settings tutorials seen.
	static GameManager Office(string dataDir = null)
	{
		// Tutorial pages 1, 2 and 9 are marked seen, so their first-use popups do not cover the
		// buttons under test; page 9 is the settings tutorial.
		return TestGame.Office(gm => { foreach (int page in new int[] { 1, 2, 9 }) gm.SetTutorialCheck(page, true); }, null, dataDir);
	}

	// The camera's roll forced to a secret spill (the ending's survival chance set to 0); the game-end popup runs out.
	static string Spill(GameManager gm)
	{
		// The spill ending's row is 11. Setting its survival chance to 0 makes the camera always
		// end the game; the 15-second wait lets the game-end popup run out.
		gm.ChangeRetirementPercent(gm.GetRetirementIndex(eGameEndType.CompanySecretSpill, 11), 0f);
		return Run("click UITop.OnClickCamera", "wait 15");
	}

	static string Buy(int item)
	{
		// A row is clicked by its number, confirmed, and then given a second for the purchase
		// answer.
		return Run("click ShopPopupItem#" + item + ".OnClickScrollViewItem", "click CommonPopup.ClickOk", "wait 1");
	}

	[Fact]
	public void ShopListsTheItemsAndAnUnpaidPurchaseGrantsNothing()
	{
		GameManager gm = Office();
		int money = gm.myPlayerInfo.money;
		Run("click UITop.OnClickGoldPlus", "wait 0.1");
		Assert.Contains("\"Shop\"", Host.Screen());
		Assert.Contains("\"1,000 gold\"", Host.Screen());
		Run("click ShopPopupItem#1.OnClickScrollViewItem");
		Assert.Contains("Buy No ads for $1.99?", Host.Screen());
		// Without NextPurchaseSucceeds the purchase is cancelled, so neither the no-ads flag nor
		// the money changes.
		Assert.Contains("purchase buy_no_ad: cancelled", Run("click CommonPopup.ClickOk", "wait 1"));
		Assert.Contains("purchase buy_gold_1000: cancelled", Buy(3));
		Assert.False(gm.buyNoAD);
		Assert.Equal(money, gm.myPlayerInfo.money);
		Assert.DoesNotContain("Purchased", Host.Screen());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ShopOfflineShowsTheNetworkNoticeAndSignedOutOffersTheSignIn()
	{
		Office();
		// The network is turned off before the row is clicked, so the notice appears instead of
		// the purchase prompt.
		Run("click UITop.OnClickShop", "net off", "click ShopPopupItem#3.OnClickScrollViewItem");
		Assert.Contains("The network is unstable.", Host.Screen());
		Run("click CommonPopup.Close", "net on");
		// Signing out makes the next purchase offer a sign-in. The OK signs in and asks for a
		// retry, after which the row reaches the purchase prompt.
		GooglePlayConnection.instance.disconnect();
		Run("wait 0.1", "click ShopPopupItem#3.OnClickScrollViewItem");
		Assert.Contains("Sign in with Google to continue.", Host.Screen());
		Assert.Contains("Google Play: signed in", Run("click CommonPopup.ClickOk", "wait 0.1"));
		Assert.Contains("You are logged in. Please try again.", Host.Screen());
		Run("click CommonPopup.Close", "click ShopPopupItem#3.OnClickScrollViewItem");
		Assert.Contains("Buy 1,000 gold for $0.99?", Host.Screen());
	}

	[Fact]
	public void SettingsSoundStopsAndStartsTheMusicAndPushFlips()
	{
		GameManager gm = Office();
		Run("click UITop.OnClickSetting", "click SettingPopup.OnClickSound");
		Assert.False(gm.settingSound);
		Assert.Contains("music: none", Host.Screen());
		Run("click SettingPopup.OnClickSound");
		Assert.True(gm.settingSound);
		Assert.Contains("music: GameMainBGM", Host.Screen());
		Run("click SettingPopup.OnClickPush");
		Assert.False(gm.settingPush);
		Assert.Contains("btnPushLabel: \"OFF\"", Host.Screen());
	}

	[Fact]
	public void SettingsTutorialListOpensAPageAndComesBack()
	{
		Office();
		Run("click UITop.OnClickSetting", "click SettingPopup.OnClickTutorial");
		Assert.Equal(11, Singleton<GameManager>.instance.GetTutorialTextDataListCount());
		Assert.Contains("\"Tutorials\"", Host.Screen());
		Run("click TutorialViewItem#3.OnClickScrollViewItem");
		Assert.Contains("subTitleLabel: \"Upgrades\"", Host.Screen());
		Assert.DoesNotContain("TutorialViewPopup", Host.Screen());
		Run("click TutorialPopup.Close");
		Assert.Contains("TutorialViewPopup", Host.Screen());
		Run("click TutorialViewPopup.Close");
		Assert.Contains("\"Options\"", Host.Screen());
	}

	[Fact]
	public void SettingsCreditsShowTheLicenceTextAndRateAndTermsOpenTheirPages()
	{
		GameManager gm = Office();
		Run("click UITop.OnClickSetting", "click SettingPopup.OnClickLicence");
		Assert.Contains("descLabel: \"Sounds / " + gm.GetLicenceTextData(1).text.Replace("\n", " / "), Host.Screen());
		Run("click SettingDetailPopup.Close");
		Assert.Contains("\"Options\"", Host.Screen());
		Assert.Contains("[phone] open market://details?id=", Run("click SettingPopup.OnClickRate"));
		Assert.Contains("[phone] open http://", Run("click SettingPopup.OnClickAgreement"));
	}

	[Fact]
	public void CloudLoadRestoresTheSnapshotAndReloadsTheOffice()
	{
		GameManager gm = Office();
		// The game end saves a snapshot, and the money is read right after it as the value the
		// load must bring back.
		Spill(gm);	// the game end saves a snapshot
		int money = gm.myPlayerInfo.money;
		// The office restarts in the same data folder. The changes made next happen after the
		// snapshot, so the load must undo them.
		gm = Office(TestGame.DataDir);
		gm.myPlayerInfo.AddMoney(777);
		gm.SetSettingPush(false);
		Run("click UITop.OnClickSetting", "net off", "click SettingPopup.OnClickLoad");
		Assert.Contains("The network is unstable.", Host.Screen());
		GooglePlayConnection.instance.disconnect();	// signed out, the load offers the sign-in
		// Network back on while signed out: the first OK accepts the sign-in offer and the second
		// OK confirms it, which leaves the "try again" notice.
		Run("click CommonPopup.Close", "net on", "wait 0.1", "click SettingPopup.OnClickLoad", "click CommonPopup.ClickOk", "click CommonPopup.ClickOk", "wait 0.1");
		Assert.Contains("You are logged in. Please try again.", Host.Screen());
		Run("click CommonPopup.Close", "click SettingPopup.OnClickLoad", "click CommonPopup.ClickOk", "wait 0.1");
		Assert.Contains("Load your saved game from the server?", Host.Screen());
		Run("click CommonPopup.Close", "click SettingPopup.OnClickLoad", "click CommonPopup.ClickOk", "wait 0.1");	// asked again after a cancel
		Run("click CommonPopup.ClickOk", "wait 0.1");
		// Splitting on the message and skipping the first piece leaves one piece per occurrence,
		// so exactly one "loaded" message is on screen.
		Assert.Single(Host.Screen().Split("Your saved game is loaded.").Skip(1));
		Run("click CommonPopup.ClickOk");
		// The load restarts through Loading, and the loop waits up to 40 × 0.25 s for the office.
		Assert.Equal((int)eSceneType.Loading, Application.loadedLevel);
		for (int i = 0; i < 40 && Application.loadedLevel != (int)eSceneType.GameMain; i++) Host.Run("wait 0.25");
		Assert.Equal((int)eSceneType.GameMain, Application.loadedLevel);
		// The snapshot's money, push setting and spill flag replace the later changes.
		Assert.Equal(money, gm.myPlayerInfo.money);
		Assert.True(gm.settingPush);
		Assert.True(gm.checkCompanySecretSpillEvent);
		Assert.Contains("moneyLabel: \"" + money + "\"", Host.Screen());
		GooglePlayConnection.instance.disconnect();	// a later sign-out is not the settings' sign-in failing
		Run("wait 0.1");
		Assert.DoesNotContain("Login failed", Host.Screen());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void RankingShowsWhatWasSubmittedAndLogsOutAndIn()
	{
		GameManager gm = Office();
		Spill(gm);
		Run("click UITop.OnClickRanking");
		// The spill submitted 1 to the retire ranking and unlocked the secret achievement.
		Assert.Contains("leaderboard_retire_ranking: 1", Run("click RankingPopup.OnClickLeaderBoard"));
		Assert.Contains("achievement_employers_secret: unlocked", Run("click RankingPopup.OnClickAchievement"));
		// After a logout the button reads Login and the leaderboard asks for a login; its OK signs
		// in again and the button reads Logout.
		Run("click RankingPopup.OnClickLogOut");
		Assert.Contains("You are logged out.", Host.Screen());
		Assert.Contains("btnLogOutLabel: \"Login\"", Host.Screen());
		Run("click CommonPopup.Close", "click RankingPopup.OnClickLeaderBoard");
		Assert.Contains("Please log in first.", Host.Screen());
		Run("click CommonPopup.ClickOk", "wait 0.1");
		Assert.Contains("btnLogOutLabel: \"Logout\"", Host.Screen());
		Assert.Contains("leaderboards:", Run("click RankingPopup.OnClickLeaderBoard"));
	}

	[Fact]
	public void CameraSharesTheScreenshotAndTheSpillEndsTheGameWithItsAchievement()
	{
		GameManager gm = Office();
		// A survival chance of 100 lets the camera take and share pictures without ending the
		// game.
		gm.ChangeRetirementPercent(gm.GetRetirementIndex(eGameEndType.CompanySecretSpill, 11), 100f);
		Assert.Contains("screenshot saved to gallery", Run("click UITop.OnClickCamera"));
		Assert.Contains("Share this picture?", Host.Screen());
		Assert.Contains("share via facebook.katana", Run("click ScreenShotPopup.OnClickFaceBook"));
		Assert.DoesNotContain("ScreenShotPopup", Host.Screen());
		Assert.Contains("share via Instagram", Run("click UITop.OnClickCamera", "click ScreenShotPopup.OnClickInstagram"));
		Assert.Contains("share via twi", Run("click UITop.OnClickCamera", "click ScreenShotPopup.OnClickTwitter"));
		// Closing the share popup leaves the game unpaused.
		Assert.False(gm.isGamePause);

		// With the chance now at 0, the same camera click ends the game and unlocks the
		// achievement.
		Assert.Contains("achievement unlocked: achievement_employers_secret", Spill(gm));
		Assert.True(gm.isGameEnd && gm.checkCompanySecretSpillEvent);
		Assert.Contains("Your photo showed company secrets.", Host.Screen());
		Run("click TutorialPopup.Close");
		Assert.Contains("share via facebook.katana", Run("click ResultPopup.OnClickFaceBook", "wait 0.1"));
		Assert.Contains("share via twi", Run("click ResultPopup.OnClickTwitter", "wait 0.1"));
		Assert.Contains("share via Instagram", Run("click ResultPopup.OnClickInstagrame", "wait 0.1"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TutorialsShowOnceAtTheFirstUseOfEachFeature()
	{
		GameManager gm = Office();
		// Page 9 is cleared so the settings tutorial shows once more; the second visit shows no
		// tutorial.
		gm.SetTutorialCheck(9, false);
		Run("click UITop.OnClickSetting");
		Assert.Contains("subTitleLabel: \"Settings\"", Host.Screen());
		Run("click TutorialPopup.Close");
		Assert.Contains("\"Options\"", Host.Screen());
		Run("click SettingPopup.Close", "click UITop.OnClickSetting");
		Assert.DoesNotContain("TutorialPopup", Host.Screen());
		Run("click SettingPopup.Close", "click UIBottom.OnClickUpgrade");
		Assert.Contains("subTitleLabel: \"Upgrades\"", Host.Screen());
		Run("click TutorialPopup.Close", "click UpgradePopup.Close", "click UIBottom.OnClickUpgrade");
		Assert.DoesNotContain("TutorialPopup", Host.Screen());
		Spill(gm);
		Assert.Contains("subTitleLabel: \"Retirement\"", Host.Screen());
		// After the ending, the settings page 9 and the retirement page 3 are both marked seen.
		Assert.True(gm.GetTutorialCheck(9) && gm.GetTutorialCheck(3));
	}

	[Fact]
	public void CloudSaveTextRestoresTheValuesItWasMadeFrom()
	{
		GameManager gm = TestGame.Load();
		gm.myPlayerInfo.AddMoney(321);
		gm.SetTutorialCheck(5, true);
		gm.ChangeRetirementPercent(1, 12.5f);
		var culture = System.Globalization.CultureInfo.CurrentCulture;
		// The save text is written under a culture that formats decimals with a comma, and the
		// restore below must still read back 12.5.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");	// a phone writing 12,5
		string cloud = gm.GetSaveGameDataJSONStr();
		gm.myPlayerInfo.AddMoney(1000);
		gm.SetSettingPush(false);
		gm.SetBuyNoAD(true);
		gm.SetTutorialCheck(5, false);
		// An empty text restores nothing, so the money still holds both additions.
		gm.SetSaveGameDataJSONStr(string.Empty);
		Assert.Equal(1321, gm.myPlayerInfo.money);
		gm.SetSaveGameDataJSONStr(cloud);
		// The culture is put back only after the restore, so the text is also parsed under the
		// comma culture.
		System.Globalization.CultureInfo.CurrentCulture = culture;
		Assert.Equal(321, gm.myPlayerInfo.money);
		Assert.True(gm.settingPush);
		Assert.False(gm.buyNoAD);
		Assert.True(gm.GetTutorialCheck(5));
		Assert.Equal(12.5f, gm.GetRetirementPercent(1));
	}

	[Fact]
	public void PaidGoldPackAddsItsMoneyOnce()
	{
		GameManager gm = Office();
		// The expected balance is the current money plus the gold pack's changeMoney.
		int money = gm.myPlayerInfo.money + gm.GetShopItemData("buy_gold_1000").changeMoney;
		Run("click UITop.OnClickShop", "wait 0.1");
		AndroidInAppPurchaseManager.NextPurchaseSucceeds = true;
		Assert.Contains("purchase buy_gold_1000: paid", Buy(3));
		Assert.Contains("Thank you for your purchase.", Host.Screen());
		Assert.Equal(money, gm.myPlayerInfo.money);
		Run("click CommonPopup.Close");
		// A second buy is cancelled. Even after 16 s the money holds a single grant and no network
		// notice appears.
		Assert.Contains("buy_gold_1000: cancelled", Buy(3) + Run("wait 16"));
		Assert.Equal(money, gm.myPlayerInfo.money);
		Assert.DoesNotContain("The network is unstable.", Host.Screen());
	}

	[Fact]
	public void PaidNoAdsTurnsTheAdsOffAndTheStoreRestoresItAsBought()
	{
		GameManager gm = Office();
		Run("click UITop.OnClickShop", "wait 0.1");
		AndroidInAppPurchaseManager.NextPurchaseSucceeds = true;
		Assert.Matches("ad banner [0-9]+ hidden", Buy(1));
		Assert.True(gm.buyNoAD);
		Run("click ShopPopup.Close");
		gm.SetBuyNoAD(false);	// a cleared save; the store still holds the purchase
		Run("click UITop.OnClickShop", "wait 0.1");
		// Opening the shop asks the store again, which sets the flag back and marks the row as
		// purchased.
		Assert.True(gm.buyNoAD);
		Assert.Contains("\"Purchased\"", Host.Screen());
	}

	[Fact]
	public void PaidDoubleSeverancePurchaseGrantsOnceAndClosesItsWaitingPopup()
	{
		GameManager gm = Office();
		Spill(gm);
		// The game ended at grade 1, so that grade's severance pay is the base.
		int money = gm.myPlayerInfo.money, pay = gm.GetGradeData(1).severancePay;
		Run("click TutorialPopup.Close", "click ResultPopup.OnClickReStart");
		Assert.Contains("Double your severance pay from now on?", Host.Screen());
		Run("click CommonPopup.ClickOk", "wait 0.1");
		AndroidInAppPurchaseManager.NextPurchaseSucceeds = true;
		// The paid purchase adds one more base pay at once, so the money is the old balance plus
		// pay.
		Assert.Contains("purchase double_severance: paid", Run("click CommonPopup.ClickOk", "wait 0.1"));
		Assert.True(gm.buyDoubleSeverancePay);
		Assert.Equal(money + pay, gm.myPlayerInfo.money);
		Run("wait 16");
		Assert.DoesNotContain("WaitingPopup", Host.Screen());
		Assert.DoesNotContain("The network is unstable.", Host.Screen());
		// The result screen reports the doubled pay, and after 16 s the money has not been granted
		// a second time.
		Assert.Contains("Severance pay (x2): " + 2 * pay, Host.Screen());
		Assert.Equal(money + pay, gm.myPlayerInfo.money);
		Assert.Empty(EngineHost.Errors);
	}
}
