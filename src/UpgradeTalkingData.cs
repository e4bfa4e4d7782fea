// One step of the talking upgrade (XML/UpgradeTalkingData.xml).
public class UpgradeTalkingData {
	public int index;
	public int type;					// eUpgradeTalkingType
	public int price;
	public float upgradePromotionPercent;
	public int upgradeAddMoney;
	public int upgradeAddExp;
	public int upgradeLowRankWorkAbility;
}
