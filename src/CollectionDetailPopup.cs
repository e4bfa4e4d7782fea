/*
 * Fills a detail popup for one collection entry. A grade entry shows the character image for that
 * grade. A retirement entry shows an ending image taken from an atlas chosen by index and
 * language. Both types then pick a single-label layout or a label-plus-subtext layout, depending
 * on whether the subtext is empty.
 */
using UnityEngine;

public class CollectionDetailPopup : UIBase
{
    public GameObject   oneGroup;
    public GameObject   twoGroup;
    public UILabel      descriptionLabel;
    public UILabel      descriptionLabel2;
    public UILabel      subDescLabel;
    public UISprite     character;
    public UISprite     endingImg;

    public UIAtlas      endingAtlas_en;
    public UIAtlas      endingAtlas_jp;
    public UIAtlas      adventureAtlas;

    /// <summary>
    /// Hides both images first, so only the image that matches the type is shown. A type other than
    /// Grade or Retirement leaves both hidden and no label set.
    /// </summary>
    public void Init(eCollectionButtonType type, int index, string desc, string subDusc)
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);

        character.gameObject.SetActive(false);
        endingImg.gameObject.SetActive(false);
        switch(type)
        {
            case eCollectionButtonType.Grade:
                // Asks for the grade image with no sub-grade, so every grade shows its base
                // appearance.
                Singleton<GameManager>.instance.SetCharacterImg(character, index, eSubGrade.None);

                // A null or empty subtext selects oneGroup; any other text selects twoGroup and
                // fills both of its labels.
                if(string.IsNullOrEmpty(subDusc))
                {
                    oneGroup.SetActive(true);
                    twoGroup.SetActive(false);
                    descriptionLabel.text   = desc;
                    subDescLabel.gameObject.SetActive(false);
                }
                else
                {
                    oneGroup.SetActive(false);
                    twoGroup.SetActive(true);
                    descriptionLabel2.text   = desc;
                    subDescLabel.text   = subDusc;
                    subDescLabel.gameObject.SetActive(true);
                }
                break;

            case eCollectionButtonType.Retirement:
                // Indexes above 100 use the adventure atlas. Lower indexes use a language-specific
                // ending atlas.
                if (index > 100)
                {
                    endingImg.atlas = adventureAtlas;
                }
                else
                {
                    // Only English and Japanese assign an atlas; for any other language, endingImg
                    // keeps whatever atlas it already had.
                    switch (Singleton<GameManager>.instance.localizeType)
                    {
                        case eLocalizeType.English:
                            endingImg.atlas = endingAtlas_en;
                            break;
                        case eLocalizeType.Japanese:
                            endingImg.atlas = endingAtlas_jp;
                            break;
                    }
                }

                endingImg.gameObject.SetActive(true);
                // The sprite is looked up by the decimal index, so index 7 shows the sprite named
                // "7" in the chosen atlas.
                endingImg.spriteName    = index.ToString();
                endingImg.MakePixelPerfect();

                if(string.IsNullOrEmpty(subDusc))
                {
                    oneGroup.SetActive(true);
                    twoGroup.SetActive(false);
                    descriptionLabel.text   = desc;
                    subDescLabel.gameObject.SetActive(false);
                }
                else
                {
                    oneGroup.SetActive(false);
                    twoGroup.SetActive(true);
                    descriptionLabel2.text   = desc;
                    subDescLabel.text   = subDusc;
                    subDescLabel.gameObject.SetActive(true);
                }
                break;
        }
    }
}
