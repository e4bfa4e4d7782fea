/*
 * Plays a promotion-success result in timed steps, and also shows character info and a character
 * image set through GameManager. After 1 s the second screen effect appears. 2.2 s later it is
 * replaced by the popup group and the success sound.
 */
using UnityEngine;

public class PromotionSuccessPopup : UIBase
{
	public UILabel titleLabel;
	public UILabel titleShadowLabel;
	public UILabel descLabel;
	public UILabel charInfoLabel;
	public UISprite character;
	public UISprite screenEffect01;
	public UISprite screenEffect02;
	public GameObject popupGroup;

	void Awake()
	{
		// Hidden at start, so the result text appears only after both screen effects.
		popupGroup.SetActive(false);
	}

	public void Init(string title, string desc, string charInfo, string imgPath)
	{
		titleLabel.text = title;
		descLabel.text = desc;
		charInfoLabel.text = charInfo;
		titleShadowLabel.text = title;

		screenEffect01.gameObject.SetActive(true);
		Invoke("ShowScreenEffect02", 1.0f);
		// The image is applied right away, but the sprite sits in popupGroup and is shown only
		// when the group is activated.
		Singleton<GameManager>.instance.SetCharacterImg(character, imgPath);
	}

	void ShowScreenEffect02()
	{
		screenEffect02.gameObject.SetActive(true);
		Invoke("OnFinishedScreenEffect02", 2.2f);
	}

	void OnFinishedScreenEffect02()
	{
		screenEffect02.gameObject.SetActive(false);
		popupGroup.SetActive(true);
		SoundManager.instance.PlayEffect(eEffectSoundType.PromotionSuccess);
	}
}
