/*
 * Scales a character sprite's size and position by the game's screen ratio on start, and shows a
 * localized text label for three seconds when asked.
 */
using UnityEngine;

public class SecretaryCharacter : MonoBehaviour {

	public UILabel m_text;

	// Use this for initialization
	void Start () {
		// Scale is read before MakePixelPerfect and written back after it, so this stored value
		// times the ratio replaces any scale that call leaves.
		Vector3 scale = this.transform.localScale;
		
		UISprite uiSprite = GetComponent<UISprite>();
		if (uiSprite != null) {
			uiSprite.MakePixelPerfect();
		}

		scale.x *= Singleton<GameManager>.instance.GetScreenRatio();
		scale.y *= Singleton<GameManager>.instance.GetScreenRatio();
		
		this.transform.localScale = scale;
		
		Vector3 pos = transform.localPosition;
		
		// Position scales with the same ratio; with a ratio of 1.5, a position of (100, -40)
		// becomes (150, -60).
		pos.x *= Singleton<GameManager>.instance.GetScreenRatio();
		pos.y *= Singleton<GameManager>.instance.GetScreenRatio();
		
		this.transform.localPosition = pos;

		m_text.text = I2.Loc.LocalizationManager.GetTermTranslation("EmployerInComing");
	}

	public void ShowText(){
		m_text.gameObject.SetActive (true);
		Invoke ("ResetText", 3f);
	}

	/// <summary>
	/// Runs three seconds after ShowText. It hides the label and rewinds its tweens so the next
	/// ShowText plays them from the start.
	/// </summary>
	void ResetText(){
		m_text.gameObject.SetActive (false);

		TweenPosition tw 	= m_text.GetComponent<TweenPosition> ();
		if (tw != null) {
			tw.ResetToBeginning();
		}

		TweenAlpha ta 		= m_text.GetComponent<TweenAlpha> ();
		if (ta != null) {
			ta.ResetToBeginning();
		}
	}
}
