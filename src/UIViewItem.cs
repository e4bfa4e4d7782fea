/*
 * Fits the designed layout to the screen once, on Awake. Each listed object's local position is
 * multiplied by the screen ratio, then sprites have their pixel height multiplied and labels their
 * transform scale. Null entries and an empty or missing list are skipped.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIViewItem : MonoBehaviour 
{
    public List<GameObject> listItems;

    float m_screenRatio;

	
    void Awake()
    {
        m_screenRatio = GameManager.instance.GetScreenRatio();

        // Both steps multiply the current values, so running them again would scale twice.
        InitViewItemPosition();
        InitViewItemScale();
    }

    void InitViewItemScale()
    {
        if (listItems == null || listItems.Count <= 0)
            return;

        for (int ii = 0; ii < listItems.Count; ++ii)
        {
            GameObject obj = listItems[ii];
            if (obj == null)
                continue;

            UISprite uiSprite = obj.GetComponent<UISprite>();
            if (uiSprite != null)
            {
                // Height is an int, so the product truncates: 45 at ratio 1.5 gives 67. Width is
                // left unchanged.
                uiSprite.height = (int)(uiSprite.height * m_screenRatio);
            }
        }
        
        for (int ii = 0; ii < listItems.Count; ++ii)
        {
            GameObject obj = listItems[ii];
            if (obj == null)
                continue;

            UILabel uiLabel = obj.GetComponent<UILabel>();
            if (uiLabel != null)
            {
                Vector3 localScale = uiLabel.transform.localScale;
                localScale.x = localScale.x * m_screenRatio;
                localScale.y = localScale.y * m_screenRatio;

                uiLabel.transform.localScale = localScale;
            }
        }
    }

    void InitViewItemPosition()
    {
        if (listItems == null || listItems.Count <= 0)
            return;

        for (int ii = 0; ii < listItems.Count; ++ii)
        {
            GameObject obj = listItems[ii];
            if (obj == null)
                continue;

            Vector3 position = obj.transform.localPosition;
            position.x = position.x * m_screenRatio;
            position.y = position.y * m_screenRatio;

            obj.transform.localPosition = position;
        }
    }
}
