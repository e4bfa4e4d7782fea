// Stand-in helper for the Android Native plugin's Google Play services: a plain stand-in for a service, not the real plugin.
// Keeps what Google Play would keep on its servers as tab-separated rows in files in EngineHost.DataDir.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

internal static class ServiceFiles
{
	public static List<string[]> Read(string file)
	{
		List<string[]> rows = new List<string[]>();
		string path = Path.Combine(EngineHost.DataDir, file);
		if (File.Exists(path))
		{
			foreach (string line in File.ReadAllLines(path))
			{
				if (line.Length > 0)
					rows.Add(line.Split('\t'));
			}
		}
		return rows;
	}

	public static void Write(string file, List<string[]> rows)
	{
		List<string> lines = new List<string>();
		foreach (string[] row in rows)
			lines.Add(string.Join("\t", row));
		File.WriteAllLines(Path.Combine(EngineHost.DataDir, file), lines);
	}

	// The row whose first column is key, or null.
	public static string[] Find(List<string[]> rows, string key)
	{
		foreach (string[] row in rows)
		{
			if (row[0] == key)
				return row;
		}
		return null;
	}

	public static string Encode(string text)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? string.Empty));
	}

	public static string Decode(string text)
	{
		return Encoding.UTF8.GetString(Convert.FromBase64String(text));
	}
}
