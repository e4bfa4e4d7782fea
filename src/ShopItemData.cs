// One shop item: 1 buy_no_ad, 2 double_severance, then buy_gold_* (XML/ShopItemData.xml).
public class ShopItemData {
	public int index;
	public string id;
	public string priceStr;
	public int changeMoney;
}
