// One push message: 1-2 lunch, 3-5 evening (XML/PushMessageData.xml).
public class PushMessageData {
	public int index;
	public int hour;
	public int minute;
}
