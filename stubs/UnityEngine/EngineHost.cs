// Stand-in for Unity's engine API (UnityEngine): the host hooks. The console player and the tests play the engine's part
// through this class: they run frames of 1/30 s, press the back key, pause/resume/quit the app, load scenes and enumerate objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		public const float FrameTime = 1f / 30f;

		static string s_dataDir;

		/// <summary>Folder for PlayerPrefs and service stand-ins: env GAME_DATA_DIR, else ~/.officegame; created on demand. Settable.</summary>
		public static string DataDir
		{
			get
			{
				string d = s_dataDir;
				if (string.IsNullOrEmpty(d))
					d = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(d))
					d = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".officegame");
				Directory.CreateDirectory(d);
				return d;
			}
			set { s_dataDir = value; }
		}

		/// <summary>Folder that Resources.Load reads files from: &lt;output&gt;/Resources.</summary>
		public static string ResourcesDir
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		/// <summary>Called (at the end of the frame) with the index given to Application.LoadLevel, after the old scene is destroyed.</summary>
		public static Action<int> SceneLoader;
		/// <summary>Asked by Resources.Load for paths that are not files (e.g. "Prefabs/CommonPopup"); return null if unknown.</summary>
		public static Func<string, Object> PrefabSource;
		/// <summary>Debug.Log/LogError print only while this is true.</summary>
		public static bool Log;
		/// <summary>Set by Application.Quit() and by Quit().</summary>
		public static bool Quitting;
		/// <summary>Exceptions thrown by game code that the engine called (messages, invokes, coroutines, NextFrame actions, SceneLoader).
		/// Like Unity, the engine reports them (one line on stderr) and goes on.</summary>
		public static List<Exception> Errors = new List<Exception>();

		internal static List<GameObject> s_objects = new List<GameObject>();
		internal static List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		internal static List<Object> s_destroyQueue = new List<Object>();
		internal static int s_loadLevel = -1;
		internal static int s_frame;
		internal static double s_time;
		internal static bool s_backDown;
		static bool s_backPending;
		static bool s_quitSent;
		static List<Action> s_next = new List<Action>();
		static List<InvokeItem> s_invokes = new List<InvokeItem>();
		internal static List<Routine> s_routines = new List<Routine>();
		const double Eps = 1e-4;

		class InvokeItem
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
			public double rate;	// < 0: once
		}

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator e;
			public string name;
			public int kind;	// 0: next frame, 1: seconds, 2: end of frame
			public double due;
			public int frame;
			public bool done;
		}

		/// <summary>Runs a at the start of the next frame.</summary>
		public static void NextFrame(Action a) { s_next.Add(a); }

		/// <summary>Live GameObjects (not destroyed, not prefabs), in creation order.</summary>
		public static List<GameObject> AllObjects
		{
			get
			{
				List<GameObject> list = new List<GameObject>();
				foreach (GameObject go in s_objects)
					if (!go.m_destroyed && !go.IsAsset) list.Add(go);
				return list;
			}
		}

		/// <summary>Live root GameObjects (no parent), in creation order.</summary>
		public static List<GameObject> Roots
		{
			get
			{
				List<GameObject> list = new List<GameObject>();
				foreach (GameObject go in AllObjects)
					if (go.m_transform.m_parent == null) list.Add(go);
				return list;
			}
		}

		/// <summary>Marks a root GameObject as a prefab asset: it and its children get no lifecycle messages, are not listed, not found,
		/// and not destroyed by scene loads or Reset. Mark it before adding components; Instantiate makes live copies.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			go.m_isPrefab = true;
			return go;
		}

		/// <summary>Makes Input.GetKeyDown(KeyCode.Escape) true during the next frame.</summary>
		public static void PressBack() { s_backPending = true; }

		/// <summary>Runs frames for the given span (rounded to whole frames of 1/30 s); stops early once Quitting is set.</summary>
		public static void Run(float seconds)
		{
			int n = (int)Math.Round(seconds * 30.0);
			for (int i = 0; i < n && !Quitting; i++)
				Frame();
		}

		/// <summary>One frame: NextFrame actions, Start, Update, invokes, coroutines, then end of frame
		/// (WaitForEndOfFrame, destroys, pending LoadLevel).</summary>
		public static void Frame()
		{
			s_frame++;
			s_time = s_frame / 30.0;
			s_backDown = s_backPending;
			s_backPending = false;

			Action[] acts = s_next.ToArray();
			s_next.Clear();
			foreach (Action a in acts)
			{
				try { a(); }
				catch (Exception ex) { Report(ex, "NextFrame"); }
			}

			MonoBehaviour[] list = s_behaviours.ToArray();
			foreach (MonoBehaviour mb in list)
			{
				if (!mb.m_started && !mb.m_destroyed && mb.m_enabled && mb.m_gameObject.IsLiveActive)
				{
					mb.m_started = true;
					Send(mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in list)
			{
				if (mb.m_started && !mb.m_destroyed && mb.m_enabled && mb.m_gameObject.IsLiveActive)
					Send(mb, "Update");
			}

			RunInvokes();
			RunRoutines(false);
			RunRoutines(true);
			FlushDestroys();

			if (s_loadLevel >= 0)
			{
				int level = s_loadLevel;
				s_loadLevel = -1;
				foreach (GameObject root in Roots)
					if (!root.m_keep) DestroyNow(root);
				Application.loadedLevel = level;
				if (SceneLoader != null)
				{
					try { SceneLoader(level); }
					catch (Exception ex) { Report(ex, "SceneLoader"); }
				}
			}
			s_backDown = false;
		}

		/// <summary>Sends OnApplicationFocus/OnApplicationPause to the behaviours of active objects
		/// (pause: focus false then pause true; resume: pause false then focus true).</summary>
		public static void Pause(bool paused)
		{
			if (paused)
			{
				Broadcast("OnApplicationFocus", false);
				Broadcast("OnApplicationPause", true);
			}
			else
			{
				Broadcast("OnApplicationPause", false);
				Broadcast("OnApplicationFocus", true);
			}
		}

		/// <summary>Quits once: sends OnApplicationQuit, writes PlayerPrefs, then destroys all objects (OnDisable/OnDestroy); sets Quitting.</summary>
		public static void Quit()
		{
			Quitting = true;
			if (s_quitSent) return;
			s_quitSent = true;
			Broadcast("OnApplicationQuit", null);
			PlayerPrefs.Save();
			DestroyAll();
		}

		/// <summary>For tests: destroys every live object (with OnDisable/OnDestroy), clears NextFrame actions, invokes, coroutines,
		/// pending destroys and level loads, time, input, the quit flags and Errors; reachability back to reachable;
		/// PlayerPrefs are read again from DataDir on next use. Prefab assets, SceneLoader, PrefabSource and Log are kept.</summary>
		public static void Reset()
		{
			s_destroyQueue.Clear();
			s_loadLevel = -1;
			DestroyAll();
			s_objects.RemoveAll(go => !go.IsAsset);
			s_behaviours.Clear();
			s_destroyQueue.Clear();
			s_loadLevel = -1;
			s_next.Clear();
			s_invokes.Clear();
			s_routines.Clear();
			s_frame = 0;
			s_time = 0;
			s_backDown = false;
			s_backPending = false;
			Quitting = false;
			s_quitSent = false;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Application.loadedLevel = 0;
			PlayerPrefs.Forget();
			Errors.Clear();
		}

		// ---- internals ----

		static void DestroyAll()
		{
			foreach (GameObject root in Roots)
				DestroyNow(root);
		}

		internal static void Report(Exception ex, string where)
		{
			Errors.Add(ex);
			string top = ex.StackTrace == null ? "" : ex.StackTrace.Split('\n')[0].Trim();
			Console.Error.WriteLine("[exception] " + where + ": " + ex.GetType().Name + ": " + ex.Message + " " + top);
			if (Log) Console.Error.WriteLine(ex.ToString());
		}

		static Dictionary<ValueTuple<Type, string, bool>, MethodInfo> s_methods = new Dictionary<ValueTuple<Type, string, bool>, MethodInfo>();

		// The most-derived instance method of that name with no parameters (or one bool parameter when allowBool), any visibility.
		internal static MethodInfo FindMethod(Type type, string name, bool allowBool)
		{
			ValueTuple<Type, string, bool> key = ValueTuple.Create(type, name, allowBool);
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0 || (allowBool && ps.Length == 1 && ps[0].ParameterType == typeof(bool)))
					{
						found = m;
						break;
					}
				}
			}
			s_methods[key] = found;
			return found;
		}

		internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args, string where)
		{
			try { return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception ex) { Report(ex, mb.GetType().Name + "." + where); return null; }
		}

		internal static void Send(MonoBehaviour mb, string message)
		{
			MethodInfo m = FindMethod(mb.GetType(), message, false);
			if (m != null) Call(mb, m, null, message);
		}

		static void Broadcast(string message, object arg)
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
			{
				if (mb.m_destroyed || !mb.m_gameObject.IsLiveActive) continue;
				MethodInfo m = FindMethod(mb.GetType(), message, arg != null);
				if (m != null) Call(mb, m, m.GetParameters().Length == 1 ? new object[] { arg } : null, message);
			}
		}

		// Lifecycle: bring the behaviours of go and its children in line with whether go is live and active.
		internal static void Refresh(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				if (go.IsLiveActive) Activate(mb);
				else
				{
					Disable(mb);
					StopRoutines(mb, null);
				}
			}
			foreach (Transform t in go.m_transform.m_children.ToArray())
				Refresh(t.m_gameObject);
		}

		internal static void Activate(MonoBehaviour mb)
		{
			if (!mb.m_awoken)
			{
				mb.m_awoken = true;
				s_behaviours.Add(mb);
				Send(mb, "Awake");
			}
			if (mb.m_enabled && !mb.m_onEnabled && !mb.m_destroyed && mb.m_gameObject.IsLiveActive)
			{
				mb.m_onEnabled = true;
				Send(mb, "OnEnable");
			}
		}

		internal static void Disable(MonoBehaviour mb)
		{
			if (!mb.m_onEnabled) return;
			mb.m_onEnabled = false;
			Send(mb, "OnDisable");
		}

		internal static void QueueDestroy(Object o)
		{
			if (!s_destroyQueue.Contains(o)) s_destroyQueue.Add(o);
		}

		static void FlushDestroys()
		{
			while (s_destroyQueue.Count > 0)
			{
				Object o = s_destroyQueue[0];
				s_destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (o.m_destroyed) return;
			GameObject go = o as GameObject;
			Component comp = o as Component;
			if (go != null)
			{
				List<GameObject> tree = new List<GameObject>();
				Collect(go, tree);
				foreach (GameObject g in tree)
					foreach (Component c in g.m_components.ToArray())
						if (c is MonoBehaviour) Disable((MonoBehaviour)c);
				foreach (GameObject g in tree)
					foreach (Component c in g.m_components.ToArray())
						EndComponent(c);
				foreach (GameObject g in tree)
				{
					g.m_destroyed = true;
					s_objects.Remove(g);
				}
				Transform p = go.m_transform.m_parent;
				if (p != null) p.m_children.Remove(go.m_transform);
				go.m_transform.m_parent = null;
			}
			else if (comp != null)
			{
				if (comp is Transform) return;
				if (comp is MonoBehaviour) Disable((MonoBehaviour)comp);
				EndComponent(comp);
				comp.m_gameObject.m_components.Remove(comp);
			}
			else
				o.m_destroyed = true;
		}

		static void EndComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (mb.m_awoken && !mb.m_destroyed) Send(mb, "OnDestroy");
				s_behaviours.Remove(mb);
				StopRoutines(mb, null);
				CancelInvokes(mb, null);
			}
			c.m_destroyed = true;
		}

		static void Collect(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform t in go.m_transform.m_children)
				Collect(t.m_gameObject, into);
		}

		// ---- invokes ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			InvokeItem item = new InvokeItem();
			item.owner = owner;
			item.method = method;
			item.due = s_time + time;
			item.rate = rate;
			s_invokes.Add(item);
		}

		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			s_invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			List<InvokeItem> due = new List<InvokeItem>();
			foreach (InvokeItem i in s_invokes)
				if (i.due <= s_time + Eps) due.Add(i);
			due.Sort((a, b) => a.due.CompareTo(b.due));
			foreach (InvokeItem i in due)
			{
				if (!s_invokes.Contains(i)) continue;
				if (i.owner.m_destroyed)
				{
					s_invokes.Remove(i);
					continue;
				}
				if (i.rate > 0) i.due += i.rate;
				else s_invokes.Remove(i);
				MethodInfo m = FindMethod(i.owner.GetType(), i.method, false);
				if (m == null)
					Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
				else
					Call(i.owner, m, null, i.method);
			}
		}

		// ---- coroutines ----

		internal static Routine StartRoutine(MonoBehaviour owner, IEnumerator e, string name)
		{
			if (e == null) return null;
			if (!owner.m_gameObject.IsLiveActive)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Routine r = new Routine();
			r.owner = owner;
			r.e = e;
			r.name = name;
			s_routines.Add(r);
			Step(r);
			return r;
		}

		internal static void StopRoutines(MonoBehaviour owner, string name)
		{
			foreach (Routine r in s_routines)
				if (ReferenceEquals(r.owner, owner) && (name == null || r.name == name)) r.done = true;
			s_routines.RemoveAll(r => r.done);
		}

		static void Step(Routine r)
		{
			bool more;
			try { more = r.e.MoveNext(); }
			catch (Exception ex)
			{
				Report(ex, r.owner.GetType().Name + " coroutine");
				more = false;
			}
			if (r.done) return;
			if (!more)
			{
				r.done = true;
				s_routines.Remove(r);
				return;
			}
			object cur = r.e.Current;
			r.frame = s_frame;
			if (cur is WaitForSeconds)
			{
				r.kind = 1;
				r.due = s_time + ((WaitForSeconds)cur).m_seconds;
			}
			else if (cur is WaitForEndOfFrame) r.kind = 2;
			else r.kind = 0;
		}

		static void RunRoutines(bool endOfFrame)
		{
			foreach (Routine r in s_routines.ToArray())
			{
				if (r.done) continue;
				if (r.owner.m_destroyed || !r.owner.m_gameObject.IsLiveActive)
				{
					r.done = true;
					s_routines.Remove(r);
					continue;
				}
				if (endOfFrame ? r.kind == 2 : (r.frame < s_frame && (r.kind == 0 || (r.kind == 1 && r.due <= s_time + Eps))))
					Step(r);
			}
		}
	}
}
