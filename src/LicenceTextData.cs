// One licence text (XML/LicenceTextData.xml).
public class LicenceTextData {
	public string text;
}
