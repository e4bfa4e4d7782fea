/*
 * Shows a popup with a title, a localized prompt and a screenshot, and offers three share buttons.
 * Init stores the three optional callbacks and must run before any click. Each click handler
 * invokes its callback if one was given, then closes the popup either way.
 */
using UnityEngine;

public class ScreenShotPopup : UIBase
{
	public UILabel m_title;
	public UILabel m_titleShadow;

	public UILabel m_desc;

	public UITexture m_texture;

	// Actions
	System.Action m_clickFaceBookAction;

	System.Action m_clickInstagramAction;

	System.Action m_clickTwitterAction;

	// Init
	public void Init( 
		string title, Texture2D tex, 
		System.Action clickFaceBookAction = null, System.Action clickInstagramAction = null, System.Action clickTwitterAction = null
	)
	{
		// Sound
		SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);

		// Text
		m_title.text 		= title;
		m_titleShadow.text 	= title;

		m_desc.text	= I2.Loc.LocalizationManager.GetTermTranslation("YouWantToPost");

		m_clickFaceBookAction 	= clickFaceBookAction;
		m_clickInstagramAction 	= clickInstagramAction;
		m_clickTwitterAction 	= clickTwitterAction;

		// The texture is fixed at 300 by 450 at depth 50, and the aspect ratio is kept based on
		// the height.
		m_texture.mainTexture 		= tex;
		m_texture.depth 			= 50;
		m_texture.width 			= 300;
		m_texture.height 			= 450;
		m_texture.keepAspectRatio 	= UIWidget.AspectRatioSource.BasedOnHeight;
	}

	// Clicks
	public void OnClickFaceBook()
	{
		// A null callback is skipped, so a button with no action given to Init still closes the
		// popup.
		if (m_clickFaceBookAction != null) {
			m_clickFaceBookAction ();
		}

		Close ();
	}

	public void OnClickInstagram()
	{
		if (m_clickInstagramAction != null) {
			m_clickInstagramAction ();
		}

		Close ();
	}

	public void OnClickTwitter()
	{
		if (m_clickTwitterAction != null) {
			m_clickTwitterAction ();
		}

		Close ();
	}
}
