// Starting values of a new player (XML/InitPlayerData.xml).
public class InitPlayerData {
	public int level;
	public int grade;
	public int money;
	public int experience;
	/// <summary>
	/// Besides being the starting HP, PlayerInfo uses this each time it is built as the base of
	/// maxHP, before adding the bought HP and leadership rows.
	/// </summary>
	public int hp;
	public float hpChargingTime;
	public int workSpeed;
	public int workAbility;
	public int numOfPossibleAdventure;
	public float increasedPromotionPercent;
	public int touchHPConsume;
	public int promotionFailCount;
	public int positiveAnswerCount;
	public int totalPositiveAnswerCount;
	public int negativeAnswerCount;
	public int totalNegativeAnswerCount;
}
