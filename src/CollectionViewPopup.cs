/*
 * Shows the collection list of either grades or retirement reasons. Init sets the titles, fills
 * the progress bar with the share already reached, builds the grid of entries and then scales the
 * scroll view to the screen. Entries are packed three to a cloned CollectionViewItem, so each
 * clone is one row and the second and third entries of a row are written into the previous clone.
 * Clicking an entry pushes this popup onto the PopupManager history, hides it, builds a
 * description from GameManager data and opens a CollectionDetailPopup.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectionViewPopup : UIBase
{
    public UIGrid grid;
    public UIPanel scrollViewPanel;
    public UIScrollView scrollView;
    public UIProgressBar progressBar;
    public UILabel percentLabel;
    public UILabel titleLabel;
    public UILabel titleShadowLabel;
    public UILabel subTitleLabel;
    public UILabel bonusLabel;
    /// <summary>
    /// Prefab cloned once per row of three entries; each clone is parented under the grid.
    /// </summary>
    public GameObject scrollViewItem;

    private eCollectionButtonType m_buttonType;
    /// <summary>
    /// Invoked only after a retirement entry opens its detail popup, never for grade entries.
    /// </summary>
    private CollectionPopup.UIBottomRefreshCallback m_UIBottomRefreshCallback;

    /// <summary>
    /// Plays the open sound and scrolls back to the start over whatever items the grid holds at
    /// that moment.
    /// </summary>
    public override void Start()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);
        scrollView.ResetPosition();
    }

    /// 콜백 설정.
    ///
    public void Init(eCollectionButtonType type, CollectionPopup.UIBottomRefreshCallback UIBottomRefreshCallback)
    {
        // The type picks the title, the progress formula, the item builder and the click handler;
        // the bonus label stays hidden unless the Retirement case turns it on.
        m_buttonType = type;
        m_UIBottomRefreshCallback = UIBottomRefreshCallback;

        subTitleLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("AchievementPercent");
        bonusLabel.gameObject.SetActive(false);

        switch (m_buttonType)
        {
            //진급
            case eCollectionButtonType.Grade:
            {
                titleLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Grade");
                titleShadowLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Grade");

                int curCount = Singleton<GameManager>.instance.myPlayerInfo.highScoreGrade;
                int totalCount = Singleton<GameManager>.instance.gradeDataList.Count;
                // The float casts avoid integer division; for example, a best grade of 3 out of 12
                // grade rows gives 0.25, shown as "25 %" because the percentage is truncated to an
                // int.
                progressBar.value = (float)curCount / (float)totalCount;
                percentLabel.text = (int)(progressBar.value * 100) + " %";

                AddGradeItems();
            }
                break;
            //은퇴
            case eCollectionButtonType.Retirement:
            {
                titleLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("ReasonForRetirement");
                titleShadowLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("ReasonForRetirement");

                int curCount = Singleton<GameManager>.instance.GetMyRetirementListCount();
                // One fewer than the table holds; AddRetirementItems likewise leaves out the row
                // with index 107.
                int totalCount = Singleton<GameManager>.instance.retirementDataList.Count - 1;
                // With nothing collected the bar is set to 0 directly, without dividing.
                if (curCount == 0)
                {
                    progressBar.value = 0f;
                }
                else
                {
                    progressBar.value = (float)curCount / (float)totalCount;
                }
                percentLabel.text = (int)(progressBar.value * 100) + " %";

                AddRetirementItems();

                bonusLabel.gameObject.SetActive(true);
                // The bonus is the progress in tenths, truncated: 0.57 gives 5 and 1.0 gives 10.
                bonusLabel.text = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("RetirementAchievementBonus"), ((int)(progressBar.value * 10f)));
            }
                break;
        }

        // Runs after the items are added and must run only once per popup, since it multiplies the
        // current sizes in place.
        SetScrollViewSize();
    }

    /// 진급들 추가.
    ///
    private void AddGradeItems()
    {
        // column is the entry's place in its row (1, 2, then 0 for the third) and index its slot
        // inside the current item, which goes 0, 1, 2 and then back to 0.
        int index = 0;
        int column = 0;
        CollectionViewItem prevItem = null;

        Dictionary<int, GradeData> gradeDataList = Singleton<GameManager>.instance.gradeDataList;
        foreach (GradeData gradeData in gradeDataList.Values)
        {
            // Relies on grade indices running upward from 1, so that each row opens on column 1;
            // columns 2 and 0 write into prevItem, which is null until a column-1 entry has
            // created one.
            column = gradeData.index % 3;
            switch (column)
            {
                // The first entry of a row clones a new item, sets up its click handler once and
                // fills slot 0.
                case 1:
                {
                    GameObject newItem = Instantiate(scrollViewItem);
                    if (newItem == null) {
                        break;
                    }

                    CollectionViewItem collectionViewItem = newItem.GetComponent<CollectionViewItem>();
                    if (collectionViewItem == null) {
                        break;
                    }

                    collectionViewItem.Init(eCollectionButtonType.Grade, OnClickGradeItem);
                    collectionViewItem.SetItemInfo(gradeData.index, I2.Loc.LocalizationManager.GetTermTranslation(string.Format("GradeName{0:00}", gradeData.index)), index);
                    collectionViewItem.transform.parent = grid.transform;
                    collectionViewItem.transform.localScale = new Vector3(1f, 1f, 1f);

                    prevItem = collectionViewItem;
                    index++;
                }
                    break;
                case 2:
                    // The second entry fills slot 1 of the item made for column 1.
                    prevItem.SetItemInfo(gradeData.index, I2.Loc.LocalizationManager.GetTermTranslation(string.Format("GradeName{0:00}", gradeData.index)), index);
                    index++;
                    break;
                case 0:
                    // The third entry closes the row, so the slot counter resets for the next
                    // clone.
                    prevItem.SetItemInfo(gradeData.index, I2.Loc.LocalizationManager.GetTermTranslation(string.Format("GradeName{0:00}", gradeData.index)), index);
                    index = 0;
                    break;
            }
        }

        // Sub-grades continue the rows where the grades stopped: column still holds the last
        // grade's column. After grade 12 (column 0), sub-grades 13 to 16 take columns 1, 2, 0 and
        // 1, so 13 opens a new row and 16 opens another.
        Dictionary<int, SubGradeData> subGradeDataList = Singleton<GameManager>.instance.subGradeDataList;
        foreach (SubGradeData subGradeData in subGradeDataList.Values)
        {
            // Steps the column 1, 2, 0 by counting instead of deriving it from the sub-grade
            // index.
            column++;
            if (column == 3)
            {
                column = 0;
            }
            switch (column)
            {
                case 1:
                {
                    GameObject newItem = Instantiate(scrollViewItem);
                    if (newItem == null) {
                        break;
                    }

                    CollectionViewItem collectionViewItem = newItem.GetComponent<CollectionViewItem>();
                    if (collectionViewItem == null) {
                        break;
                    }

                    collectionViewItem.Init(eCollectionButtonType.Grade, OnClickGradeItem);
                    collectionViewItem.SetItemInfo(subGradeData.index, I2.Loc.LocalizationManager.GetTermTranslation(string.Format("GradeName{0:00}", subGradeData.index)), index);
                    collectionViewItem.transform.parent = grid.transform;
                    collectionViewItem.transform.localScale = new Vector3(1f, 1f, 1f);

                    prevItem = collectionViewItem;
                    index++;
                }
                    break;
                case 2:
                    prevItem.SetItemInfo(subGradeData.index, I2.Loc.LocalizationManager.GetTermTranslation(string.Format("GradeName{0:00}", subGradeData.index)), index);
                    index++;
                    break;
                case 0:
                    prevItem.SetItemInfo(subGradeData.index, I2.Loc.LocalizationManager.GetTermTranslation(string.Format("GradeName{0:00}", subGradeData.index)), index);
                    index = 0;
                    break;
            }
        }
    }

    /// 은퇴 추가.
    ///
    private void AddRetirementItems()
    {
        // Unlike the grade rows, index here is never reset, so it counts every entry placed and is
        // passed to SetItemInfo as a running number.
        int index = 0;
        CollectionViewItem prevItem = null;

        Dictionary<int, RetirementData> retirementDataList = Singleton<GameManager>.instance.retirementDataList;
        foreach (RetirementData retirementData in retirementDataList.Values) {
            if (retirementData.index == 107) {
                continue;
            }

            bool isNew = Singleton<GameManager>.instance.GetMyRetirementIsNew(retirementData.index);

            // The column comes from the running count: entries 0, 1, 2 take columns 1, 2, 0, and
            // entry 3 opens a new row on column 1.
            int column = (index + 1) % 3;
            switch (column)
            {
                case 1:
                {
                    GameObject newItem = Instantiate(scrollViewItem);
                    if (newItem == null) {
                        break;
                    }

                    CollectionViewItem collectionViewItem = newItem.GetComponent<CollectionViewItem>();
                    if (collectionViewItem == null) {
                        break;
                    }

                    collectionViewItem.Init(eCollectionButtonType.Retirement, OnClickRetirementItem);
                    collectionViewItem.SetItemInfo(retirementData.index, I2.Loc.LocalizationManager.GetTermTranslation(string.Format("RetirementTitle{0:00}", retirementData.index)), index, isNew);
                    collectionViewItem.transform.parent = grid.transform;
                    collectionViewItem.transform.localScale = new Vector3(1f, 1f, 1f);

                    prevItem = collectionViewItem;
                    index++;
                }
                    break;
                case 2:
                    prevItem.SetItemInfo(retirementData.index, I2.Loc.LocalizationManager.GetTermTranslation(string.Format("RetirementTitle{0:00}", retirementData.index)), index, isNew);
                    index++;
                    break;
                case 0:
                    prevItem.SetItemInfo(retirementData.index, I2.Loc.LocalizationManager.GetTermTranslation(string.Format("RetirementTitle{0:00}", retirementData.index)), index, isNew);
                    // Moves on without a reset, which keeps the column formula above cycling.
                    index++;
                    break;
            }
        }
    }

    /// 진급을 클릭
    ///
    private void OnClickGradeItem(int grade)
    {
        //초기화.
        Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
        // The popup goes into the history before it is hidden, so PopupManager keeps a reference
        // to return to.
        Hide();

        int gradeIndex = 0;
        string subDesc = string.Empty;

        GradeData gradeData = Singleton<GameManager>.instance.GetGradeData(grade);
        // The same number is looked up both as a grade and as a sub-grade; sub-grade values start
        // above the grade values.
        SubGradeData subGradeData = Singleton<GameManager>.instance.GetSubGradeData((eSubGrade)grade);
        // A grade match wins; its text is the severance pay, and the sub-grade branch is only used
        // when no grade row exists.
        if (gradeData != null) {
            gradeIndex = gradeData.index;
            if (Singleton<GameManager>.instance.buyDoubleSeverancePay) { //패키지 영향.
                // With the double severance purchase, the pay shown is twice the row's value.
                subDesc = I2.Loc.LocalizationManager.GetTermTranslation("SeverancePayDouble") + (gradeData.severancePay * 2);
            } else {
                subDesc = I2.Loc.LocalizationManager.GetTermTranslation("SeverancePay") + gradeData.severancePay;
            }
        } else if (subGradeData != null) {
            gradeIndex = subGradeData.index;
            int index = 0;
            Dictionary<int, float> rewardList = subGradeData.rewardList;
            foreach (int rewardType in rewardList.Keys) {
                // Rewards are listed one per line, with a newline before every entry after the
                // first.
                if (index > 0) {
                    subDesc += "\n";
                }
                index++;

                float value = rewardList[rewardType];
                switch ((eSubGradeRewardType)rewardType) {
                    case eSubGradeRewardType.None:
                        // None replaces the whole text built so far rather than appending to it.
                        subDesc = I2.Loc.LocalizationManager.GetTermTranslation("NoChange");
                        break;
                    case eSubGradeRewardType.PromotionPercentUp:
                        subDesc += string.Format(I2.Loc.LocalizationManager.GetTermTranslation("PromotionPercentUp"), value);
                        break;
                    case eSubGradeRewardType.PromotionPercentDown:
                        subDesc += string.Format(I2.Loc.LocalizationManager.GetTermTranslation("PromotionPercentDown"), value);
                        break;
                    case eSubGradeRewardType.SeverancePayDouble:
                        // This reward adds two lines: the multiplier, then a description on the
                        // next line.
                        subDesc = subDesc + I2.Loc.LocalizationManager.GetTermTranslation("SeverancePayAdd") + " X2";
                        subDesc += "\n";
                        subDesc += I2.Loc.LocalizationManager.GetTermTranslation("SeverancePayTripleDesc");
                        break;
                    case eSubGradeRewardType.PartTimeJobRewardUp: //불로소득.
                        subDesc = subDesc + I2.Loc.LocalizationManager.GetTermTranslation("PartTimeJobWorkReward") + " +" + value;
                        break;
                    case eSubGradeRewardType.RewardMoneyUp: //성과금.
                        subDesc = subDesc + I2.Loc.LocalizationManager.GetTermTranslation("RewardMoneyUp") + " +" + value;
                        break;
                }
            }
        }

        CollectionDetailPopup collectionDetailPopup = Singleton<PopupManager>.instance.Show<CollectionDetailPopup>(true);
        // gradeIndex stays 0 when neither lookup finds a row.
        collectionDetailPopup.Init(eCollectionButtonType.Grade, grade, I2.Loc.LocalizationManager.GetTermTranslation(string.Format("GradeDesc{0:00}", gradeIndex)), subDesc);
    }

    /// 은퇴 클릭.
    ///
    private void OnClickRetirementItem(int index)
    {
        //초기화.
        Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
        Hide();

        RetirementData retirementData = Singleton<GameManager>.instance.GetRetirementData(index);

        float retirementPercent = Singleton<GameManager>.instance.GetRetirementPercent(index);
        // A zero chance shows no percent line at all.
        string percentText = retirementPercent == 0 ? string.Empty : string.Format(I2.Loc.LocalizationManager.GetTermTranslation("PercentToSurvival"), retirementPercent);

        CollectionDetailPopup collectionDetailPopup = Singleton<PopupManager>.instance.Show<CollectionDetailPopup>(true);
        collectionDetailPopup.Init(eCollectionButtonType.Retirement, index, I2.Loc.LocalizationManager.GetTermTranslation(string.Format("RetirementDesc{0:00}", retirementData.index)), percentText);

        if (m_UIBottomRefreshCallback != null)
        {
            // The bottom bar is refreshed after the detail popup has opened.
            m_UIBottomRefreshCallback();
        }
    }
    
    /// 스크롤 뷰의 크기를 설정합니다.
    ///
    private void SetScrollViewSize()
    {
        Vector2 clipSize = Vector2.zero;
        // Width and height of the clip region are multiplied by the screen ratio; for example, a
        // ratio of 1.5 turns 600 x 400 into 900 x 600.
        clipSize.x = scrollViewPanel.baseClipRegion.z * Singleton<GameManager>.instance.GetScreenRatio();
        clipSize.y = scrollViewPanel.baseClipRegion.w * Singleton<GameManager>.instance.GetScreenRatio();

        // The new region is always centred at 0,0, whatever offset it had before.
        scrollViewPanel.baseClipRegion = new Vector4(0f, 0f, clipSize.x, clipSize.y);

        // The cells are scaled by the same ratio so that the rows still fit the resized clip
        // region.
        grid.cellWidth = grid.cellWidth * Singleton<GameManager>.instance.GetScreenRatio();
        grid.cellHeight = grid.cellHeight * Singleton<GameManager>.instance.GetScreenRatio();
    }
}
