/*
 * Checks PlayerInfo's rules through a GameManager that TestGame.Load starts fresh in a new data
 * folder. The tests cover a save followed by a reload from the same folder, the starting values
 * taken from the init data, promotion reading the next grade's row, the reset at game over, and
 * how the severance-pay bonuses combine. Each test changes the live PlayerInfo and then compares
 * it with values read back from GameManager's data tables.
 */
using System.Linq;
using Xunit;

public class PlayerRulesTests
{
	[Fact]
	public void SavedGameLoadsWithItsValuesAndRebuildsTheUpgradeStats()
	{
		GameManager gm = TestGame.Load();
		string dir = TestGame.DataDir;
		PlayerInfo p = gm.myPlayerInfo;
		int baseMaxHP = p.maxHP;
		p.AddMoney(1234);
		p.AddExp(3);
		p.AddUpgradeHPCount(1);
		p.AddTotalAdventureFailCount(2);
		gm.SaveGameData();

		// Loading again from the same folder reads only the saved file, so any value that was not
		// saved comes back at its start value.
		PlayerInfo loaded = TestGame.Load(dir).myPlayerInfo;
		Assert.Equal(1234, loaded.money);
		Assert.Equal(3, loaded.experience);
		Assert.Equal(2, loaded.totalAdventureFailCount);
		Assert.Equal(1, loaded.upgradeHPCount);
		// maxHP is not saved as a number: it is rebuilt from upgradeHPCount, so one upgrade gives
		// the base maxHP plus the level-1 upgradeHP.
		Assert.Equal(baseMaxHP + gm.GetUpgradeHPData(1).upgradeHP, loaded.maxHP);
	}

	[Fact]
	public void NewPlayerStartsAtGradeOneWithTheInitData()
	{
		GameManager gm = TestGame.Load();
		InitPlayerData init = gm.initPlayerData;
		Assert.Equal(1, gm.myPlayerInfo.grade);
		Assert.Equal(init.money, gm.myPlayerInfo.money);
		Assert.Equal(init.hp, gm.myPlayerInfo.hp);
		Assert.Equal(init.numOfPossibleAdventure, gm.myPlayerInfo.numOfPossibleAdventure);
	}

	[Fact]
	public void PromotionReadsTheNextGradesData()
	{
		GameManager gm = TestGame.Load();
		gm.myPlayerInfo.AddGrade(1);
		Assert.Equal(2, gm.myPlayerInfo.grade);
		Assert.Equal(gm.GetGradeData(2).availableWork, gm.myPlayerInfo.availableWorkCount);
		Assert.Equal(gm.GetGradeData(2).promotionPercent, gm.myPlayerInfo.promotionPercent);
	}

	[Fact]
	public void GameOverKeepsMoneyAndUpgradesAndStartsAgainAtTheFirstGrade()
	{
		GameManager gm = TestGame.Load();
		PlayerInfo p = gm.myPlayerInfo;
		p.AddMoney(500);
		p.AddUpgradeWorkCount(2);
		p.AddGrade(3);
		gm.ResetAtGameOver();
		Assert.Equal(1, p.grade);
		Assert.Equal(500, p.money);
		Assert.Equal(2, p.upgradeWorkCount);
		// AddGrade(3) from grade 1 reaches grade 4, and the high score keeps that 4 after the
		// reset.
		Assert.Equal(4, p.highScoreGrade);
	}

	[Fact]
	public void SeverancePayDoublesWithThePurchaseAndTheSubGradeReward()
	{
		GameManager gm = TestGame.Load();
		PlayerInfo p = gm.myPlayerInfo;
		p.AddGrade(2);
		// AddGrade(2) from grade 1 reaches grade 3, so the base pay comes from grade 3's row.
		int pay = gm.GetGradeData(3).severancePay;
		Assert.True(pay > 0);
		Assert.Equal(pay, p.GetMySeverancePay());
		gm.SetBuyDoubleSeverancePay(true);
		Assert.Equal(2 * pay, p.GetMySeverancePay());
		SubGradeData doubling = gm.subGradeDataList.Values.First(d => d.rewardList.ContainsKey((int)eSubGradeRewardType.SeverancePayDouble));
		p.SetSubGrade((eSubGrade)doubling.index);
		// The sub-grade reward adds one more base pay on top of the purchase rather than doubling
		// it again: pay + pay + pay = 3 × pay.
		Assert.Equal(3 * pay, p.GetMySeverancePay());
	}
}
