/*
 * Sets up one row of a tutorial list. It shows the given title and a localized "View" label,
 * scales its collider by the screen ratio, and picks a matching button and background sprite pair.
 * When clicked, it plays a sound and passes its stored index to the callback supplied in Init.
 */
using UnityEngine;

public class TutorialViewItem : MonoBehaviour {

	public UILabel titleLabel;
	public UILabel btnOpenLabel;
	public UIButton btnOpen;
	public UISprite backSprite;
	private int m_index;

	public delegate void OnClickOpenCallback(int _index);
	private OnClickOpenCallback m_onClickOpenCallback;

	public void Init(int index, int backImgRandomNum, string title, OnClickOpenCallback callback)
	{
		m_index = index;

		titleLabel.text = title;
		btnOpenLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("View");

		m_onClickOpenCallback = callback;

		// The touch collider is scaled by the same screen ratio as the popups, so the clickable
		// area keeps pace with the scaled layout.
		BoxCollider boxCollier = gameObject.transform.GetComponent<BoxCollider>();
		if(boxCollier != null)
		{
			Vector3 size = boxCollier.size;
			size.x *= Singleton<GameManager>.instance.GetScreenRatio();
			size.y *= Singleton<GameManager>.instance.GetScreenRatio();
			boxCollier.size = size;
		}
		UISprite btnOpenSprite = btnOpen.GetComponent<UISprite>();

		// Steps through four sprite pairs. For example, index 5 with offset 2 gives 7 % 4 = 3,
		// which selects Btn_Confirm with UpgradeBack04.
		int buttonImgNumber = (index + backImgRandomNum) % 4;
		switch(buttonImgNumber)
		{
		case 0:
			btnOpenSprite.spriteName = "Btn_Pink";
			backSprite.spriteName = "UpgradeBack01";
			break;
		case 1:
			btnOpenSprite.spriteName = "Btn_Cancel";
			backSprite.spriteName = "UpgradeBack02";
			break;
		case 2:
			btnOpenSprite.spriteName = "Btn_Ok";
			backSprite.spriteName = "UpgradeBack03";
			break;
		case 3:
			btnOpenSprite.spriteName = "Btn_Confirm";
			backSprite.spriteName = "UpgradeBack04";
			break;
		}
	}

	public void OnClickScrollViewItem()
	{
		SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);
		if(m_onClickOpenCallback != null)
		{
			m_onClickOpenCallback(m_index);
		}
	}
}
