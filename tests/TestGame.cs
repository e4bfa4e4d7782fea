using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the player as a new process would, on a phone whose data folder is new unless given.
public static class TestGame
{
	public static string DataDir;

	public static string Start(string dataDir = null, int seed = 7)
	{
		DataDir = dataDir ?? Directory.CreateTempSubdirectory("game-test-").FullName;
		EngineHost.DataDir = DataDir;
		return Host.Start(seed);
	}

	// The title scene's first visit has loaded the data and the saved game.
	public static GameManager Load(string dataDir = null)
	{
		Start(dataDir);
		return Singleton<GameManager>.instance;
	}

	// Frames until the scene is on (Loading takes 3 to 5 s).
	public static void WaitScene(eSceneType scene)
	{
		for (int i = 0; i < 40 && Application.loadedLevel != (int)scene; i++) Host.Run("wait 0.25");
		Assert.Equal((int)scene, Application.loadedLevel);
	}

	// A saved game past the interview (changed by `setup` first, its saved time rewritten if given); the phone
	// restarts and the title's start leads through Loading into the office.
	public static GameManager Office(Action<GameManager> setup = null, string saveTime = null, string dataDir = null)
	{
		GameManager gm = Load(dataDir);
		if (setup != null) setup(gm);
		gm.SaveGameData();
		EncryptedPlayerPrefs.SetInt("isSkipOpening", 1);
		if (saveTime != null) EncryptedPlayerPrefs.SetString("saveTime", saveTime);
		Start(DataDir);
		Host.Run("wait 5");
		Host.Run("click StartMenu.OnClickPlayGame");
		WaitScene(eSceneType.GameMain);
		return Singleton<GameManager>.instance;
	}

	// At the given grade, the first tutorials seen and the chance endings not under test sparing the player.
	public static Action<GameManager> Spared(int grade)
	{
		return gm =>
		{
			gm.myPlayerInfo.AddGrade(grade - 1);
			foreach (eTutorialType t in new[] { eTutorialType.HelpColleague, eTutorialType.LearnSleep, eTutorialType.AutoHelp, eTutorialType.Retirement })
				gm.SetTutorialCheck((int)t, true);
			for (int i = (int)eGameEndType.NotWork; i <= (int)eGameEndType.LowRankEmployeeAnger; i++)
				gm.ChangeRetirementPercent(i, 100);
		};
	}

	public static T Newest<T>() where T : Component
	{
		return EngineHost.AllObjects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Last(c => c != null);
	}

	public static string RepoFile(string path, [CallerFilePath] string here = "")
	{
		return Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(here)), path);
	}
}

// Tests that play in the office at a given grade, with the chance endings not under test sparing the player.
public abstract class InOffice
{
	protected GameManager gm;
	protected PlayerInfo p;
	protected GameMain main;

	protected void Office(int grade = 1)
	{
		gm = TestGame.Office(TestGame.Spared(grade));
		p = gm.myPlayerInfo;
		main = GameObject.Find("GameMain").GetComponent<GameMain>();
	}
}
