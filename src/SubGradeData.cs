using System.Collections.Generic;

// A hidden sub-grade (SalaryThief, Angel, Devil, PartTimeJobKing) (XML/SubGradeData.xml).
public class SubGradeData {
	public int index;					// (int)eSubGrade
	public string imgPath;
	public int checkNum;
	public float percent;
	public Dictionary<int, float> rewardList = new Dictionary<int, float>();	// eSubGradeRewardType -> value
}
