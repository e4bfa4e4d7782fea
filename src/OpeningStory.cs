// One opening story, in level order (XML/OpeningStory.xml).
public class OpeningStory {
	public int index;
	public float clickTextViewTime;
}
