/*
 * Holds one player's progress and turns game events into changes to it, reading tables and flags
 * from the GameManager singleton. The constructor stores the saved values, sets the bases of the
 * upgrade-derived stats, and then replays the bought rows of each upgrade table from index 1 up to
 * the saved count, adding each row's value through the same Add methods a purchase uses. Grade
 * changes and game over recompute the desk size and the promotion percent from the current grade,
 * so grade must be set before either is read. Money and exp rewards are a desk's per-work reward
 * plus the upgrade and sub-grade bonuses, multiplied by the amount of work.
 */
using System;
using I2.Loc;

/// <summary>
/// The player's state. The saved values come in through the constructor; the values the upgrades
/// give (max HP, HP per charge, work abilities, salary and exp bonuses) are not saved and are
/// rebuilt here from the bought upgrade rows.
/// </summary>
public class PlayerInfo
{
	// HP given per charge tick before upgrades (time away charges 1 HP a second as well).
	private const int HP_CHARGE_QUANTITY = 1;

	/// <summary>
	/// Raised by one on each game over and by AddLevel, and never reset in this class.
	/// </summary>
	public int level { get; private set; }
	public int grade { get; private set; }
	public int money { get; private set; }
	/// <summary>
	/// Set only through SetHighMoney, which stores the value it is given without comparing it with
	/// money.
	/// </summary>
	public int highMoney { get; private set; }
	public int experience { get; private set; }
	public int hp { get; private set; }
	public int maxHP { get; private set; }
	public float hpChargingTime { get; private set; }
	public int hpChargeQuantity { get; private set; }
	public int currWorkCount { get; private set; }
	public int workSpeed { get; private set; }
	/// <summary>
	/// Taken from GradeData.availableWork for the current grade on each grade change and on game
	/// over.
	/// </summary>
	public int availableWorkCount { get; private set; }
	public int totalWorkCount { get; private set; }
	public int processingWorkCount { get; private set; }
	public int numOfPossibleAdventure { get; private set; }
	/// <summary>
	/// MinusPromotionPercent keeps this at 0 or above, but Add and Set apply no cap.
	/// </summary>
	public float promotionPercent { get; private set; }
	public float increasedPromotionPercent { get; private set; }
	public int upgradeAdventureCount { get; private set; }
	public int upgradeWorkCount { get; private set; }
	public int upgradeTalingCount { get; private set; }
	public int upgradeHPCount { get; private set; }
	public int upgradeLeaderShipCount { get; private set; }
	/// <summary>
	/// Only ever raised, in AddGrade, and game over keeps it.
	/// </summary>
	public int highScoreGrade { get; private set; }
	public int touchHPConsume { get; private set; }
	public int promotionFailCount { get; private set; }
	public int positiveAnswerCount { get; private set; }
	public int totalPositiveAnswerCount { get; private set; }
	public int negativeAnswerCount { get; private set; }
	public int totalNegativeAnswerCount { get; private set; }
	public int minusHelpMaxTime { get; private set; }
	public int interviewFailCount { get; private set; }
	public int retirementCount { get; private set; }
	public int adventureCount { get; private set; }
	public int partTimeJobCount { get; private set; }
	public int totalAdventureSuccessCount { get; private set; }
	public int totalAdventureFailCount { get; private set; }
	public eSubGrade subGrade { get; private set; }

	// From the upgrades.
	public int workAbility { get; private set; }
	/// <summary>
	/// Has no base value: it starts at 0 and comes only from UpgradeTouchWorkAbility rows.
	/// </summary>
	public int touchWorkAbility { get; private set; }
	public int upgradeAddMoney { get; private set; }
	public int upgradeAddExp { get; private set; }
	public int upgradeLowRankWorkAbility { get; private set; }
	public int upgradeLowRankAddMoney { get; private set; }
	public int upgradeLowRankAddExp { get; private set; }

