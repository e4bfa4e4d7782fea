// The start: runs the game in the console. Options: --seed N (fixes Random), --log (prints Debug.Log).
// Commands on stdin, one a line (see Host.Help); end of input quits.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		int? seed = null;
		for (int i = 0; i < args.Length; i++)
		{
			int n;
			if (args[i] == "--log") EngineHost.Log = true;
			else if (args[i] == "--seed" && i + 1 < args.Length && int.TryParse(args[++i], out n)) seed = n;
			else
			{
				Console.Error.WriteLine("usage: player [--seed N] [--log]   (" + Host.Help + ")");
				return 2;
			}
		}
		Host.Echo = true;
		if (seed.HasValue) Host.Start(seed.Value);
		else Host.Start();
		string line;
		while (!Host.Done && (line = Console.ReadLine()) != null)
			Host.Run(line);
		if (!Host.Done) Host.Run("quit");
		return 0;
	}
}
