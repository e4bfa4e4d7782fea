/*
 * Runs a promotion stand-by animation on a fixed timeline started by Init. At 1.8 s the stand-by
 * group appears with a sound, at 4 s the caller's callback runs, and at 6.5 s the popup closes
 * itself.
 */
using UnityEngine;

public class PromotionPopup : UIBase
{
	public delegate void EndEffectPromotionPopupCallback();
	public UILabel standByLabel;
	public UISprite screenEffect01;
	public GameObject standByObj;
	/// <summary>
	/// Stored by Init and called once by EndEffectCallback at the 4 s mark.
	/// </summary>
	private EndEffectPromotionPopupCallback m_endEffectCallback;

	public void Init(string title, EndEffectPromotionPopupCallback callback)
	{
		standByLabel.text = title;
		m_endEffectCallback = callback;

		standByObj.SetActive(false);
		UISprite[] sprites = standByObj.GetComponentsInChildren<UISprite>();
		foreach(UISprite sprite in sprites)
		{
			// Alpha 0 makes every sprite under standByObj start invisible, even once the group is
			// activated.
			sprite.color = new Color(1.0f,1.0f,1.0f,0.0f);
		}

		screenEffect01.gameObject.SetActive(true);
		Invoke("OnFinishedScreenEffect01", 1.8f);
		Invoke("EndEffectCallback", 4.0f);
		Invoke("Close", 6.5f);
	}

	void OnFinishedScreenEffect01()
	{
		standByObj.SetActive(true);
		screenEffect01.color = new Color(1.0f,1.0f,1.0f,0.9f);
		SoundManager.instance.PlayEffect(eEffectSoundType.PenWriting);
	}

	void EndEffectCallback()
	{
		// A null callback is allowed and simply skipped.
		if( m_endEffectCallback != null )
			m_endEffectCallback();
	}
}
