// Stand-in for Unity's engine API (UnityEngine): Application, Time, Input, Random, Debug, Resources, PlayerPrefs, yield instructions,
// and the asset/component types the code touches (TextAsset, AudioClip, AudioSource, Texture2D, Camera, Collider, Animation).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>The host stands in for the phone.</summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// <summary>Settable by the host (`net on|off`) and tests.</summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		/// <summary>
		/// Unity's default is -1, and setting it there changes the frame rate. Here it starts at 30
		/// and changes nothing, because the host always steps frames of 1/30 s.
		/// </summary>
		public static int targetFrameRate { get; set; } = 30;
		public static int loadedLevel { get; internal set; }

		/// <summary>At the end of the frame: destroys the roots not kept by DontDestroyOnLoad, then calls EngineHost.SceneLoader(index).</summary>
		public static void LoadLevel(int index) { EngineHost.s_loadLevel = index; }

		/// <summary>Only sets EngineHost.Quitting; the host then calls EngineHost.Quit().</summary>
		public static void Quit() { EngineHost.Quitting = true; }

		/// <summary>
		/// Only prints a line for the host to show. Unity opens the address in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[phone] open " + url); }
	}

	public static class Time
	{
		/// <summary>
		/// Always the fixed host frame of 1/30 s. Unity measures the real time since the last
		/// frame.
		/// </summary>
		public static float deltaTime { get { return EngineHost.FrameTime; } }
	}

	public static class Input
	{
		/// <summary>Escape is down during the frame after EngineHost.PressBack().</summary>
		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && EngineHost.s_backDown; }
	}

	public static class Random
	{
		static System.Random s_rng = new System.Random();

		public static void InitState(int seed) { s_rng = new System.Random(seed); }

		/// <summary>min inclusive, max exclusive (min when max &lt;= min).</summary>
		public static int Range(int min, int max) { return max <= min ? min : s_rng.Next(min, max); }

		/// <summary>Both ends inclusive.</summary>
		public static float Range(float min, float max) { return min + (float)(s_rng.NextDouble() * (max - min)); }
	}

	public static class Debug
	{
		/// <summary>
		/// Unity always writes to its log. Here both calls print nothing unless EngineHost.Log is
		/// set, and errors go to standard output.
		/// </summary>
		public static void Log(object message) { if (EngineHost.Log) Console.WriteLine("[log] " + message); }
		public static void LogError(object message) { if (EngineHost.Log) Console.WriteLine("[error] " + message); }
	}

	public static class Resources
	{
		static Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

		/// <summary>&lt;ResourcesDir&gt;/&lt;path&gt;.xml|.txt|.csv gives a TextAsset, .wav an AudioClip (named after the file);
		/// else EngineHost.PrefabSource(path); else null.</summary>
		public static Object Load(string path)
		{
			Object o;
			if (s_cache.TryGetValue(path, out o)) return o;
			string file = Path.Combine(EngineHost.ResourcesDir, path);
			foreach (string ext in new string[] { ".xml", ".txt", ".csv" })
			{
				if (File.Exists(file + ext))
				{
					o = new TextAsset(File.ReadAllText(file + ext));
					o.name = Path.GetFileName(path);
					s_cache[path] = o;
					return o;
				}
			}
			if (File.Exists(file + ".wav"))
			{
				AudioClip clip = new AudioClip();
				clip.name = Path.GetFileName(path);
				clip.length = AudioClip.WavLength(file + ".wav");
				s_cache[path] = clip;
				return clip;
			}
			return EngineHost.PrefabSource == null ? null : EngineHost.PrefabSource(path);
		}

		/// <summary>
		/// Does nothing here, so every loaded asset stays in the cache. Unity unloads assets that
		/// are no longer referenced.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	/// <summary>Kept in &lt;DataDir&gt;/PlayerPrefs.txt (one `type TAB key TAB value` a line), written on every change and on Save.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_values;
		static string s_file;

		static Dictionary<string, string> Values
		{
			get
			{
				string file = Path.Combine(EngineHost.DataDir, "PlayerPrefs.txt");
				if (s_values != null && file == s_file) return s_values;
				s_file = file;
				s_values = new Dictionary<string, string>();
				if (File.Exists(file))
				{
					foreach (string line in File.ReadAllLines(file))
					{
						string[] p = line.Split('\t');
						if (p.Length == 3) s_values[Unescape(p[1])] = p[0] + Unescape(p[2]);
					}
				}
				return s_values;
			}
		}

		internal static void Forget() { s_values = null; }

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else sb.Append(c);
			}
			return sb.ToString();
		}

		static void Set(string key, char type, string value)
		{
			Values[key] = type + value;
			Save();
		}

		static string Get(string key, char type)
		{
			string v;
			return Values.TryGetValue(key, out v) && v[0] == type ? v.Substring(1) : null;
		}

		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			string v = Get(key, 'i');
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			string v = Get(key, 'f');
			return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string v = Get(key, 's');
			return v == null ? defaultValue : v;
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key)) Save();
		}

		public static void Save()
		{
			Dictionary<string, string> values = Values;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> kv in values)
				sb.Append(kv.Value[0]).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value.Substring(1))).Append('\n');
			File.WriteAllText(s_file, sb.ToString());
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal Coroutine() { }
	}

	public class TextAsset : Object
	{
		string m_text;
		public TextAsset(string text) { m_text = text; }
		public string text { get { return m_text; } }
	}

	public sealed class AudioClip : Object
	{
		public float length { get; internal set; }

		// Seconds of sound in a PCM .wav file (0 if the header cannot be read).
		internal static float WavLength(string file)
		{
			byte[] b = File.ReadAllBytes(file);
			int byteRate = 0;
			for (int i = 12; i + 8 <= b.Length; )
			{
				string id = Encoding.ASCII.GetString(b, i, 4);
				int size = BitConverter.ToInt32(b, i + 4);
				if (id == "fmt " && i + 16 <= b.Length) byteRate = BitConverter.ToInt32(b, i + 16);
				if (id == "data") return byteRate > 0 ? (float)size / byteRate : 0f;
				if (size < 0) break;
				i += 8 + size + (size & 1);
			}
			return 0f;
		}
	}

	/// <summary>Plays nothing; keeps its settings. isPlaying: a looping source until Stop, else for the clip's length.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		bool m_playing;
		double m_end;

		public bool isPlaying { get { return m_playing && (loop || EngineHost.s_time < m_end); } }

		public void Play()
		{
			m_playing = true;
			m_end = EngineHost.s_time + (clip == null ? 0f : clip.length);
		}

		public void Stop() { m_playing = false; }
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { }
		/// <summary>
		/// ReadPixels and Apply do nothing here. Unity copies screen pixels into the texture and
		/// uploads them.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// A fixed 720 by 1280 portrait size. Unity reports the camera's actual pixel viewport.
		/// </summary>
		public int pixelWidth { get { return 720; } }
		public int pixelHeight { get { return 1280; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public class Animation : Behaviour
	{
		/// <summary>
		/// Always returns true without playing. Unity returns false when there is no default clip
		/// to play.
		/// </summary>
		public bool Play() { return true; }
	}
}