	/// <summary>
	/// subGrade arrives as an int and is cast to eSubGrade without a check, so a number outside the
	/// enum is kept as it is.
	/// </summary>
	public PlayerInfo(int level, int grade, int money, int highMoney, int experience,
	                  int hp, float hpChargingTime, int currWorkCount, int workSpeed, int availableWorkCount, int totalWorkCount, int processingWorkCount, int numOfPossibleAdventure,
	                  float promotionPercent, float increasedPromotionPercent, int upgradeAdventureCount, int upgradeWorkCount, int upgradeTalingCount, int upgradeHPCount, int upgradeLeaderShipCount,
	                  int highScoreGrade, int touchHPConsume, int promotionFailCount,
	                  int positiveAnswerCount, int totalPositiveAnswerCount, int negativeAnswerCount, int totalNegativeAnswerCount, int minusHelpMaxTime, int interviewFailCount,
	                  int retirementCount, int adventureCount, int partTimeJobCount, int totalAdventureSuccessCount, int totalAdventureFailCount,
	                  int subGrade)
	{
		this.level = level;
		this.grade = grade;
		this.money = money;
		this.highMoney = highMoney;
		this.experience = experience;
		// hp is kept as saved and is not clamped to the maxHP rebuilt below.
		this.hp = hp;
		this.hpChargingTime = hpChargingTime;
		this.currWorkCount = currWorkCount;
		this.workSpeed = workSpeed;
		this.availableWorkCount = availableWorkCount;
		this.totalWorkCount = totalWorkCount;
		this.processingWorkCount = processingWorkCount;
		this.numOfPossibleAdventure = numOfPossibleAdventure;
		this.promotionPercent = promotionPercent;
		this.increasedPromotionPercent = increasedPromotionPercent;
		this.upgradeAdventureCount = upgradeAdventureCount;
		this.upgradeWorkCount = upgradeWorkCount;
		this.upgradeTalingCount = upgradeTalingCount;
		this.upgradeHPCount = upgradeHPCount;
		this.upgradeLeaderShipCount = upgradeLeaderShipCount;
		this.highScoreGrade = highScoreGrade;
		this.touchHPConsume = touchHPConsume;
		this.promotionFailCount = promotionFailCount;
		this.positiveAnswerCount = positiveAnswerCount;
		this.totalPositiveAnswerCount = totalPositiveAnswerCount;
		this.negativeAnswerCount = negativeAnswerCount;
		this.totalNegativeAnswerCount = totalNegativeAnswerCount;
		this.minusHelpMaxTime = minusHelpMaxTime;
		this.interviewFailCount = interviewFailCount;
		this.retirementCount = retirementCount;
		this.adventureCount = adventureCount;
		this.partTimeJobCount = partTimeJobCount;
		this.totalAdventureSuccessCount = totalAdventureSuccessCount;
		this.totalAdventureFailCount = totalAdventureFailCount;
		this.subGrade = (eSubGrade)subGrade;

		// The bought rows are replayed as their purchase applied them. The promotion percent and
		// minusHelpMaxTime are saved already and are left alone.
		GameManager gm = Singleton<GameManager>.instance;
		// The bases must be set before the loops, because the Add methods only add to the current
		// value.
		maxHP = gm.initPlayerData.hp;
		hpChargeQuantity = HP_CHARGE_QUANTITY;
		workAbility = gm.initPlayerData.workAbility;

		// Row i is the i-th bought step. For example, with upgradeWorkCount 3, where rows 1 and 3
		// are UpgradeWorkAbility rows giving 2 each, workAbility ends at the initial value plus 4.
		// The loop stops at the first index with no row.
		for(int i = 1; i <= upgradeWorkCount; i++)
		{
			UpgradeWorkData data = gm.GetUpgradeWorkData(i);
			if(data == null)
				break;
			// Rows of any other type add nothing here; reducedHelpMaxTime is not read, because
			// minusHelpMaxTime is saved directly.
			if((eUpgradeWorkType)data.type == eUpgradeWorkType.UpgradeWorkAbility)
				AddWorkAbility(data.upgradeWorkAbility);
			else if((eUpgradeWorkType)data.type == eUpgradeWorkType.UpgradeTouchWorkAbility)
				AddTouchWorkAbility(data.upgradeTouchWorkAbility);
		}

		for(int i = 1; i <= upgradeTalingCount; i++)
		{
			UpgradeTalkingData data = gm.GetUpgradeTalkingData(i);
			if(data == null)
				break;
			// UpgradePromotionPercent rows are skipped here and counted by GetBasePromotionPercent
			// instead.
			if((eUpgradeTalkingType)data.type == eUpgradeTalkingType.UpgradeAddSalary)
				AddUpgradeAddMoney(data.upgradeAddMoney);
			else if((eUpgradeTalkingType)data.type == eUpgradeTalkingType.UpgradeAddExp)
				AddUpgradeAddExp(data.upgradeAddExp);
			else if((eUpgradeTalkingType)data.type == eUpgradeTalkingType.UpgradeLowRankWorkAbility)
				AddUpgradeLowRankWorkAbility(data.upgradeLowRankWorkAbility);
		}

		for(int i = 1; i <= upgradeHPCount; i++)
		{
			UpgradeHPData data = gm.GetUpgradeHPData(i);
			if(data == null)
				break;
			if((eUpgradeHPType)data.type == eUpgradeHPType.UpgradeHP)
				AddMaxHP(data.upgradeHP);
			else if((eUpgradeHPType)data.type == eUpgradeHPType.UpgradeHPChargeQuantity)
				AddHPChargeQuantity(data.upgradeHPChargeQuantity);
		}

		for(int i = 1; i <= upgradeLeaderShipCount; i++)
		{
			UpgradeLeaderShipData data = gm.GetUpgradeLeaderShipData(i);
			if(data == null)
				break;
			// Leadership rows can raise maxHP too, so max HP is the initial HP plus the HP rows of
			// both tables.
			if((eUpgradeLeaderShipType)data.type == eUpgradeLeaderShipType.UpgradeHP)
				AddMaxHP(data.upgradeLeaderShipHP);
			else if((eUpgradeLeaderShipType)data.type == eUpgradeLeaderShipType.UpgradeLowRankMoney)
				AddUpgradeLowRankAddMoney(data.upgradeLeaderShipMoney);
			else if((eUpgradeLeaderShipType)data.type == eUpgradeLeaderShipType.UpgradeLowRankExp)
				AddUpgradeLowRankAddExp(data.upgradeLeaderShipExp);
		}
	}

