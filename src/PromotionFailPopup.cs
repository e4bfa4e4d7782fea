/*
 * Plays a promotion-failure result in timed steps. Init fills the labels and shows the first
 * screen effect. After 1 s the second effect appears, and 2.2 s later it is replaced by the popup
 * group and the failure sound.
 */
using UnityEngine;

public class PromotionFailPopup : UIBase
{
	public UILabel titleLabel;
	public UILabel titleShadowLabel;
	public UILabel descLabel;
	public UISprite screenEffect01;
	public UISprite screenEffect02;
	public GameObject popupGroup;

	void Awake()
	{
		// Hidden at start, so the text appears only when the effect sequence ends.
		popupGroup.SetActive(false);
	}

	public void Init(string title, string desc, string imgPath)
	{
		SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);
		titleLabel.text = title;
		descLabel.text = desc;
		titleShadowLabel.text = title;

		screenEffect01.gameObject.SetActive(true);
		// Invoke finds the method by name, so renaming ShowScreenEffect02 breaks the chain without
		// a compile error.
		Invoke("ShowScreenEffect02", 1.0f);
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
		SoundManager.instance.PlayEffect(eEffectSoundType.PromotionFail);
	}
}
