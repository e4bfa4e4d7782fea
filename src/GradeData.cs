// One grade (rank) of the office, 1..12 (XML/GradeData.xml).
public class GradeData {
	public int index;
	public string imgPath;				// sprite name format, {0} = animation set ("01")
	public int experience;				// experience needed for the promotion review
	public float promotionPercent;		// base promotion chance in percent
	public int severancePay;
	public int availableWork;			// most work the desk can hold
	public float helpMinTime;
	public float helpMaxTime;
	public int lowRankTouchHPConsume;
	public int lowRankMinusHPAtAddWork;
	public int partTimeJobRewardExp;
	public int rewardMoney;				// money per finished work at this desk
	public int rewardExp;				// experience per finished work at this desk
}
