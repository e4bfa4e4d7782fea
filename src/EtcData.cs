// Tuning numbers of the game rules (XML/EtcData.xml).
public class EtcData {
	/// <summary>
	/// Field names must match the EtcData.xml attributes; XMLManager sets them by name.
	/// </summary>
	public int addPromotionPercentAtClassType;
	public int contractEmployeeFailCount;
	public int promotionFailCount;
	public int employerTextCount;
	public int eventStoryCheckNum;
	public float eventStoryPercent;
	public int feverTimeCheckNum;
	public float feverTimePercent;
	public int loadingTextCount;
	public int lowRankEmployeeAngerCheckNum;
	public int negativeAnswerCheckNum;
	public int partTimeJobRewardMin;
	public int partTimeJobRewardMax;
	public int repeatOpeningNum;
	public int skipOpeningNum;
}
