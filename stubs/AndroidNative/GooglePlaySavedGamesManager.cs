// Stand-in for the Android Native plugin's Google Play saved games (GooglePlaySavedGamesManager): a plain stand-in for a service,
// not the real plugin. Snapshots (name -> data) are kept in a file in EngineHost.DataDir, so a snapshot saved in one run loads
// in the next; results arrive one frame later. AvailableGameSaves lists the newest save first.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePlayResult
{
	public bool isSuccess;
	public string message;

	public GooglePlayResult(bool isSuccess, string message)
	{
		this.isSuccess = isSuccess;
		this.message = message;
	}
}

public class GP_SnapshotMeta
{
	public string Title;
}

public class GP_Snapshot
{
	public string stringData;
}

public class GP_SpanshotLoadResult : GooglePlayResult
{
	public GP_Snapshot Snapshot;

	public GP_SpanshotLoadResult(bool isSuccess, string message, GP_Snapshot snapshot) : base(isSuccess, message)
	{
		Snapshot = snapshot;
	}
}

public class GooglePlaySavedGamesManager : SA_Singleton<GooglePlaySavedGamesManager>
{
	// Rows, oldest first: name, description (base64), data (base64), played time.
	const string SNAPSHOTS_FILE = "googleplay_snapshots.txt";

	public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult;
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded;
	public static event Action<GooglePlayResult> ActionAvailableGameSavesLoaded;

	public List<GP_SnapshotMeta> AvailableGameSaves = new List<GP_SnapshotMeta>();

	public void CreateNewSnapshot(string name, string description, Texture2D cover, string data, long playedTime)
	{
		// A snapshot with the same name is overwritten.
		List<string[]> rows = ServiceFiles.Read(SNAPSHOTS_FILE);
		rows.RemoveAll(delegate(string[] r) { return r[0] == name; });
		rows.Add(new string[] { name, ServiceFiles.Encode(description), ServiceFiles.Encode(data), playedTime.ToString() });
		ServiceFiles.Write(SNAPSHOTS_FILE, rows);

		GP_Snapshot snapshot = new GP_Snapshot();
		snapshot.stringData = data;
		GP_SpanshotLoadResult result = new GP_SpanshotLoadResult(true, "Snapshot saved: " + name, snapshot);
		EngineHost.NextFrame(delegate
		{
			if (ActionGameSaveResult != null)
				ActionGameSaveResult(result);
		});
	}

	public void LoadAvailableSavedGames()
	{
		EngineHost.NextFrame(delegate
		{
			List<string[]> rows = ServiceFiles.Read(SNAPSHOTS_FILE);
			AvailableGameSaves = new List<GP_SnapshotMeta>();
			for (int i = rows.Count - 1; i >= 0; i--)
			{
				GP_SnapshotMeta meta = new GP_SnapshotMeta();
				meta.Title = rows[i][0];
				AvailableGameSaves.Add(meta);
			}
			if (ActionAvailableGameSavesLoaded != null)
				ActionAvailableGameSavesLoaded(new GooglePlayResult(true, AvailableGameSaves.Count + " saved games"));
		});
	}

	public void LoadSpanshotByName(string name)
	{
		EngineHost.NextFrame(delegate
		{
			string[] row = ServiceFiles.Find(ServiceFiles.Read(SNAPSHOTS_FILE), name);
			GP_SpanshotLoadResult result;
			if (row == null)
			{
				result = new GP_SpanshotLoadResult(false, "Snapshot not found: " + name, null);
			}
			else
			{
				GP_Snapshot snapshot = new GP_Snapshot();
				snapshot.stringData = ServiceFiles.Decode(row[2]);
				result = new GP_SpanshotLoadResult(true, "Snapshot loaded: " + name, snapshot);
			}
			if (ActionGameSaveLoaded != null)
				ActionGameSaveLoaded(result);
		});
	}
}
