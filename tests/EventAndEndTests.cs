/*
 * Drives event-story questions, hidden sub-grades, the game end, its result screen and voluntary
 * retirement through the office set up by InOffice (gm, p, main, Office). Ask puts a chosen story
 * on either the player's own character or a randomly chosen colleague and taps it, using Callback
 * to bind main's ShowEventStory as the tap handler. EndAndRestart waits for the result popup and
 * goes past the double-severance offer. Each test reads results from the player info, the game
 * manager flags and the text dump from Host.Screen, and ends by checking that the engine logged no
 * errors.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Event stories, hidden sub-grades, the game end with its result, and voluntary retirement, entered from the title.
public class EventAndEndTests : InOffice
{
	// The given story is asked as GameMain.StartEventStory asks a random one, and the player taps the "?".
	void Ask(int story)
	{
		EventStoryData d = gm.GetEventStoryData(story);
		// The questioner is chosen from the story's rank type relative to the player's current
		// grade, before deciding who shows the question.
		d.SetRandomQuestioner((eRankType)d.rankType, p.grade);
		// An Equal-rank question is shown and tapped on the player's own character; any other rank
		// goes on the chosen colleague.
		if (d.rankType == (int)eRankType.Equal)
		{
			main.myCharcter.ChangeEventStroyState(story);
			main.myCharcter.SetClickEventStoryCallback(Callback<MyCharacter.ClickEventStoryCallback>());
			Host.Run("click MyCharacter.OnClickEventStory");
		}
		else
		{
			// randomQuestioner is 1-based, so questioner 1 maps to characterList[0].
			Character c = main.characterList[d.randomQuestioner - 1];
			c.ChangeEventStroyState(story);
			// The callback is set before the tap so that the tap opens the story popup.
			c.SetClickEventStoryCallback(Callback<Character.ClickEventStoryCallback>());
			c.OnClickCharacter();
		}
		// An open question popup must pause the game.
		Assert.True(gm.isGamePause);
		Assert.Contains("EventStoryPopup(Clone)", Host.Screen());
	}

	T Callback<T>() where T : Delegate
	{
		// Binds main's ShowEventStory to either delegate type by name; Delegate.CreateDelegate
		// throws if the method's signature does not match T.
		return (T)Delegate.CreateDelegate(typeof(T), main, "ShowEventStory");
	}

	// Runs the end sequence out, then restarts past the double-severance offer.
	static void EndAndRestart()
	{
		// Polls at most 30 one-second waits and stops as soon as a ResultPopup appears.
		for (int i = 0; i < 30 && !Host.Screen().Contains("ResultPopup"); i++) Host.Run("wait 1");
		// The first restart tap only shows the double-severance offer; closing it and tapping
		// restart again goes on to the next scene.
		Host.Run("click ResultPopup.OnClickReStart");
		Assert.Contains("Double severance", Host.Screen());
		Host.Run("click CommonPopup.Close");
		Host.Run("click ResultPopup.OnClickReStart");
	}

	[Fact]
	public void AcceptedQuestionPaysItsRewardsAndTheGameGoesOn()
	{
		Office();
		int hp = p.hp;
		Ask(2);	// Weekend work: +100 gold, -20 HP
		Assert.Contains("\"Weekend work\"", Host.Screen());
		Host.Run("click EventStoryPopup.OnClickOk");
		Assert.Contains("\"Accepted\"", Host.Screen());
		Host.Run("click CommonPopup.Close");
		// The office starts with no money, so the balance equals the reward.
		Assert.Equal(100, p.money);
		Assert.Equal(hp - 20, p.hp);
		// Accepting counts as one positive answer.
		Assert.Equal(1, p.positiveAnswerCount);
		Assert.False(gm.isGamePause);
		Assert.Contains("moneyLabel: \"100\"", Host.Screen());
		Assert.DoesNotContain("EventStoryPopup", Host.Screen());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void RefusedQuestionCostsItsPenaltyAndTheGameGoesOn()
	{
		Office();
		float percent = p.promotionPercent;
		Ask(1);	// Overtime: refusing costs 5% promotion chance
		Host.Run("click EventStoryPopup.OnClickCancel");
		Assert.Contains("\"Refused\"", Host.Screen());
		Assert.Contains("Promotion chance -5%", Host.Screen());
		Host.Run("click CommonPopup.Close");
		Assert.Equal(percent - 5, p.promotionPercent);
		Assert.Equal(1, p.negativeAnswerCount);
		Assert.False(gm.isGamePause);
		Assert.DoesNotContain("EventStoryPopup", Host.Screen());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void OkWithoutTheMoneyShowsTheAlertUntilThePlayerCanPay()
	{
		Office();
		Ask(7);	// Lottery: costs 10 gold
		// The alert is hidden until OK is tapped without enough money.
		Assert.DoesNotContain("Not enough money", Host.Screen());
		Host.Run("click EventStoryPopup.OnClickOk");
		Assert.Contains("buttonOkAlertLabel: \"Not enough money\"", Host.Screen());
		Assert.DoesNotContain("Accepted", Host.Screen());
		Assert.Equal(0, p.money);
		// The alert is gone within 2.1 seconds while the popup stays open.
		Host.Run("wait 2.1");
		Assert.DoesNotContain("Not enough money", Host.Screen());
		// Topping up exactly the 10-gold cost lets the same OK succeed.
		p.AddMoney(10);
		Host.Run("click EventStoryPopup.OnClickOk");
		Assert.Contains("\"Accepted\"", Host.Screen());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void SecondAcceptedPeerQuestionCanMakeTheSeniorAnAngel()
	{
		// At grade 4 question 7 comes from a peer.
		Office(4);
		// A 100 percent chance makes the Angel roll certain, so the outcome does not depend on
		// chance.
		gm.GetSubGradeData(eSubGrade.Angel).percent = 100;
		// 100 gold covers both 10-gold lottery costs.
		p.AddMoney(100);
		float percent = p.promotionPercent;
		int pay = p.GetMySeverancePay();
		for (int i = 0; i < 2; i++)
		{
			Assert.Equal(eSubGrade.None, p.subGrade);
			Ask(7);	// a peer's (Equal) question; Angel rolls on every second accept
			Host.Run("click EventStoryPopup.OnClickOk");
			Host.Run("click CommonPopup.Close");
		}
		Assert.Contains("\"Hidden promotion\"", Host.Screen());
		Assert.True(gm.isGamePause);
		Host.Run("click PromotionSuccessPopup.Close");
		Assert.Equal(eSubGrade.Angel, p.subGrade);
		Assert.True(gm.GetMySubGrade((int)eSubGrade.Angel));
		// Becoming an Angel adds 10 to the promotion chance and doubles the severance pay.
		Assert.Equal(percent + 10, p.promotionPercent);
		Assert.Equal(2 * pay, p.GetMySeverancePay());
		Assert.Contains("gradeLabel: \"Angel\"", Host.Screen());
		Assert.False(gm.isGamePause);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void GameEndPaysSeveranceShowsTheResultAndRestartsInTheNextScene()
	{
		Office();
		// The end type is used directly as the retirement index; a survival chance of 0 makes the
		// roll end the game.
		gm.ChangeRetirementPercent((int)eGameEndType.EarlyLeaveWork, 0);
		int pay = p.GetMySeverancePay();
		Host.Run("back");	// going home early: the roll ends the game
		Assert.True(gm.isGameEnd);
		// The severance pay is paid out at once, so the money equals it.
		Assert.Equal(pay, p.money);
		GameEndPopup end = TestGame.Newest<GameEndPopup>();
		Host.Run("wait 3.5");
		// At 3.5 seconds a skip changes nothing; after one more second it shows the fifth end text
		// fully opaque.
		end.OnClickSkip();	// too early: the fill panel is still running
		Assert.False(end.endTextList[4].gameObject.activeSelf);
		Host.Run("wait 1");
		end.OnClickSkip();
		Assert.True(end.endTextList[4].gameObject.activeSelf);
		Assert.Equal(1f, end.endTextList[4].color.a);
		Host.Run("wait 0.1");
		string result = Host.Screen();
		Assert.Contains("ResultPopup(Clone)", result);
		Assert.Contains("Severance pay: " + pay, result);
		// Each ending raises its own survival chance, here from 0 to 5 percent.
		Assert.Contains("Survival chance: 0% -> 5%", result);
		Assert.Equal(5f, gm.GetRetirementPercent((int)eGameEndType.EarlyLeaveWork));
		EndAndRestart();
		// Restarting after a game end loads the Loading scene, and after 8 seconds the Opening
		// object exists and the game is neither ended nor paused.
		Assert.Equal((int)eSceneType.Loading, Application.loadedLevel);
		Host.Run("wait 8");
		Assert.NotNull(GameObject.Find("Opening"));
		Assert.False(gm.isGameEnd || gm.isGamePause);
		// The ending counts one retirement.
		Assert.Equal(1, p.retirementCount);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void PresidentMayDismissTheRetirementPromptOrRetireToTheTitle()
	{
		Office(12);
		gm.ChangeRetirementPercent((int)eGameEndType.EarlyLeaveWork, 0);
		Host.Run("back");	// the early-leave roll is skipped at the top
		// At 100 percent survival the roll is passed and a "Go home" prompt appears instead;
		// closing it keeps the game running.
		gm.ChangeRetirementPercent((int)eGameEndType.EarlyLeaveWork, 100);
		Host.Run("back");
		Assert.Contains("\"Go home\"", Host.Screen());
		Host.Run("click CommonPopup.Close");
		Host.Run("click UITop.OnClickVolunteer");
		Assert.True(gm.isGamePause);
		Assert.Contains("\"Retire\"", Host.Screen());
		// Dismissing the retire prompt unpauses the game without ending it; confirming it with
		// ClickOk ends the game.
		Host.Run("click CommonPopup.Close");
		Assert.False(gm.isGamePause);
		Assert.False(gm.isGameEnd);
		Host.Run("click UITop.OnClickVolunteer");
		Host.Run("click CommonPopup.ClickOk");
		Assert.True(gm.isGameEnd);
		EndAndRestart();
		// A voluntary retirement restarts on the company choice scene with the player back at
		// grade 1.
		Assert.Equal((int)eSceneType.CompanyChoice, Application.loadedLevel);
		Assert.NotNull(GameObject.Find("StartMenu"));
		Assert.Equal(1, p.grade);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void EndingRollsFollowTheSurvivalPercentAndEachEndingRaisesItToItsMax()
	{
		gm = TestGame.Load();
		// The retirement chance is a survival chance: at 0 every check ends the game and at 100
		// none does, each tried 50 times because the check rolls at random.
		int index = gm.GetRetirementIndex(eGameEndType.NoAnswer, 4);
		RetirementData data = gm.GetRetirementData(index);
		gm.ChangeRetirementPercent(index, 0);
		Assert.All(Enumerable.Range(0, 50), i => Assert.True(gm.CheckGameEnd(eGameEndType.NoAnswer, 4)));
		gm.ChangeRetirementPercent(index, 100);
		Assert.All(Enumerable.Range(0, 50), i => Assert.False(gm.CheckGameEnd(eGameEndType.NoAnswer, 4)));
		gm.ChangeRetirementPercent(index, 10);
		gm.IncreaseRetirementPercent(eGameEndType.NoAnswer, 4);
		// One increase adds the entry's increasedPercent.
		Assert.Equal(10 + data.increasedPercent, gm.GetRetirementPercent(index));
		// From maxPercent - 1, both the preview and the applied increase are clamped to
		// maxPercent.
		gm.ChangeRetirementPercent(index, data.maxPercent - 1);
		Assert.Equal(data.maxPercent, gm.GetNextRetirementPercent(index));
		gm.IncreaseRetirementPercent(eGameEndType.NoAnswer, 4);
		Assert.Equal(data.maxPercent, gm.GetRetirementPercent(index));
	}

	[Fact]
	public void RefusalThatMayEndTheGameResumesWhenSparedAndEndsItOtherwise()
	{
		Office();
		int index = gm.GetRetirementIndex(eGameEndType.EventStoryFail, 3);
		// At 100 percent survival refusing is spared and the game resumes; at 0 the same refusal
		// ends it.
		gm.ChangeRetirementPercent(index, 100);
		Ask(3);	// Take the blame: refusing may end the game
		Host.Run("click EventStoryPopup.OnClickCancel");
		Assert.False(gm.isGameEnd);
		Assert.False(gm.isGamePause);
		Assert.DoesNotContain("EventStoryPopup", Host.Screen());
		gm.ChangeRetirementPercent(index, 0);
		Ask(3);
		Host.Run("click EventStoryPopup.OnClickCancel");
		Assert.True(gm.isGameEnd);
		for (int i = 0; i < 30 && !Host.Screen().Contains("ResultPopup"); i++) Host.Run("wait 1");
		// The result screen shows the title of the story that ended the game.
		Assert.Contains("titleLabel: \"Take the blame\"", Host.Screen());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void AtTheTopTheEndingOfTooManyRefusalsIsSkippedAndTheGameGoesOn()
	{
		Office(12);
		// A survival chance of 0 would end the game once the refusals reach
		// negativeAnswerCheckNum.
		gm.ChangeRetirementPercent((int)eGameEndType.NegativeAnswer, 0);
		for (int i = 0; i < gm.etcData.negativeAnswerCheckNum; i++)
		{
			Ask(16);	// a junior's question; refusals count
			Host.Run("click EventStoryPopup.OnClickCancel");
			Host.Run("click CommonPopup.Close");
		}
		// The refusal counter is back at zero after reaching the check number, and the game did
		// not end.
		Assert.Equal(0, p.negativeAnswerCount);
		Assert.False(gm.isGameEnd);
		Assert.False(gm.isGamePause);
		Assert.DoesNotContain("EventStoryPopup", Host.Screen());
		Assert.Empty(EngineHost.Errors);
	}
}