	#region Grade
	public string GetMyGradeName()
	{
		// Sub-grade names follow the grade names: GradeName13 and on.
		int index = (subGrade != eSubGrade.None) ? (int)subGrade : grade;
		// For example, grade 5 with no sub-grade looks up "GradeName05", because the format pads
		// to two digits.
		return LocalizationManager.GetTermTranslation(string.Format("GradeName{0:00}", index));
	}

	public int GetMySeverancePay()
	{
		// Doubled by the shop's double severance and again by a sub-grade with SeverancePayDouble.
		GameManager gm = Singleton<GameManager>.instance;
		// times is a count, not a product: with both bonuses it is 3, so a severancePay of 1000
		// pays 3000.
		int times = 1;
		if(gm.buyDoubleSeverancePay)
			times++;
		if(HasSubGradeReward(eSubGradeRewardType.SeverancePayDouble))
			times++;

		return gm.GetGradeData(grade).severancePay * times;
	}

	public void AddGrade(int v)
	{
		// The work on the desk moves with the player, so currWorkCount stays.
		grade += v;
		if(grade > highScoreGrade)
			highScoreGrade = grade;

		// These read the new grade, so they must follow the change above; promotionPercent is
		// rebuilt from the new base, which drops whatever Add or Set gave it before.
		availableWorkCount = Singleton<GameManager>.instance.GetGradeData(grade).availableWork;
		promotionPercent = GetBasePromotionPercent();
		promotionFailCount = 0;
		// No salary lasts until the promotion.
		Singleton<GameManager>.instance.SetIsNoMoneyToPromotion(false);
	}

	public void SetSubGrade(eSubGrade s)
	{
		subGrade = s;
	}

	public void ResetAtGameOver()
	{
		// Money, the best grade, the upgrades and the lifetime counts stay for the next life.
		InitPlayerData init = Singleton<GameManager>.instance.initPlayerData;
		// level counts lives: it rises here while most per-life values return to the initial data.
		level++;
		retirementCount++;

		grade = init.grade;
		subGrade = eSubGrade.None;
		experience = init.experience;
		// hp refills to the upgrade-built maxHP, which game over keeps.
		hp = maxHP;
		currWorkCount = 0;
		processingWorkCount = 0;
		// grade is reset above first, because both the desk size and the base promotion percent
		// read it.
		availableWorkCount = Singleton<GameManager>.instance.GetGradeData(grade).availableWork;
		promotionPercent = GetBasePromotionPercent();
		// These three per-life counts come from the initial data, and their lifetime totals are
		// left alone.
		promotionFailCount = init.promotionFailCount;
		positiveAnswerCount = init.positiveAnswerCount;
		negativeAnswerCount = init.negativeAnswerCount;
	}
	#endregion

