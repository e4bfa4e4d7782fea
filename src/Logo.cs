/*
 * Splash logo that scales with the screen ratio, then after 2 seconds plays its black overlay's
 * alpha tween in reverse and destroys itself half a second later.
 */
using UnityEngine;

public class Logo : MonoBehaviour
{
    public UISprite logoSprite;
	public UISprite blackBack;
    public UILabel alertLabel;
	
	public TweenAlpha blackSpriteTwA;
    public UILabel tipLabel;
    
    void Awake()
    {
        blackBack.gameObject.SetActive(true);
    }
	
	void Start()
	{
		// Invoke finds methods by name, so this string and "DestoryObj" must match the method
		// names exactly.
		Invoke("TweenPlayReverse", 2.0f);

        Vector3 tempScale = logoSprite.gameObject.transform.localScale;
        tempScale *= Singleton<GameManager>.instance.GetScreenRatio();
        logoSprite.gameObject.transform.localScale = tempScale;

        Vector3 tempPos = logoSprite.gameObject.transform.localPosition;
        // Position takes the same ratio as the scale, so the logo keeps its relative place.
        tempPos.x *= Singleton<GameManager>.instance.GetScreenRatio();
        tempPos.y *= Singleton<GameManager>.instance.GetScreenRatio();
        logoSprite.gameObject.transform.localPosition = tempPos;

        alertLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("LogoAlert");
        tipLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("LogoTip");
    }
	
	void TweenPlayReverse()
	{
		blackSpriteTwA.PlayReverse();
		Invoke("DestoryObj", 0.5f);
	}

    void DestoryObj()
    {
        GameObject.Destroy(this.gameObject);
    }


}
