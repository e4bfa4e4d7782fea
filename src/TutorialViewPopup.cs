/*
 * Builds the popup for replaying tutorials. Start localizes the title and creates one list row per
 * tutorial text entry. It then scales the clip region and grid cells by the screen ratio and
 * resets the scroll position. Choosing a row adds this popup to the history, hides it and opens
 * the tutorial popup at that row's index.
 */
using UnityEngine;

public class TutorialViewPopup : UIBase {

	public UILabel titleLabel;
	public UILabel titleShadowLabel;

	public UIGrid grid;
	public UIPanel scrollViewPanel;
	public UIScrollView scrollView;
	public GameObject scrollViewItem;

	public override void Start()
	{
		SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);

		titleLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("TutorialSeeAgain");

		titleShadowLabel.text = titleLabel.text;

		AddItems();
		SetScrollViewSize();

		scrollView.ResetPosition();
	}

	private void AddItems()
	{
		// One offset from 0 to 3 is shared by every row, so consecutive rows step through the
		// sprite pairs from a random starting pair.
		int rand = Random.Range(0,4);
		for(int i = 0, max = Singleton<GameManager>.instance.GetTutorialTextDataListCount(); i < max; ++i)
		{
			// Entries are fetched with ids starting at 1, one past the loop counter.
			TutorialTextData data = Singleton<GameManager>.instance.GetTutorialTextData(i + 1);

			GameObject obj = Instantiate(scrollViewItem);

			if(obj == null)
				continue;

			TutorialViewItem item = obj.GetComponent<TutorialViewItem>();

			if(item == null)
				continue;

			// The term key is zero-padded, so index 3 reads TutorialText03.
			item.Init(data.index, rand, I2.Loc.LocalizationManager.GetTermTranslation(string.Format("TutorialText{0:00}", data.index)), OnClickPopupItem);
			item.transform.parent = grid.transform;
			// Unity keeps world scale when reparenting, so local scale is reset to one.
			item.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}

	private void SetScrollViewSize()
	{
		Vector2 size = Vector2.zero;
		size.x = scrollViewPanel.baseClipRegion.z * Singleton<GameManager>.instance.GetScreenRatio();
		size.y = scrollViewPanel.baseClipRegion.w * Singleton<GameManager>.instance.GetScreenRatio();
		scrollViewPanel.baseClipRegion = new Vector4(0, 0, size.x, size.y); 	

		grid.cellWidth *= Singleton<GameManager>.instance.GetScreenRatio();
		grid.cellHeight *= Singleton<GameManager>.instance.GetScreenRatio();
	}

	private void OnClickPopupItem(int index)
	{
		// This popup is hidden rather than closed, after being recorded in the popup history.
		Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
		Hide();
		TutorialPopup popup = Singleton<PopupManager>.instance.Show<TutorialPopup>();
		popup.Init(index);
	}
}
