/*
 * Shows tutorial pages in a popup. Each page is a child object in tutorialObjList, and its texts
 * come from localization terms built from a two-digit number. Init() opens the paged view: every
 * page gets its texts, the first page is shown, and the paging buttons switch pages through
 * ShowTutorial. Init(int) opens a single page without paging and, for the retirement topics, swaps
 * in locale-specific ending sprites. Pages are numbered from 1, one above their list position.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialPopup : UIBase
{
    public UILabel titleLabel;
    public UILabel titleShadowLabel;
    public UILabel subTitleLabel;
    public GameObject btnClose;
    public GameObject btnOk;
    public GameObject pagingObj;

    public List<GameObject> tutorialObjList;

    /// <summary>
    /// The page shown by Init(int); Init(int) uses it to fill that page's labels and adjust its
    /// sprites.
    /// </summary>
    private GameObject m_currTutorialObj;

    public void Init()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);

        btnClose.SetActive(true);
        btnOk.SetActive(false);
        pagingObj.SetActive(true);

        // Enlarges the hit areas of the paging buttons before the popup is used.
        SettingPagingBoxCollider();

        for (int i = 0; i < tutorialObjList.Count; i++)
        {
            GameObject tempObj = tutorialObjList[i];
            // Page data is looked up by its 1-based number. Its index field, not i, names the
            // terms, formatted to two digits as in TutorialText03_01.
            TutorialTextData tutoData = Singleton<GameManager>.instance.GetTutorialTextData(i + 1);
            if (i == 0)
            {
                tempObj.SetActive(true);
                titleLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Tutorial");
                titleShadowLabel.text = titleLabel.text;
                subTitleLabel.text = I2.Loc.LocalizationManager.GetTermTranslation(string.Format("TutorialText{0:00}", tutoData.index));
            }
            else
            {
                tempObj.SetActive(false);
            }

            // Up to four labels are filled, in the order GetComponentsInChildren returns them. Any
            // extra labels keep their text, and with fewer labels the later terms go unused.
            UILabel[] labels = tempObj.GetComponentsInChildren<UILabel>();
            if (labels.Length > 0)
            {
                labels[0].text = I2.Loc.LocalizationManager.GetTermTranslation(string.Format("TutorialText{0:00}_01", tutoData.index));
            }
            if (labels.Length > 1)
            {
                labels[1].text = I2.Loc.LocalizationManager.GetTermTranslation(string.Format("TutorialText{0:00}_02", tutoData.index));
            }
            if (labels.Length > 2)
            {
                labels[2].text = I2.Loc.LocalizationManager.GetTermTranslation(string.Format("TutorialText{0:00}_03", tutoData.index));
            }
            if (labels.Length > 3)
            {
                labels[3].text = I2.Loc.LocalizationManager.GetTermTranslation(string.Format("TutorialText{0:00}_04", tutoData.index));
            }
        }
    }

    public void Init(int index)
    {
        // Rejects numbers above the page count; page number 3 maps to list position 2.
        if (tutorialObjList.Count < index)
        {
            Debug.Log("TutorialPopup:: Init - index is Over TutorialList. index: " + index);
            return;
        }

        btnClose.SetActive(true);
        btnOk.SetActive(false);
        pagingObj.SetActive(false);

        for (int i = 0; i < tutorialObjList.Count; i++)
        {
            GameObject tempObj = tutorialObjList[i];
            if (index == i + 1)
            {
                tempObj.SetActive(true);
                m_currTutorialObj = tempObj;
            }
            else
            {
                tempObj.SetActive(false);
            }
        }

        TutorialTextData tutoData = Singleton<GameManager>.instance.GetTutorialTextData(index);
        titleLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Tutorial");
        titleShadowLabel.text = titleLabel.text;
        subTitleLabel.text = I2.Loc.LocalizationManager.GetTermTranslation(string.Format("TutorialText{0:00}", tutoData.index));

        UILabel[] labels = m_currTutorialObj.GetComponentsInChildren<UILabel>();
        if (labels.Length > 0)
        {
            labels[0].text = I2.Loc.LocalizationManager.GetTermTranslation(string.Format("TutorialText{0:00}_01", tutoData.index));
        }
        if (labels.Length > 1)
        {
            labels[1].text = I2.Loc.LocalizationManager.GetTermTranslation(string.Format("TutorialText{0:00}_02", tutoData.index));
        }
        if (labels.Length > 2)
        {
            labels[2].text = I2.Loc.LocalizationManager.GetTermTranslation(string.Format("TutorialText{0:00}_03", tutoData.index));
        }
        if (labels.Length > 3)
        {
            labels[3].text = I2.Loc.LocalizationManager.GetTermTranslation(string.Format("TutorialText{0:00}_04", tutoData.index));
        }

        // Retirement pages get locale-specific ending art, and locales other than English and
        // Japanese keep the page as built.
        if (index == (int)eTutorialType.Retirement || index == (int)ePageTutorialType.RetirementRate)
        {
            UISprite[] sprs = m_currTutorialObj.GetComponentsInChildren<UISprite>();
            string spriteName = I2.Loc.LocalizationManager.GetTermTranslation("Img_EndText01");
            switch (Singleton<GameManager>.instance.localizeType)
            {
                // For English, the EndText05 sprite shows the translated image at native size with
                // the height-based aspect restored, and all other EndText sprites are hidden.
                // Every sprite not named EndText moves down by 110 scaled units.
                case eLocalizeType.English:
                    for (int i = 0; i < sprs.Length; i++)
                    {
                        UISprite spr = sprs[i];
                        if (spr.name.StartsWith("EndText"))
                        {
                            if (spr.name.Equals("EndText05"))
                            {
                                spr.spriteName = spriteName;
                                spr.keepAspectRatio = UIWidget.AspectRatioSource.Free;
                                spr.MakePixelPerfect();
                                spr.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                                spr.gameObject.SetActive(true);
                            }
                            else
                            {
                                spr.gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            Vector3 tempPos = spr.transform.localPosition;
                            tempPos.y -= 110.0f * Singleton<GameManager>.instance.GetScreenRatio();
                            spr.transform.localPosition = tempPos;
                        }
                    }
                    break;

                case eLocalizeType.Japanese:
                    // For Japanese, the translated term is used as a format string, filled with 1
                    // to 4 for the first four EndText sprites in child order. Any further EndText
                    // sprite is hidden, and sprites not named EndText are left as they are.
                    int endCount = 0;
                    for (int i = 0; i < sprs.Length; i++)
                    {
                        UISprite spr = sprs[i];
                        if (!spr.name.StartsWith("EndText"))
                        {
                            continue;
                        }

                        if (endCount == 4)
                        {
                            spr.gameObject.SetActive(false);
                        }
                        else
                        {
                            spr.spriteName = string.Format(spriteName, endCount + 1);
                            spr.gameObject.SetActive(true);
                            endCount++;
                        }
                    }
                    break;
            }
        }
    }

    #region Paging 버튼

    /// <summary>
    /// Paging buttons 1 to 8 map directly to page numbers 1 to 8.
    /// </summary>
    public void OnClickNum01()
    {
        ShowTutorial(1);
    }

    public void OnClickNum02()
    {
        ShowTutorial(2);
    }

    public void OnClickNum03()
    {
        ShowTutorial(3);
    }

    public void OnClickNum04()
    {
        ShowTutorial(4);
    }

    public void OnClickNum05()
    {
        ShowTutorial(5);
    }

    public void OnClickNum06()
    {
        ShowTutorial(6);
    }

    public void OnClickNum07()
    {
        ShowTutorial(7);
    }

    public void OnClickNum08()
    {
        ShowTutorial(8);
    }

    #endregion

    void ShowTutorial(int index)
    {
        // Shows only the page with this 1-based number; a number outside 1 to the page count hides
        // every page.
        for (int i = 0; i < tutorialObjList.Count; i++)
        {
            if (index == i + 1)
            {
                tutorialObjList[i].SetActive(true);
            }
            else
            {
                tutorialObjList[i].SetActive(false);
            }
        }

        // The title switches to the page's first text term instead of the Tutorial heading, and
        // the subtitle to the page's topic.
        titleLabel.text = I2.Loc.LocalizationManager.GetTermTranslation(string.Format("TutorialText{0:00}_01", index));
        titleShadowLabel.text = I2.Loc.LocalizationManager.GetTermTranslation(string.Format("TutorialText{0:00}_01", index));
        subTitleLabel.text = I2.Loc.LocalizationManager.GetTermTranslation(string.Format("TutorialText{0:00}", index));
    }

    void SettingPagingBoxCollider()
    {
        UISprite[] sprs = pagingObj.GetComponentsInChildren<UISprite>();
        for (int i = 0; i < sprs.Length; i++)
        {
            UISprite spr = sprs[i];

            // Auto-resize is turned off so the doubled collider keeps its size.
            spr.autoResizeBoxCollider = false;
            BoxCollider col = spr.GetComponent<BoxCollider>();
            // Stops at the first sprite that has no BoxCollider, so every sprite after it keeps
            // its original collider.
            if (col == null)
            {
                return;
            }

            Vector3 size = col.size;
            // Width and height double, so a 40 × 40 collider becomes 80 × 80.
            size.x *= 2;
            size.y *= 2;
            col.size = size;
        }
        return;
    }
}
