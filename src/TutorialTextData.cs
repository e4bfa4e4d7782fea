// One tutorial page (XML/TutorialTextData.xml).
public class TutorialTextData {
	public int index;
}
