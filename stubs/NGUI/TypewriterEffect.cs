// Stand-in for NGUI's TypewriterEffect: reveals the text of the UILabel on its object a few characters at a time
// (charsPerSecond, from its first Update) and destroys itself once the whole text is out.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 20;

	UILabel mLabel;
	string mFullText;
	string mShown;
	float mChars;

	void Update()
	{
		if (mLabel == null)
		{
			mLabel = GetComponent<UILabel>();
			if (mLabel == null)
				return;
			mFullText = mLabel.text;
			mShown = mLabel.text = "";
		}
		// Text set by someone else while typing takes over: it stays as set and the effect ends.
		if (mLabel.text != mShown)
		{
			Destroy(this);
			return;
		}

		mChars += charsPerSecond * Time.deltaTime;
		int n = (int)mChars;
		if (n >= mFullText.Length)
		{
			mLabel.text = mFullText;
			Destroy(this);
			return;
		}
		mShown = mLabel.text = mFullText.Substring(0, n);
	}
}
