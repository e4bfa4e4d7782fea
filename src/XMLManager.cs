/*
 * InitXML fills GameManager with every data table once, loading each XML asset through the generic
 * Load<T>. Load<T> creates one T per element and, for each attribute, finds the public field of
 * that name by reflection and chooses the enum type the field accepts from s_enumTypes. ParseField
 * turns dictionary text into entries and passes each single value to ParseValue, which returns a
 * string, an invariant-culture float or an int. A bad row throws, and nothing here catches it, so
 * InitXML stops partway.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;
using UnityEngine;

// Reads the game data in Resources/XML/<Name>.xml into GameManager.
// One element per row; each attribute sets the public field of the same name. Lists are written
// "key:value,key:value". A number may also be written as the name of the enum it stands for.
public class XMLManager : Singleton<XMLManager> {
	// The enum whose names a field accepts ("Class.field" first, then "field").
	private static readonly Dictionary<string, Type> s_enumTypes = new Dictionary<string, Type> () {
		{ "rankType", typeof(eRankType) },
		{ "okRewardList", typeof(eOkRewardType) },
		{ "successRewardList", typeof(eOkRewardType) },
		{ "cancelRewardList", typeof(eCancelRewardType) },
		{ "failRewardList", typeof(eCancelRewardType) },
		{ "rewardList", typeof(eSubGradeRewardType) },
		{ "SubGradeData.index", typeof(eSubGrade) },
		{ "RetirementData.index", typeof(eGameEndType) },
		{ "UpgradeWorkData.type", typeof(eUpgradeWorkType) },
		{ "UpgradeTalkingData.type", typeof(eUpgradeTalkingType) },
		{ "UpgradeHPData.type", typeof(eUpgradeHPType) },
		{ "UpgradeLeaderShipData.type", typeof(eUpgradeLeaderShipType) },
	};

	public void InitXML () {
		// Loaded once: the list adders of GameManager would take the rows a second time.
		GameManager gm = Singleton<GameManager>.instance;
		// initPlayerData is the first table stored below, so it marks that a load has already run.
		if (gm.initPlayerData != null) {
			return;
		}

		// Only the first row of these single-row tables is used; a file with no elements throws on
		// [0].
		gm.SetInitPlayerData (Load<InitPlayerData> ("InitPlayerData")[0]);
		gm.SetEtcData (Load<EtcData> ("EtcData")[0]);
		// Tables with an index pass it to GameManager as the key; the others are added in file
		// order.
		foreach (GradeData data in Load<GradeData> ("GradeData")) gm.AddGradeData (data.index, data);
		foreach (SubGradeData data in Load<SubGradeData> ("SubGradeData")) gm.AddSubGradeData (data.index, data);
		foreach (AdventureData data in Load<AdventureData> ("AdventureData")) gm.AddAdventureData (data.index, data);
		foreach (RetirementData data in Load<RetirementData> ("RetirementData")) gm.AddRetirementData (data.index, data);
		foreach (UpgradeWorkData data in Load<UpgradeWorkData> ("UpgradeWorkData")) gm.AddUpgradeWorkData (data);
		foreach (UpgradeTalkingData data in Load<UpgradeTalkingData> ("UpgradeTalkingData")) gm.AddUpgradeTalkingData (data);
		foreach (UpgradeHPData data in Load<UpgradeHPData> ("UpgradeHPData")) gm.AddUpgradeHPData (data);
		foreach (UpgradeLeaderShipData data in Load<UpgradeLeaderShipData> ("UpgradeLeaderShipData")) gm.AddUpgradeLeaderShipData (data);
		foreach (OpeningStory data in Load<OpeningStory> ("OpeningStory")) gm.AddOpeningStoryData (data);
		foreach (ShopItemData data in Load<ShopItemData> ("ShopItemData")) gm.AddShopItemData (data);
		foreach (EventStoryData data in Load<EventStoryData> ("EventStoryData")) gm.AddEventStoryData (data);
		foreach (TutorialTextData data in Load<TutorialTextData> ("TutorialTextData")) gm.AddTutorialTextData (data);
		foreach (LicenceTextData data in Load<LicenceTextData> ("LicenceTextData")) gm.AddLicenceTextData (data);
		foreach (PushMessageData data in Load<PushMessageData> ("PushMessageData")) gm.AddPushMessageData (data);
	}

	// The rows of XML/<name>, in file order.
	private static List<T> Load<T> (string name) where T : new() {
		List<T> rows = new List<T> ();
		XmlDocument doc = new XmlDocument ();
		// Resources.Load gives null for a missing asset, so a missing file throws here.
		doc.LoadXml ((Resources.Load ("XML/" + name) as TextAsset).text);
		foreach (XmlNode node in doc.DocumentElement.ChildNodes) {
			// Comments and text between elements are skipped, so only elements become rows.
			if (node.NodeType != XmlNodeType.Element) {
				continue;
			}

			T row = new T ();
			foreach (XmlAttribute attr in node.Attributes) {
				// An attribute with no public field of that name gives null here, and SetValue
				// then throws.
				FieldInfo field = typeof(T).GetField (attr.Name);
				Type enumType;
				// The class-specific key wins: the type attribute of UpgradeHPData finds
				// "UpgradeHPData.type", while rankType on EventStoryData falls back to "rankType".
				// If neither key exists, enumType stays null.
				if (!s_enumTypes.TryGetValue (typeof(T).Name + "." + attr.Name, out enumType)) {
					s_enumTypes.TryGetValue (attr.Name, out enumType);
				}
				field.SetValue (row, ParseField (field.FieldType, attr.Value, enumType));
			}
			rows.Add (row);
		}
		return rows;
	}

	private static object ParseField (Type type, string text, Type enumType) {
		if (!type.IsGenericType) {
			return ParseValue (type, text, enumType);
		}

		// Dictionary<key, value> from "key:value,key:value"
		Type[] args = type.GetGenericArguments ();
		IDictionary list = (IDictionary)Activator.CreateInstance (type);
		// Empty entries are dropped, so an empty attribute gives an empty dictionary, and
		// "1:2.5,3:10" for a Dictionary<int, float> gives {1: 2.5, 3: 10}. A repeated key throws
		// from Add, and an item with no colon throws on pair[1].
		foreach (string item in text.Split (new char[] {','}, StringSplitOptions.RemoveEmptyEntries)) {
			string[] pair = item.Split (':');
			// Only the key may be an enum name; the value is parsed without one.
			list.Add (ParseValue (args[0], pair[0].Trim (), enumType), ParseValue (args[1], pair[1].Trim (), null));
		}
		return list;
	}

	private static object ParseValue (Type type, string text, Type enumType) {
		if (type == typeof(string)) {
			return text;
		}
		if (type == typeof(float)) {
			// InvariantCulture makes the decimal separator a dot whatever the device's locale.
			return float.Parse (text, CultureInfo.InvariantCulture);
		}
		int number;
		// Any other type is read as an int: first as digits, otherwise as an enum name of
		// enumType. When enumType is null, Enum.Parse throws.
		if (!int.TryParse (text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number)) {
			number = Convert.ToInt32 (Enum.Parse (enumType, text));
		}
		return number;
	}
}
