/*
 * Controls one row of up to three collection slots, used for both grade and retirement
 * collections. Init hides every slot and records the type and click handler. Each SetItemInfo call
 * then fills the slot chosen by seq % 3. Slots that are unlocked are made clickable and shown,
 * while locked slots get disabled input and a question-mark image. The three click handlers map a
 * slot to the index recorded for it, clear that entry's "new" flag and pass the index to the
 * handler.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollectionViewItem : MonoBehaviour
{
    public List<UIButton>       buttonList;
    public List<GameObject>     numberList;
    public List<UISprite>       characterList;
    public List<UISprite>       questionImgList;
    public List<UISprite>       newList;
    public List<UILabel>        nameLabelList;

    private eCollectionButtonType   m_type;
    /// <summary>
    /// Handler from Init; it receives the collection index of the clicked slot.
    /// </summary>
    private System.Action<int>      m_onClickAction;

    /// <summary>
    /// Collection indexes in the order they were first passed to SetItemInfo; a duplicate index is
    /// not added twice. The k-th click handler reads entry k, so slots must be filled left to right
    /// for each button to map to its own index.
    /// </summary>
    private List<int>               m_indexArr  = new List<int>();

    /// <summary>
    /// Reads the scale before MakePixelPerfect and writes it back multiplied by the screen ratio,
    /// so the final scale is the authored scale times the ratio, whatever MakePixelPerfect did to
    /// it.
    /// </summary>
    private void Awake()
    {
        for(int i = 0; i < characterList.Count; ++i)
        {
            var item    = characterList[i];
            var scale   = item.transform.localScale;
            item.MakePixelPerfect();       
            scale.x         = scale.x * Singleton<GameManager>.instance.GetScreenRatio();
            scale.y         = scale.y * Singleton<GameManager>.instance.GetScreenRatio();
            item.transform.localScale = scale;

            Vector3 itemPosition   = item.transform.localPosition;
            itemPosition.x         = itemPosition.x * Singleton<GameManager>.instance.GetScreenRatio();
            itemPosition.y         = itemPosition.y * Singleton<GameManager>.instance.GetScreenRatio();
            item.transform.localPosition = itemPosition;
        }
    }

    void Start()
    {
        // Multiplies the row's collider size by the same screen ratio as the sprites, so the
        // clickable area matches the scaled layout.
        var boxCollider = transform.GetComponent<BoxCollider>();
        if(boxCollider != null)
        {
            var colliderSize    = boxCollider.size;
            colliderSize.x      = colliderSize.x * Singleton<GameManager>.instance.GetScreenRatio();
            colliderSize.y      = colliderSize.y * Singleton<GameManager>.instance.GetScreenRatio();
            boxCollider.size    = colliderSize;            
        }
    }

    /// <summary>
    /// Hides every part of all three slots, so a slot that SetItemInfo never fills stays invisible.
    /// </summary>
    public void Init(eCollectionButtonType type, System.Action<int> onClickAction)
    {
        m_type  = type;
        m_onClickAction = onClickAction;

        foreach(var itemButton in buttonList)
            itemButton.gameObject.SetActive(false);

        foreach(var itemNumber in numberList)
            itemNumber.SetActive(false);

        foreach(var itemCharacter in characterList)
            itemCharacter.gameObject.SetActive(false);

        foreach(var itemQuestionImg in questionImgList)
            itemQuestionImg.gameObject.SetActive(false);    

        foreach(var itemNew in newList)
            itemNew.gameObject.SetActive(false);

        foreach(var itemNameLable in nameLabelList)
            itemNameLable.gameObject.SetActive(false);
    }

    public void SetItemInfo(int index, string name, int seq, bool isNew = false)
    {
        if(!m_indexArr.Contains(index))     
            m_indexArr.Add(index);
            
        // seq picks the column: seq 4 gives column 1, the middle slot.
        int         col = seq % 3;
        UIButton    itemButton          = buttonList[col];
        GameObject  itemNumber          = numberList[col];
        UISprite    itemCharacter       = characterList[col];
        UISprite    itemQuestionImg     = questionImgList[col];
        UISprite    itemNew             = newList[col];
        UILabel     nameLabel           = nameLabelList[col];

        itemButton.gameObject.SetActive(true);
        nameLabel.gameObject.SetActive(true);
        itemNew.gameObject.SetActive(isNew);
        
        if(IsExist(index))
        {
            switch(m_type)
            {
                case eCollectionButtonType.Grade:
                    Singleton<GameManager>.instance.SetCharacterImg(itemCharacter, index, eSubGrade.None);
                    break;
                
                case eCollectionButtonType.Retirement:
                    // Retirement slots show a one-based sequence number, so seq 0 is labeled "1".
                    itemNumber.SetActive(true);
                    UILabel numberLabel  = itemNumber.GetComponentInChildren<UILabel>();
                    if(numberLabel != null)
                        numberLabel.text    = string.Format("{0}", seq + 1);
                    break;
            }

            BoxCollider collider    = itemButton.GetComponent<BoxCollider>();
            UISprite nullImg        = itemButton.GetComponent<UISprite>();
            // Resizes the collider to the button sprite's width and height, so the clickable area
            // matches the button image.
            if(collider != null && nullImg != null)
            {
                Vector3 size       = collider.size;
                size.x  = nullImg.width;
                size.y  = nullImg.height;
                collider.size      = size;
            }

            nameLabel.text   = name;
        }
        else
        {
            // Turns off the button, its scale effect and its collider, so a locked slot ignores
            // clicks.
            itemButton.enabled  = false;
            UIButtonScale bs = itemButton.GetComponent<UIButtonScale>();
            if (bs != null)
            {
                bs.enabled = false;
            }
            
            BoxCollider boxC    = itemButton.GetComponent<BoxCollider>();
            if(boxC != null)
                boxC.enabled = false;

            switch (m_type)
            {
                // A locked grade still shows its name in gray, while a locked retirement hides its
                // name behind "???".
                case eCollectionButtonType.Grade:
                    nameLabel.color = Color.gray;
                    nameLabel.text   = name;
                    break;

                case eCollectionButtonType.Retirement:
                    nameLabel.text = "???";
                    break;                
            }  

            itemQuestionImg.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Decides whether an entry is unlocked. A grade counts when it is at or below the player's
    /// highest grade reached; a higher grade counts only if GetMySubGrade reports it. A retirement
    /// counts if IsExistMyRetirement reports it.
    /// </summary>
    private bool IsExist(int index)
    {
        bool isSucc = false;
        switch(m_type)
        {
            case eCollectionButtonType.Grade:
                // For example, with highScoreGrade 5, grades 0 to 5 are unlocked without checking
                // GetMySubGrade.
                int myGrade = Singleton<GameManager>.instance.myPlayerInfo.highScoreGrade;
                if(index <= myGrade)
                {
                    isSucc   = true;
                }
                else
                {
                    isSucc = Singleton<GameManager>.instance.GetMySubGrade(index);
                }
                break;
            
            case eCollectionButtonType.Retirement:
                isSucc   = Singleton<GameManager>.instance.IsExistMyRetirement(index);
                break;
        } 

        return isSucc;       
    }

    #region [Button Action]
    public void OnClickItem01()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);
        int     index   = m_indexArr[0];
        // An active "new" badge means this is the first view: it clears the retirement new flag
        // for this index and hides the badge. This happens for either collection type.
        if(newList[0].gameObject.activeInHierarchy)
        {
            Singleton<GameManager>.instance.SetMyRetirementIsNew(index, false);
            newList[0].gameObject.SetActive(false);
        }

        if(m_onClickAction != null && m_indexArr.Count > 0)
            m_onClickAction(index);
    }

    public void OnClickItem02()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);
        int     index   = m_indexArr[1];
        if(newList[1].gameObject.activeInHierarchy)
        {
            Singleton<GameManager>.instance.SetMyRetirementIsNew(index, false);
            newList[1].gameObject.SetActive(false);
        }
        
        if(m_onClickAction != null && m_indexArr.Count > 1)
            m_onClickAction(index);
    }

    public void OnClickItem03()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);
        int     index   = m_indexArr[2];
        if(newList[2].gameObject.activeInHierarchy)
        {
            Singleton<GameManager>.instance.SetMyRetirementIsNew(index, false);
            newList[2].gameObject.SetActive(false);
        }
            
        if(m_onClickAction != null && m_indexArr.Count > 2)
            m_onClickAction(index);
    }
    #endregion  
}
