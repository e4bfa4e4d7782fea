// One step of the HP upgrade (XML/UpgradeHPData.xml).
public class UpgradeHPData {
	public int index;
	public int type;					// eUpgradeHPType
	public int price;
	public int upgradeHP;
	public int upgradeHPChargeQuantity;
}
