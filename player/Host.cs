// The console host: plays the engine's part for the game (frames, scenes, prefabs, the back key, pause, quit)
// and reads typed commands. The player program and the tests drive the game through this class.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Host
{
	/// <summary>Also write output to the console as it happens (the player program); tests leave it off.</summary>
	public static bool Echo;
	/// <summary>True once the game has quit (`quit`, Application.Quit, end of input).</summary>
	public static bool Done { get; private set; }

	public const string Help = "commands: click <Type>[#n].<Method> | wait <seconds> | screen | back | net on|off | pause | resume | quit";

	/// <summary>A fresh start, as a new process: hooks installed, engine reset, the game's singletons dropped, Random seeded,
	/// the StartMenu scene loaded and one frame run. Returns what was printed.</summary>
	public static string Start(int seed) { return Start((int?)seed); }

	public static string Start() { return Start((int?)null); }

	static string Start(int? seed)
	{
		return Capture(delegate ()
		{
			EngineHost.SceneLoader = Scenes.Load;
			EngineHost.PrefabSource = Wiring.PrefabSource;
			EngineHost.Reset();
			foreach (Type t in typeof(GameMain).Assembly.GetTypes())
			{
				Type b = t.BaseType;
				if (b != null && b.IsGenericType && b.GetGenericTypeDefinition() == typeof(Singleton<>))
					b.GetField("t", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			}
			if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
			Done = false;
			Scenes.Load((int)eSceneType.StartMenu);
			EngineHost.Frame();
		});
	}

	/// <summary>Runs one command line and returns what it printed (the command's own output and what the stand-ins printed).</summary>
	public static string Run(string command)
	{
		return Capture(delegate () { Do(command.Trim()); });
	}

	static void Do(string line)
	{
		if (line.Length == 0 || line.StartsWith("#")) return;
		string[] w = line.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
		string arg = w.Length > 1 ? w[1].Trim() : "";
		float seconds;
		switch (w[0])
		{
			case "click":
				Click(arg);
				break;
			case "wait":
				if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0f)
				{
					Console.WriteLine("wait: seconds expected");
					return;
				}
				EngineHost.Run(seconds);
				break;
			case "screen":
				Console.Write(Screen());
				return;
			case "back":
				EngineHost.PressBack();
				break;
			case "net":
				if (arg != "on" && arg != "off")
				{
					Console.WriteLine("net: on or off");
					return;
				}
				Application.internetReachability = arg == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
				break;
			case "pause":
			case "resume":
				EngineHost.Pause(w[0] == "pause");
				break;
			case "quit":
				EngineHost.Quit();
				break;
			default:
				Console.WriteLine("unknown command " + w[0] + "; " + Help);
				return;
		}
		// One frame after each command so its result shows (wait has run its own); a scene it loaded gets its first frame too.
		int loads = Scenes.Loads;
		if (w[0] != "wait" && !EngineHost.Quitting) EngineHost.Frame();
		if (Scenes.Loads != loads && !EngineHost.Quitting) EngineHost.Frame();
		if (EngineHost.Quitting)
		{
			EngineHost.Quit();
			Done = true;
		}
	}

	// click <Type>[#n].<Method>: the public parameterless handler of the newest active instance, or of the n-th (1-based,
	// in creation order), called as its button would.
	static void Click(string arg)
	{
		Match m = Regex.Match(arg, @"^(\w+)(?:#(\d+))?\.(\w+)$");
		if (!m.Success)
		{
			Console.WriteLine("click: <Type>[#n].<Method> expected");
			return;
		}
		string typeName = m.Groups[1].Value, method = m.Groups[3].Value;
		Type type = Wiring.GameType(typeName);
		if (type == null || !typeof(MonoBehaviour).IsAssignableFrom(type))
		{
			Console.WriteLine("click: no component type " + typeName);
			return;
		}
		MethodInfo mi = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
		if (mi == null)
		{
			Console.WriteLine("click: " + typeName + " has no public " + method + "()");
			return;
		}
		List<MonoBehaviour> found = new List<MonoBehaviour>();
		foreach (GameObject go in EngineHost.AllObjects)
			if (go.activeInHierarchy)
				foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
					if (type.IsInstanceOfType(mb)) found.Add(mb);
		int n = m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : found.Count;
		if (n < 1 || n > found.Count)
		{
			Console.WriteLine(found.Count == 0 ? "click: no active " + typeName : "click: only " + found.Count + " active " + typeName);
			return;
		}
		try { mi.Invoke(found[n - 1], BindingFlags.DoNotWrapExceptions, null, null, null); }
		catch (Exception ex)
		{
			EngineHost.Errors.Add(ex);
			string top = ex.StackTrace == null ? "" : ex.StackTrace.Split('\n')[0].Trim();
			Console.Error.WriteLine("[exception] click " + arg + ": " + ex.GetType().Name + ": " + ex.Message + " " + top);
		}
	}

	/// <summary>The active labels' texts and sprites' names under the UI Root (popups included), indented by hierarchy,
	/// each after its object's name; then the music playing (AudioSources playing a looping clip).</summary>
	public static string Screen()
	{
		StringBuilder sb = new StringBuilder();
		GameObject root = GameObject.Find(Scenes.RootName);
		if (root != null) Dump(root, 0, 1f, sb);
		List<string> music = new List<string>();
		foreach (GameObject go in EngineHost.AllObjects)
			foreach (AudioSource a in go.GetComponents<AudioSource>())
				if (a.loop && a.clip != null && a.isPlaying) music.Add(a.clip.name);
		sb.Append("music: ").AppendLine(music.Count == 0 ? "none" : string.Join(", ", music));
		return sb.ToString();
	}

	// Prints go (name and what it shows) if it or anything below it shows something; widgets faded out (alpha 0) show nothing.
	static bool Dump(GameObject go, int depth, float alpha, StringBuilder sb)
	{
		if (!go.activeInHierarchy) return false;
		UIRect rect = go.GetComponent<UIRect>();
		if (rect != null) alpha *= rect.alpha;
		StringBuilder own = new StringBuilder();
		if (alpha > 0f)
		{
			UISprite sprite = go.GetComponent<UISprite>();
			if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) own.Append(" [").Append(sprite.spriteName).Append(']');
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && label.text.Length > 0) own.Append(" \"").Append(label.text.Replace("\r", "").Replace("\n", " / ")).Append('"');
		}
		StringBuilder below = new StringBuilder();
		foreach (Transform t in go.transform) Dump(t.gameObject, depth + 1, alpha, below);
		if (own.Length == 0 && below.Length == 0) return false;
		sb.Append(' ', depth * 2).Append(go.name).Append(own.Length > 0 ? ":" : "").Append(own).AppendLine();
		sb.Append(below);
		return true;
	}

	// Console output during a call goes to the returned text (and through to the console when Echo is on).
	static string Capture(Action a)
	{
		TextWriter old = Console.Out;
		StringWriter buf = new StringWriter();
		Console.SetOut(new Tee(Echo ? old : null, buf));
		try { a(); }
		finally { Console.SetOut(old); }
		return buf.ToString();
	}

	class Tee : TextWriter
	{
		readonly TextWriter m_a, m_b;
		public Tee(TextWriter a, TextWriter b) { m_a = a; m_b = b; }
		public override Encoding Encoding { get { return Encoding.UTF8; } }
		public override void Write(char c)
		{
			if (m_a != null) m_a.Write(c);
			m_b.Write(c);
		}
		public override void Write(string s)
		{
			if (m_a != null) m_a.Write(s);
			m_b.Write(s);
		}
		public override void Flush() { if (m_a != null) m_a.Flush(); }
	}
}
