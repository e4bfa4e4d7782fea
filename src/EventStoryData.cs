using System.Collections.Generic;

// One event story (a question asked in the office) (XML/EventStoryData.xml).
public class EventStoryData {
	public int index;
	public int rankType;				// eRankType: who asks, seen from the player
	public int randomQuestioner;		// grade of the colleague asking now, 0 = none
	public int retirementIndex;			// ending used when refusing ends the game
	public Dictionary<int, int> respondentList = new Dictionary<int, int>();	// grades that get a HighRank/LowRank story
	public Dictionary<int, int> questionerList = new Dictionary<int, int>();	// grades that may ask (Equal: grades that get it)
	public Dictionary<int, float> okRewardList = new Dictionary<int, float>();		// eOkRewardType -> value
	public Dictionary<int, float> cancelRewardList = new Dictionary<int, float>();	// eCancelRewardType -> value

	// Picks the asking colleague: a grade of questionerList (any grade when it is empty) above the
	// player for HighRank, below for LowRank; the player's own grade for Equal; 0 when none fits.
	public void SetRandomQuestioner (eRankType rankType, int myGrade) {
		if (rankType == eRankType.Equal) {
			randomQuestioner = myGrade;
			return;
		}

		List<int> grades = new List<int> ();
		for (int grade = 1; grade <= 12; grade++) {
			bool fits = (rankType == eRankType.HighRank) ? grade > myGrade : grade < myGrade;
			if (fits && (questionerList.Count == 0 || questionerList.ContainsValue (grade))) {
				grades.Add (grade);
			}
		}

		randomQuestioner = (grades.Count > 0) ? grades[UnityEngine.Random.Range (0, grades.Count)] : 0;
	}
}
