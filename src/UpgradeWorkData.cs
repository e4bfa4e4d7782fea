// One step of the work upgrade (XML/UpgradeWorkData.xml).
public class UpgradeWorkData {
	public int index;
	public int type;					// eUpgradeWorkType
	public int price;
	public int upgradeWorkAbility;
	public int upgradeTouchWorkAbility;
	public int reducedHelpMaxTime;
}
