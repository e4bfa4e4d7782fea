// One step of the leadership upgrade (XML/UpgradeLeaderShipData.xml).
public class UpgradeLeaderShipData {
	public int index;
	public int type;					// eUpgradeLeaderShipType
	public int price;
	public int upgradeLeaderShipHP;
	public int upgradeLeaderShipMoney;
	public int upgradeLeaderShipExp;
}
