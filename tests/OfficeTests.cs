/*
 * Exercises the office loop: taking work from seniors, paid rewards, desk taps and HP recharge,
 * juniors, promotion screenings, fever time and class-type promotion bonuses. Tests start an
 * office through InOffice, advance time with Host "wait" commands and compare player info against
 * the screen text. HelpASenior polls until a senior asks and takes their work; Top pulls a single
 * label line out of the screen dump; HelpMaxTime reads a private field by reflection.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The office (GameMain): work from seniors, the desk and HP, juniors, promotion and fever time, entered from the title.
public class OfficeTests : InOffice
{
	// Waits until a senior asks for help and takes the work as a tap on them would.
	Character HelpASenior()
	{
		// Waits up to 25 seconds; if no senior has asked by then, First throws.
		for (int i = 0; i < 25 && !main.characterList.Any(c => c.IsHelpingState()); i++)
			Host.Run("wait 1");
		Character boss = main.characterList.First(c => c.IsHelpingState());
		boss.OnClickCharacter();
		return boss;
	}

	/// <summary>
	/// Reads the private m_helpMaxTime field; if the field is renamed, GetField returns null and
	/// the call throws.
	/// </summary>
	static float HelpMaxTime(Character c) { return (float)typeof(Character).GetField("m_helpMaxTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(c); }

	/// <summary>
	/// Returns the first trimmed screen line containing the label followed by a colon, so it can be
	/// compared with an exact string; First throws if the label is absent.
	/// </summary>
	static string Top(string label) { return Host.Screen().Split('\n').First(l => l.Contains(label + ":")).Trim(); }

	[Fact]
	public void HelpingASeniorPaysMoneyAndExpOnTheTopBar()
	{
		Office();
		Character boss = HelpASenior();
		// Taking the work hides the senior's help sprite and adds one work to the player.
		Assert.False(boss.helpSprite.gameObject.activeSelf);
		Assert.Equal(1, p.currWorkCount);
		// Four seconds finish that work, which clears the count and pays the grade's money and
		// experience.
		Host.Run("wait 4");
		GradeData g = gm.GetGradeData(1);
		Assert.Equal(0, p.currWorkCount);
		Assert.Equal(g.rewardMoney, p.money);
		Assert.Equal(g.rewardExp, p.experience);
		Assert.Equal("moneyLabel: \"" + g.rewardMoney + "\"", Top("moneyLabel"));
		Assert.Equal("exStatusLabel: \"" + g.rewardExp + "/" + g.experience + "\"", Top("exStatusLabel"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void HelpBeyondTheGradesWorkIsRefusedWithTheAlert()
	{
		Office();
		// After 15 seconds more seniors are asking than grade 1 can take, so tapping all eleven
		// characters accepts only availableWork of them and the rest keep asking.
		Host.Run("wait 15");
		int asking = main.characterList.Count(c => c.helpSprite.gameObject.activeInHierarchy);
		int available = gm.GetGradeData(1).availableWork;
		Assert.True(asking > available);
		for (int n = 1; n <= 11; n++)
			Host.Run("click Character#" + n + ".OnClickCharacter");
		Assert.Equal(available, p.currWorkCount);
		Assert.Equal(asking - available, main.characterList.Count(c => c.helpSprite.gameObject.activeInHierarchy));
		Assert.Contains("alertLabel: \"Your desk is full.\"", Host.Screen());
		// The desk-full alert is gone within 1.5 seconds.
		Host.Run("wait 1.5");
		Assert.DoesNotContain("alertLabel", Host.Screen());
	}

	[Fact]
	public void TappingTheOwnDeskCostsHPThatRechargesOverTime()
	{
		Office();
		Host.Run("click Desk#1.OnClickDesk");
		Host.Run("click Desk#1.OnClickDesk");
		Host.Run("click Desk#2.OnClickDesk");	// a senior's desk: nothing
		// Only the two taps on the own desk cost touchHPConsume each; for example maxHP 100 and
		// touchHPConsume 5 would leave 90.
		int hp = p.maxHP - 2 * p.touchHPConsume;
		Assert.Equal(hp, p.hp);
		Assert.Equal("hpStatusLabel: \"" + hp + "/" + p.maxHP + "\"", Top("hpStatusLabel"));
		// One charge period plus a 0.2 second margin adds exactly hpChargeQuantity; ten seconds
		// more refill to maxHP without passing it.
		Host.Run("wait " + (p.hpChargingTime + 0.2f));
		Assert.Equal(hp + p.hpChargeQuantity, p.hp);
		Host.Run("wait 10");
		Assert.Equal(p.maxHP, p.hp);
		Assert.Equal("hpStatusLabel: \"" + p.maxHP + "/" + p.maxHP + "\"", Top("hpStatusLabel"));
	}

	[Fact]
	public void JuniorsSleepAreWokenToWorkAndArePushedFromGradeSix()
	{
		Office(5);
		Host.Run("wait 3");
		Character junior = main.characterList.First(c => c.sleepSprite.gameObject.activeInHierarchy);
		// Desks are indexed by grade minus one, so a grade-2 junior uses deskList[1].
		Desk desk = main.deskList[(int)junior.grade - 1];
		junior.OnClickCharacter();
		Assert.False(junior.sleepSprite.gameObject.activeSelf);
		// Waking a junior puts 3 work on their desk and costs the player lowRankMinusHPAtAddWork
		// HP.
		Assert.Equal(3, desk.m_workCount);
		int hp = p.maxHP - gm.GetGradeData(junior.grade).lowRankMinusHPAtAddWork;
		Assert.Equal(hp, p.hp);
		junior.OnClickCharacter();	// grade 5: pressing a working junior does nothing
		Assert.Equal(3, desk.m_workCount);
		Assert.Equal(hp, p.hp);

		// Promoting to grade 6 through the upgrade button lets a tap push a working junior: one
		// work leaves the desk, the player gains 1 gold, pays lowRankTouchHPConsume HP and the
		// fire effect shows.
		Host.Run("click GameMain.OnClickUpgradeGrade");
		Host.Run("click PromotionSuccessPopup.Close");
		Assert.Equal(6, p.grade);
		int money = p.money;
		junior.OnClickCharacter();
		Assert.Equal(2, desk.m_workCount);
		Assert.Equal(money + 1, p.money);
		Assert.Equal(hp - gm.GetGradeData(junior.grade).lowRankTouchHPConsume, p.hp);
		Assert.True(junior.fireEffectSprite.gameObject.activeSelf);
		Host.Run("wait 3.2");	// the junior works on alone, unpaid
		Assert.Equal(1, desk.m_workCount);
		Host.Run("wait 6.5");	// and falls asleep again when the work is done
		Assert.Equal(0, desk.m_workCount);
		Assert.True(junior.sleepSprite.gameObject.activeSelf);
		// The junior's own finished work pays nothing.
		Assert.Equal(money + 1, p.money);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void FullExpAndAPassedScreeningPromoteToTheNextDesk()
	{
		Office();
		// One experience short of the grade's bar, so the next helped work completes it; 100
		// percent makes the screening pass.
		p.AddExp(gm.GetGradeData(1).experience - 1);
		p.SetPromotionPercent(100);
		HelpASenior();
		Host.Run("wait 4");
		// The screening starts once that work is done, and its result comes in the following seven
		// seconds.
		Assert.Contains("standByLabel: \"Reviewing your promotion\"", Host.Screen());
		Host.Run("wait 7");
		Assert.Equal(2, p.grade);
		Assert.Equal(2, p.highScoreGrade);	// unlocks the grade in the collection
		// The player moves to the grade-2 seat, index 1 of charPosArr.
		Assert.Equal(gm.charPosArr[1], main.myCharcter.transform.localPosition);
		Assert.Equal(0, p.experience);
		Assert.Contains("titleLabel: \"Promoted\"", Host.Screen());
		Host.Run("click PromotionSuccessPopup.Close");
		Assert.Equal("gradeLabel: \"" + p.GetMyGradeName() + "\"", Top("gradeLabel"));
		// The colleague at index 1 is hidden while the one at index 0 stays.
		Assert.False(main.characterList[1].gameObject.activeSelf);
		Assert.True(main.characterList[0].gameObject.activeSelf);
		// The new grade is saved under the "grade" key.
		Assert.Equal(2, EncryptedPlayerPrefs.GetInt("grade", 0));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void FailedScreeningsCountUpAndEndTheGameAtTheLimit()
	{
		Office(3);
		int limit = gm.etcData.promotionFailCount;
		for (int fail = 1; fail <= limit; fail++)
		{
			// Each round fills experience to the grade-3 bar and sets the chance to 0, so every
			// screening fails.
			p.AddExp(gm.GetGradeData(3).experience - p.experience);
			p.SetPromotionPercent(0);
			HelpASenior();
			Host.Run("wait 8");
			if (fail < limit)
			{
				Assert.Equal(fail, p.promotionFailCount);
				// After a failure the chance returns to the grade's base promotionPercent.
				Assert.Equal(gm.GetGradeData(3).promotionPercent, p.promotionPercent);
				Assert.Contains("titleLabel: \"Promotion failed\"", Host.Screen());
				Host.Run("click PromotionFailPopup.Close");
			}
		}
		Assert.True(gm.isGameEnd);
		// Reaching the limit ends the game and the player's grade is back at 1.
		Assert.Equal(1, p.grade);
		Host.Run("wait 15");
		Assert.Contains("titleLabel: \"Passed over\"", Host.Screen());
	}

	[Fact]
	public void FeverTimeBringsTheEmployerAndEndsWhenHeLeaves()
	{
		Office(2);
		p.FinishWork(8);	// the ninth finished work starts the first fever time
		HelpASenior();
		Host.Run("wait 4");
		Assert.Contains("subTitleLabel: \"Fever time\"", Host.Screen());
		Character junior = main.characterList[0];
		junior.ChangeEventStroyState(9);	// a junior's question, open when fever time starts
		// Closing the tutorial lets fever time go on; six seconds later the employer has arrived
		// and the music has changed.
		Host.Run("click TutorialPopup.Close");
		Host.Run("wait 6");
		Assert.True(gm.isFeverTime);
		string screen = Host.Screen();
		Assert.Contains("m_text: \"The boss is coming!\"", screen);
		Assert.Contains("EmployerCharacter:", screen);
		Assert.Contains("music: StartMenuBGM", screen);
		int hp = p.hp;
		Host.Run("click Desk#1.OnClickDesk");	// no HP cost in fever time
		Assert.Equal(hp, p.hp);
		Host.Run("wait 6");
		// Six seconds later the employer shows a line of text.
		Assert.Matches("EmployerCharacter: .*\n +m_text: \"", Host.Screen());
		p.AddMinusHelpMaxTime(1);	// the Work list's help-wait row
		Host.Run("wait 14");
		Assert.False(gm.isFeverTime);
		// After fever time every character's help wait is its grade's helpMaxTime less the one
		// second added above.
		Assert.All(main.characterList, c => Assert.Equal(gm.GetGradeData(c.grade).helpMaxTime - 1, HelpMaxTime(c)));
		Assert.False(main.employerChar.gameObject.activeSelf);
		// The question opened earlier on the junior is no longer shown.
		Assert.False(junior.eventSprite.gameObject.activeSelf);	// fever time closed the question
		Assert.Contains("music: GameMainBGM", Host.Screen());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ClassTypeRaisesThePromotionPercentAfterAScreening()
	{
		GameManager g = TestGame.Load();
		// Owning a car, marrying, owning a house and reaching HighClass each add one step; three
		// good icons make the class HighClass here.
		int step = g.etcData.addPromotionPercentAtClassType;
		Assert.Equal(0, g.GetTotalAddPromotionPercentAtClassType());
		g.SetHaveCar(true);
		Assert.Equal(step, g.GetTotalAddPromotionPercentAtClassType());
		g.SetGetMarried(true);
		Assert.Equal(2 * step, g.GetTotalAddPromotionPercentAtClassType());
		g.SetHaveHouse(true);
		Assert.Equal(3 * step, g.GetTotalAddPromotionPercentAtClassType());
		g.AddGoodIcon(3);
		Assert.Equal(eCharacterClassType.HighClass, g.GetCharacterClassType());
		Assert.Equal(4 * step, g.GetTotalAddPromotionPercentAtClassType());
		// Resetting sets the chance to the grade-1 base plus the whole class-type bonus.
		g.myPlayerInfo.ResetPromotionPercent();
		Assert.Equal(g.GetGradeData(1).promotionPercent + 4 * step, g.myPlayerInfo.promotionPercent);
	}
}
