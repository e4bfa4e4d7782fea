using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Gives each test a new phone: an empty data folder, no live objects, new game singletons, a fixed seed.
public static class TestGame
{
	public static string Fresh(string dataDir = null)
	{
		dataDir = dataDir ?? Directory.CreateTempSubdirectory("game-test-").FullName;
		EngineHost.DataDir = dataDir;
		EngineHost.Reset();
		foreach (Type t in new[] { typeof(Singleton<GameManager>), typeof(Singleton<PopupManager>), typeof(Singleton<XMLManager>) })
			t.GetField("t", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		UnityEngine.Random.InitState(7);
		return dataDir;
	}

	// The title scene's first-visit setup: the data, then the saved game.
	public static GameManager Load(string dataDir = null)
	{
		Fresh(dataDir);
		Singleton<XMLManager>.instance.InitXML();
		Singleton<GameManager>.instance.LoadGameData();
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
