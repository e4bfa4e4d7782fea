/*
 * Credits popup that plays the open sound, sets a fixed title mirrored into the shadow label, and
 * fills the body with a localized heading, a newline and licence entry 1's text.
 */
using UnityEngine;

// 옵션 상세 -> 라이센스 크레딧
public class SettingDetailPopup : UIBase {
	
	// Text
	public UILabel titleLabel;
	public UILabel titleShadowLabel;
	
	public UILabel descLabel;
	
	public override void Start(){
		base.Start();
		
		SoundManager.instance.PlayEffect (eEffectSoundType.PopupOpen);
		
		titleLabel.text = "Credits";
		titleShadowLabel.text = titleLabel.text;
		
		LicenceTextData textData =  Singleton<GameManager>.instance.GetLicenceTextData (1);
		
		descLabel.text = I2.Loc.LocalizationManager.GetTermTranslation ("SoundList");
		descLabel.text += "\n";
		descLabel.text += textData.text;
	}
}
