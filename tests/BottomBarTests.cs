/*
 * Runs the office's bottom-bar features end to end. Each test builds a game through TestGame
 * (Office, optionally changing the GameManager first, or Load), drives it with text commands such
 * as "click Class.Method", "wait N" and "net off" through Host.Run, and then checks the text of
 * Host.Screen() and the player's fields. Expected strings come from localization terms via T and
 * from the game's data tables, so the tests follow the data rather than fixed numbers. Most tests
 * end by asserting that EngineHost.Errors is empty, which means no game code called by the engine
 * threw.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The bottom bar's jobs (part-time job, adventure, upgrades, collection), each run in the office entered from the title.
public class BottomBarTests
{
	/// <summary>
	/// Looks up the translation of a term, so expected texts match whatever language data is
	/// loaded.
	/// </summary>
	static string T(string key) { return LocalizationManager.GetTermTranslation(key); }

	/// <summary>
	/// Label("descLabel", "Hi") gives descLabel: "Hi". Tests that TrimEnd('"') the result check
	/// only a prefix, such as a countdown whose last digits keep changing.
	/// </summary>
	static string Label(string name, string text) { return name + ": \"" + text + "\""; }

	// Promoted once (adventures open at grade 2), every adventure's survival chance forced as Opening's debug buttons force a roll.
	static GameManager Adventurer(float percent)
	{
		GameManager gm = TestGame.Office(g => g.myPlayerInfo.AddGrade(1));
		// The tests pass 100 and expect success, or pass 0 and expect failure, so the random roll
		// cannot decide the outcome.
		foreach (AdventureData a in gm.adventureDataList.Values) gm.ChangeRetirementPercent(a.retirementIndex, percent);
		return gm;
	}

	// Promoted once with the adventures used up as ShowAdventurePopup leaves them (timed recharge an hour away); the charge popup open.
	static GameManager ChargePopup()
	{
		GameManager gm = TestGame.Office(g => { g.myPlayerInfo.AddGrade(1); g.SetAdventureChargeTime(); g.myPlayerInfo.MinusNumOfPossibleAdventure(3); });
		Host.Run("click UIBottom.OnClickAdventure");
		Host.Run("wait 2");
		Assert.Contains("AdventureChargePopup", Host.Screen());
		return gm;
	}

	[Fact]
	public void PartTimeJobPaysAfterTheAdAndShowsTheCooldownOnReopening()
	{
		GameManager gm = TestGame.Office();
		PlayerInfo p = gm.myPlayerInfo;
		// Sets the percent of the TwoJob ending at index 15 to 100 before the job is taken.
		gm.ChangeRetirementPercent(gm.GetRetirementIndex(eGameEndType.TwoJob, 15), 100);
		Host.Run("click UIBottom.OnClickPartTimeJob");
		Assert.Contains(Label("descLabel", T("PartTimeWorkDesc")), Host.Screen());

		Assert.Contains("[phone] ad", Host.Run("click PartTimeJobPopup.OnClickOk"));	// the ad completes a frame later
		// InRange is inclusive, so the reward may equal either bound from etcData.
		Assert.InRange(p.money, gm.etcData.partTimeJobRewardMin, gm.etcData.partTimeJobRewardMax);
		// The amount follows the term directly, with no space.
		Assert.Contains(Label("label2", T("PartTimeJobRewardMoneySubDesc") + p.money), Host.Screen());
		Assert.Equal(1, p.partTimeJobCount);
		Host.Run("click CommonPopup.Close");
		Assert.DoesNotContain("PartTimeJobPopup", Host.Screen());
		Assert.Contains(Label("moneyLabel", p.money.ToString()), Host.Screen());

		Host.Run("click UIBottom.OnClickPartTimeJob");
		Host.Run("wait 2");
		// A check on " 04:5" holds while the reopened countdown reads 04:50 to 04:59, that is, a
		// few seconds after the job was paid.
		Assert.Contains(Label("chargeLabel", T("NextToPartTimeWork") + " 04:5").TrimEnd('"'), Host.Screen());
		// The OK button stays hidden while the cooldown runs.
		Assert.False(TestGame.Newest<PartTimeJobPopup>().btnOkSprie.gameObject.activeSelf);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void PartTimeJobOfflineShowsTheNetworkPopupAndPaysNothing()
	{
		GameManager gm = TestGame.Office();
		// The network is taken away before the popup is used, so OnClickOk must bring up the
		// network popup instead of an ad.
		Host.Run("net off");
		Host.Run("click UIBottom.OnClickPartTimeJob");
		Assert.DoesNotContain("[phone] ad", Host.Run("click PartTimeJobPopup.OnClickOk"));
		Assert.Contains(Label("titleLabel", T("Networks")), Host.Screen());
		Assert.Contains(T("NetworkConnectionIsUnstable"), Host.Screen());
		Host.Run("click CommonPopup.Close");
		Assert.DoesNotContain("PartTimeJobPopup", Host.Screen());
		Assert.Equal(0, gm.myPlayerInfo.money);
		// Nothing was paid, so no cooldown was started.
		Assert.False(gm.isCheckPartTimeJobTime);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void AdventureAtTheFirstGradeShowsANotice()
	{
		GameManager gm = TestGame.Office();
		Host.Run("click UIBottom.OnClickAdventure");
		Assert.Contains(T("AdventureNotAvailable"), Host.Screen());
		Assert.DoesNotContain("AdventureConfirmPopup", Host.Screen());
		// The refused adventure leaves the count at its initial value.
		Assert.Equal(gm.initPlayerData.numOfPossibleAdventure, gm.myPlayerInfo.numOfPossibleAdventure);
	}

	[Fact]
	public void AdventureReadToItsEndPaysItsSuccessRewards()
	{
		GameManager gm = Adventurer(100);
		PlayerInfo p = gm.myPlayerInfo;
		Host.Run("click UIBottom.OnClickAdventure");
		// The helper leaves the initial 3 adventures untouched.
		Assert.Contains(string.Format(T("RemainCount"), 3), Host.Screen());
		Host.Run("click AdventureConfirmPopup.OnClickOk");
		Assert.Contains(Label("titleLabel", T("AdventureTitle01")), Host.Screen());	// only the first adventure is bought at the start
		// Three Next clicks reach the page showing descLabel02. The fourth click ends the
		// adventure.
		for (int i = 0; i < 3; i++) Host.Run("click AdventurePopup.OnClickNext");
		Assert.Contains(Label("descLabel02", T("AdventureDesc02_01")), Host.Screen());
		Host.Run("click AdventurePopup.OnClickNext");
		Host.Run("wait 4");	// both screen effects

		Assert.Contains(Label("titleLabel", T("AdventureSuccess")), Host.Screen());
		// An office game starts with 0 money (the offline test checks this), so money equals just
		// the PlusMoney entry of adventure 1's success rewards.
		Assert.Equal((int)gm.GetAdventureData(1).successRewardList[(int)eOkRewardType.PlusMoney], p.money);
		Assert.Equal(1, p.totalAdventureSuccessCount);
		// One adventure used out of 3 leaves 2, which the BtnCount02 image then shows.
		Assert.Equal(2, p.numOfPossibleAdventure);
		Host.Run("click CommonPopup.Close");
		string s = Host.Screen();
		Assert.DoesNotContain("AdventurePopup", s);
		Assert.DoesNotContain("AdventureConfirmPopup", s);
		Assert.Contains("m_btnCountImg: [BtnCount02]", s);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void FailedAdventureEndsTheCareerWithItsEnding()
	{
		GameManager gm = Adventurer(0);
		Host.Run("click UIBottom.OnClickAdventure");
		Host.Run("click AdventureConfirmPopup.OnClickOk");
		for (int i = 0; i < 4; i++) Host.Run("click AdventurePopup.OnClickNext");
		// The career ends on the fourth Next, before any waiting.
		Assert.True(gm.isGameEnd);
		Assert.Equal(1, gm.myPlayerInfo.totalAdventureFailCount);
		Assert.True(gm.IsExistMyRetirement(gm.GetAdventureData(1).retirementIndex));
		// Polls a second at a time, for at most 30 seconds, until ResultPopup shows, instead of
		// waiting a fixed span.
		for (int i = 0; i < 30 && !Host.Screen().Contains("ResultPopup"); i++) Host.Run("wait 1");
		Assert.Contains(Label("descLabel", T("AdventureResultFail01")), Host.Screen());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void AdventureChargeByAdAddsOneAndStartsTheHourlyAdCooldown()
	{
		GameManager gm = ChargePopup();
		PlayerInfo p = gm.myPlayerInfo;
		// The recharge was set an hour away a few seconds ago, so the countdown reads 59 and some
		// seconds.
		Assert.Contains(Label("subDescLabel", T("NextToCharging") + " 59:").TrimEnd('"'), Host.Screen());
		Host.Run("click AdventureChargePopup.OnClickAD");
		Assert.Contains(Label("titleLabel", T("AdventureChargingSuccessTitle")), Host.Screen());
		Host.Run("click CommonPopup.Close");
		Assert.Equal(1, p.numOfPossibleAdventure);
		Assert.DoesNotContain("AdventureChargePopup", Host.Screen());

		// Uses up the charged adventure again, so reopening shows the charge popup with the ad
		// cooldown now running.
		p.MinusNumOfPossibleAdventure(1);
		Host.Run("click UIBottom.OnClickAdventure");
		Assert.Contains(Label("ADChargeLabel", T("NextTo") + " 59:").TrimEnd('"'), Host.Screen());
		Assert.False(TestGame.Newest<AdventureChargePopup>().btnAD.enabled);
		// The ad cooldown ends 59 to 60 minutes after the ad.
		Assert.InRange((gm.adventureADChargeTime - DateTime.Now).TotalMinutes, 59, 60);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void AdventureChargeBuyAnsweredUnpaidGrantsNothing()
	{
		GameManager gm = ChargePopup();
		// Joins the output of the click and of the wait, so the purchase line is found whichever
		// command prints it.
		string shown = Host.Run("click AdventureChargePopup.OnClickBuy") + Host.Run("wait 1");
		Assert.Contains("[phone] purchase adventure_reset_count", shown);
		Assert.Equal(0, gm.myPlayerInfo.numOfPossibleAdventure);
		Assert.DoesNotContain(T("PurchaseSuccess"), Host.Screen());
		Assert.Contains("AdventureChargePopup", Host.Screen());

		// A later paid gold purchase in the shop is consumed; that must not refill the adventures.
		Host.Run("click AdventureChargePopup.Close");
		Host.Run("click UITop.OnClickShop");
		Host.Run("click ShopPopupItem#3.OnClickScrollViewItem");
		// Set just before confirming, so this gold purchase is answered as paid.
		AndroidInAppPurchaseManager.NextPurchaseSucceeds = true;
		Host.Run("click CommonPopup.ClickOk");
		Host.Run("wait 1");
		// Starting from 0 money, money equals shop item 3's changeMoney exactly.
		Assert.Equal(gm.GetShopItemData(3).changeMoney, gm.myPlayerInfo.money);
		Assert.Equal(0, gm.myPlayerInfo.numOfPossibleAdventure);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void EachUpgradeListBuysItsNextRowWithMoneyAndChangesTheStats()
	{
		// AddGrade(5) reaches grade 6, the best grade that unlocks leadership (the next test stays
		// at grade 5). The 10000 money covers one row from each list.
		GameManager gm = TestGame.Office(g => { g.myPlayerInfo.AddGrade(5); g.myPlayerInfo.AddMoney(10000); });
		PlayerInfo p = gm.myPlayerInfo;
		// Each entry gives the button suffix, the bought-row count, the price of row i, and a stat
		// that the purchase must change. The last two entries both watch maxHP.
		var lists = new (string click, Func<int> count, Func<int, int> price, Func<float> stat)[]
		{
			("Adventure", () => p.upgradeAdventureCount, i => gm.GetAdventureData(i).requireMoney, () => p.upgradeAdventureCount),
			("Work", () => p.upgradeWorkCount, i => gm.GetUpgradeWorkData(i).price, () => p.workAbility),
			("Talking", () => p.upgradeTalingCount, i => gm.GetUpgradeTalkingData(i).price, () => p.promotionPercent),
			("Health", () => p.upgradeHPCount, i => gm.GetUpgradeHPData(i).price, () => p.maxHP),
			("LeaderShip", () => p.upgradeLeaderShipCount, i => gm.GetUpgradeLeaderShipData(i).price, () => p.maxHP),
		};
		Host.Run("click UIBottom.OnClickUpgrade");
		foreach (var l in lists)
		{
			Host.Run("click UpgradePopup.OnClick" + l.click);
			// Rows are numbered from 1, so the next row to buy is count + 1. With count 0, row #1
			// at price(1) is bought.
			int count = l.count(), money = p.money, price = l.price(count + 1);
			float stat = l.stat();
			Host.Run("click UpgradeViewItem#" + (count + 1) + ".OnClickScrollViewItem");	// the next row to buy
			Assert.Contains(Label("label2", T("Price") + ": " + price), Host.Screen());
			Host.Run("click CommonPopup.ClickOk");
			Assert.Equal(count + 1, l.count());
			Assert.Equal(money - price, p.money);
			Assert.NotEqual(stat, l.stat());
			Assert.Equal(p.maxHP, p.hp);	// bought at full HP, an HP row stays full
			Assert.Contains(Label("moneyLabel", p.money.ToString()), Host.Screen());
			// GetChild is zero-based, so index count is the same row as #count+1.
			UpgradeViewItem bought = TestGame.Newest<UpgradeViewPopup>().grid.transform.GetChild(count).GetComponent<UpgradeViewItem>();
			Assert.True(bought.m_completeGroup.activeSelf);
			Host.Run("click UpgradeViewPopup.Close");
			Assert.Contains("UpgradePopup", Host.Screen());
		}
		Host.Run("click UpgradePopup.OnClickHealth");	// the bought HP rows are not counted again
		int hp = gm.initPlayerData.hp, step = gm.GetUpgradeHPData(1).upgradeHP;
		// The first row's title is built from the initial hp plus one step, even after the bought
		// rows raised maxHP.
		Assert.Contains(Label("titleLabel", string.Format(T("UpgradeHP01"), hp, hp + step)), Host.Screen());
		Host.Run("click UpgradeViewPopup.Close");
		Host.Run("click UpgradePopup.OnClickLeaderShip");
		step = gm.GetUpgradeLeaderShipData(1).upgradeLeaderShipHP;
		Assert.Contains(Label("titleLabel", string.Format(T("UpgradeLeaderShip01"), hp, hp + step)), Host.Screen());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void UpgradeWithoutEnoughMoneyOffersTheShop()
	{
		GameManager gm = TestGame.Office();
		Host.Run("click UIBottom.OnClickUpgrade");
		Host.Run("click UpgradePopup.OnClickWork");
		Host.Run("click UpgradeViewItem#1.OnClickScrollViewItem");
		Assert.Contains(Label("titleLabel", T("LackOfMoneyTitle")), Host.Screen());
		Host.Run("click CommonPopup.ClickOk");
		string s = Host.Screen();
		Assert.Contains("ShopPopup", s);
		Assert.DoesNotContain("UpgradeViewPopup", s);
		Assert.Equal(0, gm.myPlayerInfo.upgradeWorkCount);
		Host.Run("click ShopPopup.Close");
		Assert.Contains("UpgradeViewPopup", Host.Screen());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void LeadershipStaysLockedBelowTheBestGradeSix()
	{
		// AddGrade(4) reaches grade 5, one below the six that leadership needs.
		TestGame.Office(g => g.myPlayerInfo.AddGrade(4));
		Host.Run("click UIBottom.OnClickUpgrade");
		Host.Run("click UpgradePopup.OnClickLeaderShip");
		string s = Host.Screen();
		Assert.Contains(Label("titleLabel", T("UpgradeLeaderShipDisabledTitle")), s);
		Assert.DoesNotContain("UpgradeViewPopup", s);
	}

	[Fact]
	public void CollectionShowsGradesAndEndingsWithProgressLocksNewMarksAndDetails()
	{
		GameManager gm = TestGame.Office(g => { g.myPlayerInfo.AddGrade(1); g.AddMyRetirement(101, true); });
		UIBottom bottom = TestGame.Newest<UIBottom>();
		Assert.True(bottom.m_btnCollectionNewImg.gameObject.activeSelf);
		Host.Run("click UIBottom.OnClickCollection");
		Host.Run("click CollectionPopup.OnClickGrade");
		// Two of the grades are reached, and the percent is truncated. With 10 grades, 2/10*100
		// shows "20 %".
		Assert.Contains(Label("percentLabel", (int)(2f / gm.gradeDataList.Count * 100) + " %"), Host.Screen());
		CollectionViewItem row = TestGame.Newest<CollectionViewPopup>().grid.transform.GetChild(0).GetComponent<CollectionViewItem>();
		// Index 1 is grade 2, which was reached, so its question mark is hidden.
		Assert.False(row.questionImgList[1].gameObject.activeSelf);
		Assert.True(row.questionImgList[2].gameObject.activeSelf);	// grade 3 not reached
		Host.Run("click CollectionViewItem#1.OnClickItem02");
		Assert.Contains(Label("subDescLabel", T("SeverancePay") + gm.GetGradeData(2).severancePay), Host.Screen());
		Host.Run("click CollectionDetailPopup.Close");
		Host.Run("click CollectionViewPopup.Close");

		Host.Run("click CollectionPopup.OnClickRetirement");
		// The divisor leaves one entry of the list out. With 21 entries, one ending shows 1/20*100
		// = "5 %".
		Assert.Contains(Label("percentLabel", (int)(1f / (gm.retirementDataList.Count - 1) * 100) + " %"), Host.Screen());
		Transform grid = TestGame.Newest<CollectionViewPopup>().grid.transform;
		// Searches every row and its three columns for ending 101, since its position is not
		// fixed. Click names count rows and columns from 1.
		for (int r = 0; r < grid.childCount; r++)
			for (int c = 0; c < 3; c++)
			{
				CollectionViewItem item = grid.GetChild(r).GetComponent<CollectionViewItem>();
				if (item.nameLabelList[c].text != T("RetirementTitle101")) continue;
				Assert.True(item.newList[c].gameObject.activeSelf);
				Host.Run("click CollectionViewItem#" + (r + 1) + ".OnClickItem0" + (c + 1));
				// Opening the detail clears that entry's new mark.
				Assert.False(item.newList[c].gameObject.activeSelf);
			}
		Assert.Contains(Label("descriptionLabel2", T("RetirementDesc101")), Host.Screen());
		Assert.Contains(string.Format(T("PercentToSurvival"), gm.GetRetirementPercent(101)), Host.Screen());
		Assert.False(gm.GetMyRetirementIsNew(101));
		// With no new ending left, the collection button's new mark goes too.
		Assert.False(bottom.m_btnCollectionNewImg.gameObject.activeSelf);
		Assert.Empty(EngineHost.Errors);
	}

	// Charge times are wall-clock times; the checks are run with the saved times set just before and after now.
	static string At(TimeSpan fromNow)
	{
		DateTime t = DateTime.Now + fromNow;
		// Joins year, month, day, hour, minute and second with colons, without zero padding.
		return string.Format("{0}:{1}:{2}:{3}:{4}:{5}", t.Year, t.Month, t.Day, t.Hour, t.Minute, t.Second);
	}

	[Fact]
	public void ChargeTimesTakeEffectOnlyOnceTheirTimeHasPassed()
	{
		GameManager gm = TestGame.Load();
		PlayerInfo p = gm.myPlayerInfo;
		p.MinusNumOfPossibleAdventure(2);
		// One minute ahead, no charge is due, so the count stays at 3 - 2 = 1.
		gm.SetAdventureChargeTime(At(TimeSpan.FromMinutes(1)));
		gm.CheckAdventureChargeTime();
		Assert.Equal(1, p.numOfPossibleAdventure);
		gm.SetAdventureChargeTime(At(TimeSpan.FromSeconds(-2)));
		gm.CheckAdventureChargeTime();
		// Two seconds past, one charge is added, giving 2, and the next charge is due an hour
		// later.
		Assert.Equal(2, p.numOfPossibleAdventure);
		Assert.True(gm.adventureChargeTime > DateTime.Now.AddMinutes(59));	// the next charge an hour on
		gm.SetAdventureChargeTime(At(TimeSpan.FromHours(-5)));
		gm.CheckAdventureChargeTime();
		Assert.Equal(gm.initPlayerData.numOfPossibleAdventure, p.numOfPossibleAdventure);	// no more than the initial maximum

		gm.SetIsCheckPartTimeJobTime(true);
		// A cooldown end still a minute ahead leaves the flag set. Only a time already passed
		// clears it.
		gm.SetPartTimeJobChargeTime(At(TimeSpan.FromMinutes(1)));
		gm.CheckPartTimeJobChargeTime();
		Assert.True(gm.isCheckPartTimeJobTime);
		gm.SetPartTimeJobChargeTime(At(TimeSpan.FromSeconds(-2)));
		gm.CheckPartTimeJobChargeTime();
		Assert.False(gm.isCheckPartTimeJobTime);
	}

	[Fact]
	public void SkippedAdventureAdStartsTheAdCooldownAndLeavesThePartTimeJobFree()
	{
		GameManager gm = ChargePopup();
		// The next ad reports Skipped instead of finishing.
		Advertisement.NextResult = ShowResult.Skipped;
		Host.Run("click AdventureChargePopup.OnClickAD");
		Assert.Contains(Label("titleLabel", T("FailToChargingAdventure")), Host.Screen());
		Assert.Equal(0, gm.myPlayerInfo.numOfPossibleAdventure);
		Assert.True(gm.isCheckAdventureADTime);
		// The adventure ad starts only its own cooldown, so the part-time job's OK button still
		// shows.
		Assert.False(gm.isCheckPartTimeJobTime);
		Host.Run("click CommonPopup.Close");
		Host.Run("click UIBottom.OnClickPartTimeJob");
		Assert.True(TestGame.Newest<PartTimeJobPopup>().btnOkSprie.gameObject.activeSelf);
		Assert.Empty(EngineHost.Errors);
	}
}
