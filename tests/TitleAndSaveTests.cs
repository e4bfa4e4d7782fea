/*
 * Plays whole flows from the title as a fresh process would, through Host commands such as wait,
 * click, back, pause and quit, and then reads Host.Screen's text dump of the live objects. The
 * tests cover the logo, the start button, Loading, the interview's pass and fail, the exit prompt,
 * clearing data, saving on pause and quit, HP recharged by time away, the long-absence ending and
 * the notifications scheduled on exit. The interview and ending outcomes are forced through
 * ChangeRetirementPercent, so no test relies on a random roll.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using Xunit;

// The title, Loading and the interview, then the local save, time away and notifications, each run from the title.
public class TitleAndSaveTests
{
	// The start button, once the logo and the title animation are over.
	static void PressStart()
	{
		// Five seconds cover the logo and the title animation; a start click sent earlier is
		// ignored, as the first test checks.
		Host.Run("wait 5");
		Host.Run("click StartMenu.OnClickPlayGame");
	}

	// A saved time in the game's own format, that long ago.
	static string Ago(TimeSpan span)
	{
		DateTime t = DateTime.Now - span;
		// Six unpadded fields, year:month:day:hour:minute:second. For example, 30 s before
		// 14:05:09 gives …:14:4:39.
		return string.Format("{0}:{1}:{2}:{3}:{4}:{5}", t.Year, t.Month, t.Day, t.Hour, t.Minute, t.Second);
	}

	// The interview with its chance forced (as Opening's debug buttons do), answered by a tap once the story is typed.
	static GameManager Interview(float percent)
	{
		GameManager gm = TestGame.Load();
		// Index 1 is the interview's chance: 100 makes it pass and 0 makes it fail.
		gm.ChangeRetirementPercent(1, percent);
		PressStart();
		TestGame.WaitScene(eSceneType.Opening);
		// The story is still typing at 3.5 s, so the tap is ignored and no result popup appears.
		Host.Run("wait 3.5");
		Host.Run("click Opening.OnClickBackgrond");	// while the story types: ignored
		Assert.DoesNotContain("PromotionPopup", Host.Screen());
		// Twelve more seconds let the story finish typing, so the next tap answers the interview.
		Host.Run("wait 12");
		Host.Run("click Opening.OnClickBackgrond");
		Host.Run("wait 4.5");
		return gm;
	}

	[Fact]
	public void TitleShowsTheLogoThenTheStartButtonWhichLeadsThroughLoadingToTheStory()
	{
		TestGame.Start();
		string logo = Host.Screen();
		Assert.Contains("logoSprite: [Logo]", logo);
		Assert.DoesNotContain("btnStart", logo);
		Host.Run("click StartMenu.OnClickPlayGame");	// before the logo ends: ignored
		// The scene index is unchanged, which proves the early click did nothing.
		Assert.Equal((int)eSceneType.StartMenu, Application.loadedLevel);

		Host.Run("wait 5");
		string title = Host.Screen();
		Assert.DoesNotContain("logoSprite", title);
		Assert.Contains("btnStart: [BtnStart_en]", title);
		Assert.Contains("titleTextList[1]: [TitleText02_en]", title);
		Assert.Contains("versionLabel: \"1.0.0\"", title);
		Assert.Contains("music: StartMenuBGM", title);

		Host.Run("click StartMenu.OnClickPlayGame");
		Assert.Contains("loadingLabel: \"Loading\"", Host.Screen());
		TestGame.WaitScene(eSceneType.Opening);
		Host.Run("wait 8");
		string story = Host.Screen();
		// The first story's text is formatted with level 1.
		Assert.Contains("storyLabel: \"" + string.Format(LocalizationManager.GetTermTranslation("OpeningStory01"), 1) + "\"", story);
		Assert.Contains("music: OpeningBGM", story);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void LoadingShowsATipAndACharacterThenStopsTheTitleMusicAndOpensTheOffice()
	{
		TestGame.Load();
		// With isSkipOpening set, the start goes through Loading into the office instead of the
		// opening. The flag is set before the restart in the same data folder so that the restart
		// reads it.
		EncryptedPlayerPrefs.SetInt("isSkipOpening", 1);
		TestGame.Start(TestGame.DataDir);
		PressStart();
		string loading = Host.Screen();
		Assert.Matches("textLabel: \"(" + LocalizationManager.GetTermTranslation("LoadingText01") + "|"
			+ LocalizationManager.GetTermTranslation("LoadingText02") + "|" + LocalizationManager.GetTermTranslation("LoadingText03") + ")\"", loading);
		// The character sprite's name has the form Character_NN_NN_1.
		Assert.Matches(@"character: \[Character_\d\d_\d\d_1\]", loading);
		// The title music keeps playing during Loading and changes only when the office opens.
		Assert.Contains("music: StartMenuBGM", loading);

		TestGame.WaitScene(eSceneType.GameMain);
		Assert.Contains("music: GameMainBGM", Host.Screen());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void PassedInterviewIsSavedAndLeadsIntoTheOffice()
	{
		GameManager gm = Interview(100f);
		string success = Host.Screen();
		Assert.Contains("PromotionSuccessPopup(Clone)", success);
		Assert.Contains("titleLabel: \"" + LocalizationManager.GetTermTranslation("Success") + "\"", success);
		// A pass sets the skip flag at once, before its popup is closed.
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("isSkipOpening", 0));

		Host.Run("click PromotionSuccessPopup.Close");
		TestGame.WaitScene(eSceneType.NewGame);	// the office scene
		Assert.Contains("music: GameMainBGM", Host.Screen());
		Assert.Equal(1, gm.myPlayerInfo.level);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void FailedInterviewEndsThenShowsTheResultAndAnotherInterviewAtLevelTwo()
	{
		GameManager gm = Interview(0f);
		// A fail raises the level from 1 to 2, counts one interview fail and one retirement, and
		// clears the skip flag, so the next start replays the opening.
		Assert.Equal(2, gm.myPlayerInfo.level);
		Assert.Equal(1, gm.myPlayerInfo.interviewFailCount);
		Assert.Equal(1, gm.myPlayerInfo.retirementCount);
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("isSkipOpening", 1));

		Host.Run("wait 10");	// the ending, then the retirement-rate tutorial the first time
		Host.Run("click TutorialPopup.Close");
		Assert.Contains("ResultPopup(Clone)", Host.Screen());
		// Each OK on the offer and on the unpaid purchase is followed by a short wait. After that,
		// no "Please wait." text may remain, and only the second ReStart leaves for Loading.
		Host.Run("click ResultPopup.OnClickReStart");	// the double-severance offer first, bought unpaid
		Host.Run("click CommonPopup.ClickOk");
		Host.Run("wait 0.5");
		Host.Run("click CommonPopup.ClickOk");
		Host.Run("wait 1");
		Assert.DoesNotContain("Please wait.", Host.Screen());
		Host.Run("click ResultPopup.OnClickReStart");
		Assert.Equal((int)eSceneType.Loading, Application.loadedLevel);

		TestGame.WaitScene(eSceneType.Opening);
		Assert.Contains("skipLabel", Host.Screen());	// from level 2 on
		Host.Run("wait 8");
		Assert.Contains(string.Format(LocalizationManager.GetTermTranslation("OpeningStory02"), 2), Host.Screen());
		// The fail is forced again, so the level-2 interview also ends and the third story shows
		// level 3.
		gm.ChangeRetirementPercent(1, 0f);
		Host.Run("click Opening.OnClickBackgrond");
		Host.Run("wait 20");
		Host.Run("click ResultPopup.OnClickReStart");
		TestGame.WaitScene(eSceneType.Opening);
		Host.Run("wait 8");
		Assert.Contains(string.Format(LocalizationManager.GetTermTranslation("OpeningStory03"), 3), Host.Screen());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void BackKeyOnTheTitleAsksToExitAndClosingTheAskResumes()
	{
		GameManager gm = TestGame.Load();
		Host.Run("wait 5");
		Host.Run("back");
		Assert.Contains("label1: \"" + LocalizationManager.GetTermTranslation("YouWantGameExit") + "\"", Host.Screen());
		// The exit prompt pauses the game while it is open.
		Assert.True(gm.isGamePause);
		Host.Run("back");	// a second Back closes the ask instead of opening another
		Assert.DoesNotContain("CommonPopup", Host.Screen());
		Assert.False(gm.isGamePause);

		Host.Run("back");
		// The popup's own Close button also resumes the game, and the start button still works
		// afterwards.
		Host.Run("click CommonPopup.Close");
		Assert.DoesNotContain("CommonPopup", Host.Screen());
		Assert.False(gm.isGamePause);
		Host.Run("click StartMenu.OnClickPlayGame");
		Assert.Equal((int)eSceneType.Loading, Application.loadedLevel);
	}

	[Fact]
	public void ClearDataResetsTheSaveToTheFirstGame()
	{
		GameManager gm = TestGame.Load();
		gm.myPlayerInfo.AddMoney(500);
		// AddLevel(2) from level 1 reaches level 3, so a reset to the init level is visible.
		gm.myPlayerInfo.AddLevel(2);
		gm.SaveGameData();
		EncryptedPlayerPrefs.SetInt("isSkipOpening", 1);

		gm = TestGame.Load(TestGame.DataDir);
		Host.Run("wait 5");
		Host.Run("click StartMenu.OnClickClearBtn");
		// Clearing resets the live values immediately; the reload below shows that the reset was
		// also saved.
		Assert.Equal(gm.initPlayerData.money, gm.myPlayerInfo.money);
		Assert.Equal(gm.initPlayerData.level, gm.myPlayerInfo.level);

		gm = TestGame.Load(TestGame.DataDir);
		Assert.Equal(gm.initPlayerData.money, gm.myPlayerInfo.money);
		PressStart();
		TestGame.WaitScene(eSceneType.Opening);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ProgressIsKeptAcrossARestartByPauseAndByQuit()
	{
		// A save time of now means no time away is counted on the restart.
		GameManager gm = TestGame.Office(null, Ago(TimeSpan.Zero));
		string dir = TestGame.DataDir;
		gm.myPlayerInfo.AddMoney(1234);
		// Pausing saves, so a new process started in the same folder reads the 1234.
		Host.Run("pause");
		Assert.Equal(1234, TestGame.Load(dir).myPlayerInfo.money);

		PressStart();
		TestGame.WaitScene(eSceneType.GameMain);
		Singleton<GameManager>.instance.myPlayerInfo.AddLevel(1);
		// Quitting also saves: the level went from 1 to 2 after the restart, and the money from
		// before the pause is kept.
		Host.Run("quit");
		PlayerInfo p = TestGame.Load(dir).myPlayerInfo;
		Assert.Equal(1234, p.money);
		Assert.Equal(2, p.level);
	}

	[Fact]
	public void OfflineHPRechargesByTheTimeAwayOnceAndNotForAnUnreadableTime()
	{
		// MinusHP(100) empties HP before the save, and the saved time is set 30 s in the past.
		GameManager gm = TestGame.Office(g => g.myPlayerInfo.MinusHP(100), Ago(TimeSpan.FromSeconds(30)));
		Assert.InRange(gm.myPlayerInfo.hp, 30, 39);	// a point a second away, plus the seconds the restart took
		Host.Run("wait 2.1");	// the top bar shows it from its next refill on
		Assert.Matches("hpStatusLabel: \"(3\\d|40)/100\"", Host.Screen());

		// A saved time with three fields instead of Ago's six gives no recharge, so HP stays 0,
		// and it raises no error.
		gm = TestGame.Office(g => g.myPlayerInfo.MinusHP(100), "2020:1:1");
		Assert.Equal(0, gm.myPlayerInfo.hp);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TwoDaysAwayMayEndTheGameButOneDayDoesNot()
	{
		// The LongTimeNoSee ending (row 12) is made certain whenever it is rolled. One day away
		// does not roll it, while 2.1 days away does.
		Action<GameManager> sure = g => g.ChangeRetirementPercent(g.GetRetirementIndex(eGameEndType.LongTimeNoSee, 12), 0f);
		GameManager gm = TestGame.Office(sure, Ago(TimeSpan.FromDays(1)));
		Assert.False(gm.isGameEnd);

		gm = TestGame.Office(sure, Ago(TimeSpan.FromDays(2.1)));
		Assert.True(gm.isGameEnd);
		Host.Run("wait 15");
		// After 15 s the ending screen shows retirement title 12.
		Assert.Contains(LocalizationManager.GetTermTranslation("RetirementTitle12"), Host.Screen());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ExitSchedulesTheNotificationsOnlyWithPushOn()
	{
		GameManager gm = TestGame.Load();
		// The charge time is stamped, then one adventure is spent. The charge notification is
		// therefore due in about an hour; the range allows for the seconds the test takes.
		gm.SetAdventureChargeTime();
		gm.myPlayerInfo.MinusNumOfPossibleAdventure(1);
		gm.SettingNotifications();	// what the exit prompt's OK does before it ends the process
		List<ScheduledNotification> list = AndroidNotificationManager.instance.notifications;
		// Four notifications are expected: the charge is done, a reminder one day later, and two
		// more within a day.
		Assert.Equal(4, list.Count);
		Assert.Equal(LocalizationManager.GetTermTranslation("AdventureChargingComplete"), list[0].message);
		Assert.InRange(list[0].delay, 3590, 3600);
		Assert.Equal(LocalizationManager.GetTermTranslation("WhyDoNotYouGoToWork"), list[1].message);
		Assert.Equal(24 * 3600, list[1].delay);
		Assert.All(list.GetRange(2, 2), n => Assert.InRange(n.delay, 1, 24 * 3600));

		// With push turned off, the same call schedules none.
		gm.SetSettingPush(false);
		gm.SettingNotifications();
		Assert.Empty(AndroidNotificationManager.instance.notifications);
	}
}
