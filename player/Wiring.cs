// The host's stand-in for what Unity's editor saves in scenes and prefabs: it fills a component's public fields with
// child objects by reflection, plus a short table of what the game relies on that cannot be inferred
// (shared/notes/resources.md section 5).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Wiring
{
	const int MaxDepth = 3;
	const int DefaultCount = 3;

	// List sizes the code indexes directly; other lists get DefaultCount (CollectionViewItem's lists need 3).
	static readonly Dictionary<string, int> Counts = new Dictionary<string, int>
	{
		{ "UITop.btnTPList", 5 },					// [0] Setting, [1] GoldPlus, [2] Volunteer, [3] Ranking, [4] Camera
		{ "GameEndPopup.endIconList", 3 },			// fill panel, box, pop image
		{ "GameEndPopup.endTextList", 5 },			// [0..3] other languages, [4] English
		{ "TutorialPopup.tutorialObjList", 11 },	// 1-based pages, one per tutorial text row
	};

	// Components that sit on another field's object ("" = the owner's own object).
	static readonly Dictionary<string, string> Beside = new Dictionary<string, string>
	{
		{ "Character.helpSpriteTS", "helpSprite" }, { "Character.helpSpriteTR", "helpSprite" },
		{ "Character.sleepSpriteTA", "sleepSprite" }, { "Character.sleepSpriteTR", "sleepSprite" },
		{ "Logo.blackSpriteTwA", "blackBack" }, { "Opening.backTP", "background" }, { "FeverTimePopup.m_tp", "m_img" },
		{ "EmployerCharacter.m_sprite", "" }, { "EmployerCharacter.m_ch", "" },
	};

	// Companion components the code fetches from a field's object (from each entry of a list).
	static readonly Dictionary<string, Type[]> Extra = new Dictionary<string, Type[]>
	{
		{ "StartMenu.logo", Types(typeof(Logo)) },
		{ "StartMenu.background", Types(typeof(TweenPosition)) },
		{ "StartMenu.btnStart", Types(typeof(UISprite), typeof(TweenPosition), typeof(Animation)) },
		{ "StartMenu.titleTextList", Types(typeof(TweenPosition), typeof(TweenScale)) },
		{ "StartMenu.titleEffectList", Types(typeof(TweenAlpha), typeof(TweenScale)) },
		{ "Loading.character", Types(typeof(CharacterAnimation)) },
		{ "Opening.character", Types(typeof(CharacterAnimation)) },
		{ "Opening.storyLabel", Types(typeof(TypewriterEffect)) },
		{ "Opening.charBack", Types(typeof(TweenPosition), typeof(TweenAlpha)) },
		{ "CharacterBase.expAniList", Types(typeof(TweenPosition)) },
		{ "CharacterBase.moneyAniList", Types(typeof(TweenPosition)) },
		{ "CharacterBase.hardWorkAniList", Types(typeof(TweenAlpha), typeof(TweenPosition)) },
		{ "EmployerCharacter.m_text", Types(typeof(TweenPosition), typeof(TweenAlpha)) },
		{ "SecretaryCharacter.m_text", Types(typeof(TweenPosition), typeof(TweenAlpha)) },
		{ "EventStoryPopup.character", Types(typeof(CharacterAnimation)) },
		{ "EventStoryPopup.btnOkAlert", Types(typeof(TweenAlpha), typeof(TweenPosition)) },
		{ "EventStoryPopup.btnCancelAlert", Types(typeof(TweenPosition)) },
		{ "PromotionSuccessPopup.character", Types(typeof(CharacterAnimation)) },
		{ "AdventurePopup.descLabel01", Types(typeof(TypewriterEffect)) },
		{ "AdventurePopup.descLabel02", Types(typeof(TypewriterEffect)) },
		{ "AdventureChargePopup.btnAD", Types(typeof(UISprite), typeof(BoxCollider), typeof(UIButtonScale)) },
		{ "ShopPopupItem.btnBuy", Types(typeof(UISprite), typeof(UIButtonScale), typeof(BoxCollider)) },
		{ "UpgradeViewItem.btnBuy", Types(typeof(UISprite), typeof(UIButtonScale)) },
		{ "TutorialViewItem.btnOpen", Types(typeof(UISprite)) },
		{ "CollectionViewItem.buttonList", Types(typeof(BoxCollider), typeof(UISprite), typeof(UIButtonScale)) },
		{ "GameEndPopup.endIconList", Types(typeof(TweenAlpha)) },
		{ "GameEndPopup.endTextList", Types(typeof(TweenAlpha)) },
	};

	// UILabel children found by search (GetComponent(s)InChildren).
	static readonly Dictionary<string, int> LabelChildren = new Dictionary<string, int>
	{
		{ "CommonPopup.descOne", 1 }, { "CommonPopup.descTwo", 2 }, { "ShopPopupItem.btnBuy", 1 },
		{ "UpgradeViewItem.btnBuy", 1 }, { "CollectionViewItem.numberList", 1 }, { "TutorialPopup.tutorialObjList", 4 },
	};

	// Objects inactive at start (besides every screenEffect*, which the popups switch on themselves).
	static readonly HashSet<string> Inactive = new HashSet<string>
	{
		"StartMenu.characterGroup", "Opening.clickLabel", "Opening.charBack", "SecretaryCharacter.m_text",
		"CharacterBase.expAniList", "CharacterBase.moneyAniList", "CharacterBase.hardWorkAniList",
		"Character.helpSprite", "Character.eventSprite", "Character.sleepSprite", "Character.fireEffectSprite",
		"MyCharacter.fireEffectSprite", "MyCharacter.eventSprite", "EventStoryPopup.btnOkAlert", "EventStoryPopup.btnCancelAlert",
	};

	// Sprite names set in the assets that the code never sets itself.
	static readonly Dictionary<string, string> Sprites = new Dictionary<string, string>
	{
		{ "Logo.logoSprite", "Logo" }, { "Character.helpSprite", "HelpIcon" }, { "Character.eventSprite", "QuestionIcon" },
		{ "Character.sleepSprite", "SleepIcon" }, { "Character.fireEffectSprite", "FireEffect" },
		{ "MyCharacter.eventSprite", "QuestionIcon" }, { "MyCharacter.fireEffectSprite", "FireEffect" },
	};

	// Row prefab of each scroll popup.
	static readonly Dictionary<string, Type> Rows = new Dictionary<string, Type>
	{
		{ "ShopPopup.scrollViewItem", typeof(ShopPopupItem) }, { "UpgradeViewPopup.scrollViewItem", typeof(UpgradeViewItem) },
		{ "CollectionViewPopup.scrollViewItem", typeof(CollectionViewItem) }, { "TutorialViewPopup.scrollViewItem", typeof(TutorialViewItem) },
	};

	static Type[] Types(params Type[] types) { return types; }

	static readonly Dictionary<Type, GameObject> s_prefabs = new Dictionary<Type, GameObject>();

	/// <summary>EngineHost.PrefabSource: "Prefabs/&lt;Type&gt;" gives a prefab with that component on its root, wired; else null.</summary>
	public static UnityEngine.Object PrefabSource(string path)
	{
		if (path == null || !path.StartsWith("Prefabs/")) return null;
		Type t = GameType(path.Substring("Prefabs/".Length));
		return t != null && typeof(MonoBehaviour).IsAssignableFrom(t) ? Prefab(t) : null;
	}

	/// <summary>The prefab of a component type (built once, kept across EngineHost.Reset).</summary>
	public static GameObject Prefab(Type t)
	{
		GameObject go;
		if (s_prefabs.TryGetValue(t, out go)) return go;
		go = EngineHost.MakePrefab(new GameObject(t.Name));
		s_prefabs[t] = go;
		if (t == typeof(SoundManager))
			for (int i = 0; i < 4; i++) go.AddComponent<AudioSource>();	// the effect pool
		Wire(go.AddComponent(t), 0);
		return go;
	}

	/// <summary>A type of the game (or of its stand-ins) by name, or null.</summary>
	public static Type GameType(string name)
	{
		return typeof(GameMain).Assembly.GetType(name);
	}

	/// <summary>A child object under parent (added before any component, so nothing wakes while a scene or prefab is built).</summary>
	public static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		return go;
	}

	/// <summary>Adds a component unless the object has one; tweens made here start disabled (the code plays them).</summary>
	public static Component Add(GameObject go, Type t)
	{
		Component c = go.GetComponent(t);
		if (c != null) return c;
		c = go.AddComponent(t);
		if (c is UITweener) ((UITweener)c).enabled = false;
		return c;
	}

	public static T Add<T>(GameObject go) where T : Component { return (T)Add(go, typeof(T)); }

	/// <summary>Fills the null public/[SerializeField] fields of c (and empty lists), then applies the table.</summary>
	public static void Wire(Component c, int depth = 0)
	{
		for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
				string key = t.Name + "." + f.Name;
				Type ft = f.FieldType;
				Type item = ft.IsArray ? ft.GetElementType()
					: ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
				if (item != null && IsRef(item))
				{
					IList old = (IList)f.GetValue(c);
					if (old != null && old.Count > 0) continue;
					int n;
					if (!Counts.TryGetValue(key, out n)) n = DefaultCount;
					IList list = ft.IsArray ? (IList)Array.CreateInstance(item, n) : (IList)Activator.CreateInstance(ft);
					for (int i = 0; i < n; i++)
					{
						object o = Make(c, key, f.Name + "[" + i + "]", item, depth);
						if (ft.IsArray) list[i] = o;
						else list.Add(o);
					}
					f.SetValue(c, list);
				}
				else if (IsRef(ft) && (UnityEngine.Object)f.GetValue(c) == null)
					f.SetValue(c, Field(c, t, f, depth));
			}
		}
		Fix(c);
	}

	static bool IsRef(Type t)
	{
		return t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
	}

	static object Field(Component c, Type declaring, FieldInfo f, int depth)
	{
		string key = declaring.Name + "." + f.Name;
		Type row;
		if (Rows.TryGetValue(key, out row)) return Prefab(row);
		string host;
		if (Beside.TryGetValue(key, out host))
		{
			GameObject go = c.gameObject;
			if (host != "")
			{
				FieldInfo hf = declaring.GetField(host);
				if ((UnityEngine.Object)hf.GetValue(c) == null) hf.SetValue(c, Field(c, declaring, hf, depth));
				go = ((Component)hf.GetValue(c)).gameObject;
			}
			return Add(go, f.FieldType);
		}
		return Make(c, key, f.Name, f.FieldType, depth);
	}

	// A child object for a field (or a list entry) with its component, companions, label children and start state.
	static object Make(Component owner, string key, string name, Type t, int depth)
	{
		GameObject go = Child(owner.gameObject, name);
		Component c = t == typeof(GameObject) ? null : t == typeof(Transform) ? go.transform : Add(go, t);
		Type[] extra;
		if (Extra.TryGetValue(key, out extra))
			foreach (Type e in extra)
			{
				Component ec = Add(go, e);
				if (IsGame(e) && depth < MaxDepth) Wire(ec, depth + 1);
			}
		int labels;
		if (LabelChildren.TryGetValue(key, out labels))
			for (int i = 0; i < labels; i++) Add<UILabel>(Child(go, "label" + (i + 1)));
		string sprite;
		if (Sprites.TryGetValue(key, out sprite)) go.GetComponent<UISprite>().spriteName = sprite;
		if (Inactive.Contains(key) || name.StartsWith("screenEffect")) go.SetActive(false);
		if (c != null && IsGame(t) && depth < MaxDepth) Wire(c, depth + 1);
		return c == null ? (object)go : c;
	}

	// A game behaviour whose fields get wired (not an engine or NGUI stand-in: a UISprite's atlas stays unset).
	static bool IsGame(Type t)
	{
		return typeof(MonoBehaviour).IsAssignableFrom(t) && t.Namespace == null && !typeof(UIRect).IsAssignableFrom(t) && !typeof(UITweener).IsAssignableFrom(t);
	}

	static void Handler(UITweener tw, MonoBehaviour target, string method) { tw.onFinished.Add(new EventDelegate(target, method)); }

	// What the table says beyond fields: tween finished handlers, fades that play on enable, named sprites, the version.
	static void Fix(Component c)
	{
		if (c is StartMenu)
		{
			StartMenu s = (StartMenu)c;
			s.versionLabel.text = "1.0.0";
			TweenPosition tp = s.btnStart.GetComponent<TweenPosition>();
			tp.enabled = true;	// slides in when the button shows
			Handler(tp, s, "OnFinishedBtnStart");
		}
		else if (c is Opening)
		{
			Opening o = (Opening)c;
			o.skipLabel.transform.SetParent(o.btnSkip.transform);
		}
		else if (c is UITop)
		{
			UITop u = (UITop)c;
			string[] names = { "Setting", "GoldPlus", "Volunteer", "Ranking", "Camera" };
			for (int i = 0; i < names.Length; i++) Handler(u.btnTPList[i], u, "OnFinishedClick" + names[i]);
		}
		else if (c is GameMain)
		{
			// The alert label's NGUI parent carries the fade and the move; the fade's end hides it.
			GameMain g = (GameMain)c;
			GameObject alert = Child(g.gameObject, "alert");
			Add<UIWidget>(alert);
			Handler(Add<TweenAlpha>(alert), g, "OnFinishedAlertObj");
			Add<TweenPosition>(alert);
			g.alertLabel.transform.SetParent(alert.transform);
		}
		else if (c is EventStoryPopup)
		{
			// The lack-of-money labels sit on the alerts that OnClickOk shows.
			EventStoryPopup e = (EventStoryPopup)c;
			e.buttonOkAlertLabel.transform.SetParent(e.btnOkAlert.transform);
			e.buttonCancelAlertLabel.transform.SetParent(e.btnCancelAlert.transform);
		}
		else if (c is GameEndPopup)
		{
			GameEndPopup p = (GameEndPopup)c;
			List<UISprite> fades = new List<UISprite>(p.endTextList);
			fades.Add(p.endIconList[1]);
			foreach (UISprite s in fades)
			{
				TweenAlpha ta = s.GetComponent<TweenAlpha>();
				ta.from = 0f;
				ta.to = 1f;
				ta.duration = 0.5f;
				ta.enabled = true;	// Awake sets alpha 0; the fade plays when the sprite shows
			}
		}
		else if (c is TutorialPopup)
		{
			TutorialPopup p = (TutorialPopup)c;
			foreach (int page in new int[] { 8, 11 })
				for (int i = 1; i <= 5; i++)
					Add<UISprite>(Child(p.tutorialObjList[page - 1], "EndText0" + i));
		}
		if (c is CharacterBase)
		{
			CharacterBase b = (CharacterBase)c;
			if (b.hardWorkAniList.Count > 0) Handler(b.hardWorkAniList[0].GetComponent<TweenAlpha>(), b, "OnFinishedHardWorkAni");
		}
	}
}
