/*
 * Plain data for one adventure: its index, ending index, cost and two reward maps, which start
 * empty rather than null.
 */
using System.Collections.Generic;

// One adventure (XML/AdventureData.xml).
public class AdventureData {
	public int index;
	public int retirementIndex;
	public int requireMoney;
	public Dictionary<int, float> successRewardList = new Dictionary<int, float>();	// eOkRewardType -> value
	public Dictionary<int, float> failRewardList = new Dictionary<int, float>();		// eCancelRewardType -> value
}