	#region Promotion
	public void AddPromotionPercent(float v)
	{
		promotionPercent += v;
	}

	public void MinusPromotionPercent(float v)
	{
		promotionPercent = Math.Max(0f, promotionPercent - v);
	}

	public void SetPromotionPercent(float v)
	{
		promotionPercent = v;
	}

	public void ResetPromotionPercent()
	{
		// Drops every temporary change made by Add, Minus or Set and returns to the grade's base
		// with the lasting bonuses.
		promotionPercent = GetBasePromotionPercent();
	}

	public void AddPromotionFailCount()
	{
		promotionFailCount++;
	}

	public void ResetPromotionFailCount()
	{
		promotionFailCount = 0;
	}

	// The grade's percent with the lasting bonuses: increasedPromotionPercent, the bought talking
	// rows and the class bonus.
	float GetBasePromotionPercent()
	{
		GameManager gm = Singleton<GameManager>.instance;
		// For example, a grade percent of 30, increasedPromotionPercent of 5, a class bonus of 2
		// and one bought UpgradePromotionPercent row of 1.5 give 38.5.
		float percent = gm.GetGradeData(grade).promotionPercent + increasedPromotionPercent + gm.GetTotalAddPromotionPercentAtClassType();
		// Unlike the constructor's replay, a missing row is skipped rather than ending the loop,
		// and later rows are still checked.
		for(int i = 1; i <= upgradeTalingCount; i++)
		{
			UpgradeTalkingData data = gm.GetUpgradeTalkingData(i);
			if(data != null && (eUpgradeTalkingType)data.type == eUpgradeTalkingType.UpgradePromotionPercent)
				percent += data.upgradePromotionPercent;
		}
		return percent;
	}
	#endregion

	#region Money & Exp
	public void AddMoney(int v)
	{
		money += v;
	}

	public void MinusMoney(int v)
	{
		// Floors at 0, so a cost larger than money leaves 0 rather than a negative balance.
		money = Math.Max(0, money - v);
	}

	public void SetHighMoney(int v)
	{
		highMoney = v;
	}

	public void AddExp(int v)
	{
		experience += v;
	}

	public void ResetExp()
	{
		// Sets experience to 0, not to initPlayerData.experience as game over does.
		experience = 0;
	}

	public int GetCalculateMoney(int workCount, int rewardMoney)
	{
		// No salary until the promotion.
		if(Singleton<GameManager>.instance.isNoMoneyToPromotion)
			return 0;

		// Bonuses are added per piece of work: with rewardMoney 100, upgradeAddMoney 20 and a
		// RewardMoneyUp reward of 30, 4 pieces pay (100 + 20 + 30) * 4 = 600.
		int perWork = rewardMoney + upgradeAddMoney;
		// The reward value is a float cast to int, so 30.7 adds 30.
		if(HasSubGradeReward(eSubGradeRewardType.RewardMoneyUp))
			perWork += (int)Singleton<GameManager>.instance.GetCurrSubGradeData().rewardList[(int)eSubGradeRewardType.RewardMoneyUp];

		return perWork * workCount;
	}

	public int GetCalculateExp(int workCount, int rewardExp)
	{
		// Exp gets no sub-grade bonus and is paid even while salary is not: rewardExp 10,
		// upgradeAddExp 2 and 3 pieces give 36.
		return (rewardExp + upgradeAddExp) * workCount;
	}

	bool HasSubGradeReward(eSubGradeRewardType type)
	{
		// Only whether the reward's key is in the sub-grade's rewardList counts here, and a
		// sub-grade with no data row has no rewards.
		if(subGrade == eSubGrade.None)
			return false;

		SubGradeData data = Singleton<GameManager>.instance.GetSubGradeData(subGrade);
		return data != null && data.rewardList.ContainsKey((int)type);
	}
	#endregion

	#region HP
	public void ResetHP()
	{
		hp = maxHP;
	}

	public void AddHP(int v)
	{
		// Capped at maxHP: hp 95 plus 10 with maxHP 100 gives 100.
		hp = Math.Min(maxHP, hp + v);
	}

	public void MinusHP(int v)
	{
		hp = Math.Max(0, hp - v);
	}

	public void AddMaxHP(int v)
	{
		// Raises only the ceiling; hp itself stays as it is until AddHP or ResetHP.
		maxHP += v;
	}

