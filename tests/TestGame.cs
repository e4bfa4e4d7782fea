using System;
using System.IO;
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

	public static string RepoFile(string path)
	{
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "Game.csproj")))
			dir = Path.GetDirectoryName(dir);
		return Path.Combine(dir, path);
	}
}
