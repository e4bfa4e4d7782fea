// Stand-in for the Android Native plugin's Google Play games services (GooglePlayManager: achievements, leaderboards):
// a plain stand-in for a service, not the real plugin. Achievements and best scores are kept in files in EngineHost.DataDir;
// updates report success with the id used one frame later; the "UI" calls print what is kept.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GP_GamesResponseCode
{
	OK
}

public class GP_GamesResult
{
	public GP_GamesResponseCode response = GP_GamesResponseCode.OK;
	public string achievementId = string.Empty;
	public string leaderboardId = string.Empty;
	public string message = string.Empty;
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	// Rows: id, unlocked (0/1), steps.
	const string ACHIEVEMENTS_FILE = "googleplay_achievements.txt";
	// Rows: id, best score.
	const string LEADERBOARDS_FILE = "googleplay_leaderboards.txt";

	public static event Action<GP_GamesResult> ActionAchievementUpdated;
	public static event Action<GP_GamesResult> ActionScoreSubmited;

	public void UnlockAchievement(string name)
	{
		UpdateAchievement(name, 0, true);
	}

	/// <summary>
	/// In this stub steps only add up and never unlock the achievement; Google Play unlocks an
	/// incremental achievement once its total steps are reached.
	/// </summary>
	public void IncrementAchievement(string name, int steps)
	{
		UpdateAchievement(name, steps, false);
	}

	void UpdateAchievement(string id, int steps, bool unlock)
	{
		List<string[]> rows = ServiceFiles.Read(ACHIEVEMENTS_FILE);
		string[] row = ServiceFiles.Find(rows, id);
		if (row == null)
		{
			row = new string[] { id, "0", "0" };
			rows.Add(row);
		}
		if (unlock && row[1] != "1")
		{
			row[1] = "1";
			Console.WriteLine("[phone] achievement unlocked: " + id);
		}
		row[2] = (int.Parse(row[2]) + steps).ToString();
		ServiceFiles.Write(ACHIEVEMENTS_FILE, rows);

		GP_GamesResult result = new GP_GamesResult();
		result.achievementId = id;
		result.message = "Achievement updated";
		EngineHost.NextFrame(delegate
		{
			if (ActionAchievementUpdated != null)
				ActionAchievementUpdated(result);
		});
	}

	public void SubmitScore(string leaderboardName, long score)
	{
		List<string[]> rows = ServiceFiles.Read(LEADERBOARDS_FILE);
		string[] row = ServiceFiles.Find(rows, leaderboardName);
		if (row == null)
			rows.Add(new string[] { leaderboardName, score.ToString() });
		else if (score > long.Parse(row[1]))
			row[1] = score.ToString();
		ServiceFiles.Write(LEADERBOARDS_FILE, rows);

		GP_GamesResult result = new GP_GamesResult();
		result.leaderboardId = leaderboardName;
		result.message = "Score submitted: " + score;
		EngineHost.NextFrame(delegate
		{
			if (ActionScoreSubmited != null)
				ActionScoreSubmited(result);
		});
	}

	public void ResetLeaderBoard(string id)
	{
		List<string[]> rows = ServiceFiles.Read(LEADERBOARDS_FILE);
		rows.RemoveAll(delegate(string[] r) { return r[0] == id; });
		ServiceFiles.Write(LEADERBOARDS_FILE, rows);
	}

	public void ResetAllAchievements()
	{
		ServiceFiles.Write(ACHIEVEMENTS_FILE, new List<string[]>());
	}

	public void ShowLeaderBoardsUI()
	{
		List<string[]> rows = ServiceFiles.Read(LEADERBOARDS_FILE);
		Console.WriteLine("[phone] leaderboards:" + (rows.Count == 0 ? " (none)" : string.Empty));
		foreach (string[] row in rows)
			Console.WriteLine("[phone]   " + row[0] + ": " + row[1]);
	}

	public void ShowAchievementsUI()
	{
		List<string[]> rows = ServiceFiles.Read(ACHIEVEMENTS_FILE);
		Console.WriteLine("[phone] achievements:" + (rows.Count == 0 ? " (none)" : string.Empty));
		foreach (string[] row in rows)
			Console.WriteLine("[phone]   " + row[0] + ": " + (row[1] == "1" ? "unlocked" : row[2] + " steps"));
	}
}
