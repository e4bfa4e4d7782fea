/*
 * Checks that every localization term the game can ask for resolves to a non-empty translation.
 * One test scans the source files for string literals passed to GetTermTranslation. The other
 * builds term names from data-table indices and counts: Rows reads indices from XML resources, and
 * Family expands each index through one or more name patterns. Both collect the terms whose lookup
 * returns "" and assert that none are left.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using I2.Loc;
using Xunit;

public class DataTermsTests
{
	[Fact]
	public void EveryLiteralTermInTheCodeHasAText()
	{
		TestGame.Start();
		// The regex captures only a literal first argument, so GetTermTranslation("ShopItem01")
		// yields ShopItem01, while calls that pass a variable or a concatenation are not matched
		// at all.
		var missing = Directory.GetFiles(TestGame.RepoFile("src"), "*.cs")
			.SelectMany(f => Regex.Matches(File.ReadAllText(f), @"GetTermTranslation\s*\(\s*""([^""]+)""").Select(m => m.Groups[1].Value))
			.Distinct().Where(term => term != "GradeName" && LocalizationManager.GetTermTranslation(term) == "").ToList();
		// The list of failing terms is asserted empty so a failure names them.
		Assert.Empty(missing);
	}

	static IEnumerable<int> Rows(string xml)
	{
		// Reads src/Resources/XML/<xml>.xml and parses the "index" attribute of each child of the
		// root; int.Parse throws on a non-numeric index.
		return XDocument.Load(TestGame.RepoFile("src/Resources/XML/" + xml + ".xml")).Root.Elements().Select(e => int.Parse(e.Attribute("index").Value));
	}

	static IEnumerable<string> Family(IEnumerable<int> rows, params string[] formats)
	{
		// Crosses every row with every pattern; {0:00} pads to two digits, so row 7 with
		// "GradeName{0:00}" gives GradeName07, while row 123 gives GradeName123.
		return rows.SelectMany(i => formats.Select(f => string.Format(f, i)));
	}

	[Fact]
	public void EveryRowAPatternFamilyCanReachHasItsTerms()
	{
		GameManager gm = TestGame.Load();
		// Indices come from dictionary keys, the index field of each retirement entry, XML rows,
		// or 1-based counts; EmployerText covers only 1 to employerTextCount - 1.
		var terms = Family(gm.gradeDataList.Keys.Concat(gm.subGradeDataList.Keys), "GradeName{0:00}", "GradeDesc{0:00}")
			.Concat(Family(gm.retirementDataList.Values.Select(d => d.index), "RetirementTitle{0:00}", "RetirementDesc{0:00}"))
			.Concat(Family(gm.adventureDataList.Keys, "AdventureTitle{0:00}", "AdventureDesc01_{0:00}", "AdventureDesc02_{0:00}", "AdventureResultFail{0:00}"))
			.Concat(Family(Rows("EventStoryData"), "EventStoryTitle{0:00}", "EventStoryDesc{0:00}", "EventStorySubDesc{0:00}", "EventStoryOkLabel{0:00}",
				"EventStoryCancelLabel{0:00}", "EventStoryOkAnswer{0:00}", "EventStoryCancelAnswer{0:00}"))
			.Concat(Family(Rows("OpeningStory"), "OpeningStory{0:00}"))
			.Concat(Family(Rows("PushMessageData"), "PushMessage{0:00}"))
			.Concat(Family(Enumerable.Range(1, gm.GetTutorialTextDataListCount()), "TutorialText{0:00}", "TutorialText{0:00}_01"))
			.Concat(Family(Enumerable.Range(1, gm.GetUpgradeWorkDataListCount()), "UpgradeWork{0:00}"))
			.Concat(Family(Enumerable.Range(1, gm.GetUpgradeTalkingDataListCount()), "UpgradeTalking{0:00}"))
			.Concat(Family(Enumerable.Range(1, gm.GetUpgradeHPDataListCount()), "UpgradeHP{0:00}"))
			.Concat(Family(Enumerable.Range(1, gm.GetUpgradeLeaderShipDataListCount()), "UpgradeLeaderShip{0:00}"))
			.Concat(Family(Enumerable.Range(1, gm.GetShopItemDataListCount()), "ShopItem{0:00}"))
			.Concat(Family(Enumerable.Range(1, gm.etcData.loadingTextCount), "LoadingText{0:00}"))
			.Concat(Family(Enumerable.Range(1, gm.etcData.employerTextCount - 1), "EmployerText{0:00}"));
		Assert.Empty(terms.Where(t => LocalizationManager.GetTermTranslation(t) == ""));
	}
}
