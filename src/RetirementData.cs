// One way the game can end, with its survival percent (XML/RetirementData.xml).
public class RetirementData {
	public int index;
	public float percent;
	public float increasedPercent;
	public float maxPercent;
	public string gameEndTextImgPath;	// I2 term of the end text image
}