	public void AddHPChargeQuantity(int v)
	{
		hpChargeQuantity += v;
	}
	#endregion

	#region Work
	// Work taken from a boss onto the player's desk.
	public void AddWork(int v)
	{
		// The amount is not checked against availableWorkCount here.
		currWorkCount += v;
	}

	// Work done at the player's desk (called at Desk.cs).
	public void FinishWork(int v)
	{
		// Finished work leaves the desk but is counted in full: with 2 on the desk and v of 3,
		// currWorkCount becomes 0 while processingWorkCount and totalWorkCount each grow by 3.
		currWorkCount = Math.Max(0, currWorkCount - v);
		processingWorkCount += v;
		totalWorkCount += v;
	}
	#endregion

	#region Adventure
	public void AddNumOfPossibleAdventure(int v)
	{
		numOfPossibleAdventure += v;
	}

	public void MinusNumOfPossibleAdventure(int v)
	{
		// There is no lower bound here, unlike MinusMoney and MinusHP, so a v above the count
		// leaves it negative.
		numOfPossibleAdventure -= v;
	}

	public void ResetNumOfPossibleAdventure()
	{
		// Returns to the initial data's number; ResetAtGameOver does not call this.
		numOfPossibleAdventure = Singleton<GameManager>.instance.initPlayerData.numOfPossibleAdventure;
	}
	#endregion

	#region Counters
	public void AddLevel(int v)
	{
		level += v;
	}

	public void AddInterviewFailCount(int v)
	{
		interviewFailCount += v;
	}

	public void AddRetirementCount(int v)
	{
		retirementCount += v;
	}

	public void AddAdventureCount(int v)
	{
		adventureCount += v;
	}

	public void AddPartTimeJobCount(int v)
	{
		partTimeJobCount += v;
	}

	public void AddTotalAdventureSuccessCount(int v)
	{
		totalAdventureSuccessCount += v;
	}

	public void AddTotalAdventureFailCount(int v)
	{
		totalAdventureFailCount += v;
	}

	public void AddPositiveAnswerCount()
	{
		// The per-life count and the lifetime total move together, but game over resets only the
		// first.
		positiveAnswerCount++;
		totalPositiveAnswerCount++;
	}

	public void AddNegativeAnswerCount()
	{
		negativeAnswerCount++;
		totalNegativeAnswerCount++;
	}

	public void ResetNegativeAnswerCount()
	{
		negativeAnswerCount = 0;
	}
	#endregion

	#region Upgrades
	public void AddUpgradeAdventureCount(int v)
	{
		// The upgrade counts only record how many rows were bought; each row's stat is added by
		// its own Add method, and the constructor replays both on load.
		upgradeAdventureCount += v;
	}

	public void AddUpgradeWorkCount(int v)
	{
		upgradeWorkCount += v;
	}

	public void AddUpgradeTalkingCount(int v)
	{
		// A newly bought UpgradePromotionPercent row only affects promotionPercent once
		// ResetPromotionPercent, AddGrade or ResetAtGameOver rebuilds it.
		upgradeTalingCount += v;
	}

	public void AddUpgradeHPCount(int v)
	{
		upgradeHPCount += v;
	}

	public void AddLeaderShipCount(int v)
	{
		upgradeLeaderShipCount += v;
	}

	public void AddWorkAbility(int v)
	{
		workAbility += v;
	}

	public void AddTouchWorkAbility(int v)
	{
		touchWorkAbility += v;
	}

	public void AddMinusHelpMaxTime(int v)
	{
		// minusHelpMaxTime is saved and passed in, so unlike the other upgrade values it is not
		// rebuilt on load.
		minusHelpMaxTime += v;
	}

	public void AddUpgradeAddMoney(int v)
	{
		upgradeAddMoney += v;
	}

	public void AddUpgradeAddExp(int v)
	{
		upgradeAddExp += v;
	}

	public void AddUpgradeLowRankWorkAbility(int v)
	{
		// The low-rank values are only stored here; this class's own reward sums do not use them.
		upgradeLowRankWorkAbility += v;
	}

	public void AddUpgradeLowRankAddMoney(int v)
	{
		upgradeLowRankAddMoney += v;
	}

	public void AddUpgradeLowRankAddExp(int v)
	{
		upgradeLowRankAddExp += v;
	}
	#endregion
}
