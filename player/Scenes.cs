// The host's stand-in for the game's scene assets: EngineHost.SceneLoader builds scene i (eSceneType) under a "UI Root".
// Each scene is built under an inactive root, wired, then switched on, so Awake/OnEnable run as Unity runs them on load.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	public const string RootName = "UI Root";
	public const int Desks = 12;
	/// <summary>Scenes loaded so far (the host runs the new scene's first frame after a command that loaded one).</summary>
	public static int Loads;

	/// <summary>EngineHost.SceneLoader. The three scenes without a script of their own stand for the scene that follows them.</summary>
	public static void Load(int index)
	{
		Loads++;
		switch ((eSceneType)index)
		{
			case eSceneType.StartMenu:
			case eSceneType.CompanyChoice: Single(typeof(StartMenu)); break;
			case eSceneType.Loading: Single(typeof(Loading)); break;
			case eSceneType.Opening:
			case eSceneType.Company: Single(typeof(Opening)); break;
			case eSceneType.GameMain:
			case eSceneType.NewGame: Office(); break;
			default: Console.WriteLine("[host] no scene " + index); break;
		}
	}

	static GameObject NewRoot()
	{
		GameObject root = new GameObject(RootName);
		root.SetActive(false);
		return root;
	}

	static T Host<T>(GameObject root, string name, params Type[] with) where T : Component
	{
		GameObject go = Wiring.Child(root, name);
		foreach (Type t in with) Wiring.Add(go, t);
		return Wiring.Add<T>(go);
	}

	// StartMenu (with its Logo, camera and version label), Loading, Opening: one script, wired.
	static void Single(Type script)
	{
		GameObject root = NewRoot();
		GameObject go = Wiring.Child(root, script.Name);
		Wiring.Wire(Wiring.Add(go, script));
		root.SetActive(true);
	}

	// The office: bars, background, 12 desks and 12 colleagues (grade = position + 1), the player, boss and secretary,
	// then GameMain last, pointing at them (so everything it calls in Awake is awake).
	static void Office()
	{
		GameObject root = NewRoot();
		UITop top = Host<UITop>(root, "UITop");
		Wiring.Wire(top);
		UIBottom bottom = Host<UIBottom>(root, "UIBottom");
		Wiring.Wire(bottom);
		Wiring.Wire(Host<SkyBackground>(root, "SkyBackground"));

		GameObject desks = Wiring.Child(root, "Desks");
		GameObject people = Wiring.Child(root, "Colleagues");
		List<Desk> deskList = new List<Desk>();
		List<Character> characterList = new List<Character>();
		for (int g = 1; g <= Desks; g++)
		{
			Desk desk = Host<Desk>(desks, string.Format("Desk{0:00}", g));
			desk.grade = (eGrade)g;
			deskList.Add(desk);

			Character ch = Host<Character>(people, string.Format("Character{0:00}", g), typeof(UISprite), typeof(CharacterAnimation), typeof(BoxCollider));
			ch.GetComponent<UISprite>().spriteName = string.Format("Character_01_{0:00}_1", g);	// animation prefix = name minus "_1"
			ch.grade = (eGrade)g;
			Wiring.Wire(ch);
			characterList.Add(ch);
		}

		MyCharacter me = Host<MyCharacter>(root, "MyCharacter", typeof(UISprite), typeof(CharacterAnimation), typeof(BoxCollider));
		Wiring.Wire(me);
		EmployerCharacter boss = Host<EmployerCharacter>(root, "EmployerCharacter", typeof(UISprite), typeof(CharacterAnimation));
		boss.GetComponent<UISprite>().spriteName = "Character_01_09_1";
		Wiring.Wire(boss);
		SecretaryCharacter secretary = Host<SecretaryCharacter>(root, "SecretaryCharacter", typeof(UISprite));
		Wiring.Wire(secretary);

		GameMain main = Host<GameMain>(root, "GameMain");
		main.uiTop = top;
		main.uiBottom = bottom;
		main.myCharcter = me;
		main.employerChar = boss;
		main.secretaryChar = secretary;
		main.deskList = deskList;
		main.characterList = characterList;
		Wiring.Wire(main);
		root.SetActive(true);
	}
}
