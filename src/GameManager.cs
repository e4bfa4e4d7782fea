/*
 * Holds the game's shared runtime state in one singleton: static tables filled through the Add and
 * Set data methods, the current PlayerInfo, milestone and event flags, timers, settings and
 * several serialized index maps. Timers are kept as DateTime values and written as unpadded
 * colon-separated local time text, and the Check methods compare them with the clock to grant
 * adventure charges, refill HP or clear the AD and part-time flags. State is persisted two ways:
 * SaveGameData and LoadGameData store most fields under separate EncryptedPlayerPrefs keys, while
 * GetSaveGameDataJSONStr and SetSaveGameDataJSONStr pack them into one encrypted JSON string.
 * SetInitGameInfo, the data tables and initPlayerData must be in place before LoadGameData builds
 * the player. The social share handlers chain service init, login and a screenshot callback, with
 * per-service click flags blocking repeated taps.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.IO;
using UnityEngine;
using SimpleJSON;
using I2.Loc;

public class GameManager : Singleton<GameManager> {
	/// <summary>
	/// Serves as both the starting and the reset value of m_isNewGameCheckCount; SetIsNewGame
	/// explains how that count decides m_isNewGame.
	/// </summary>
	private const int NEW_GAME_CHECK_COUNT = 3;		// 게임 오버시 새로시작이 가능한 횟수 설정

	/// <summary>
	/// Measured in hours: SetAdventureChargeTime and CheckAdventureChargeTime pass it to
	/// DateTime.AddHours, so 1f puts one hour between adventure charges.
	/// </summary>
	private const float ADVENTURE_CHARGE_TIME = 1f;			// 모헙 기회 충전 시간
	/// <summary>
	/// Also in hours, applied with AddHours when SetAdventureADChargeTime starts the AD countdown.
	/// </summary>
	private const float ADVENTURE_AD_CHARGE_TIME = 1f;	// 모험 기회 AD로 충전 시간
	/// <summary>
	/// Measured in minutes rather than hours: SetPartTimeJobChargeTime passes it to AddMinutes, so
	/// the part-time lock lasts five minutes.
	/// </summary>
	private const float PART_TIME_JOB_CHARGE_TIME = 5f;		// 아르바이트 시 시간

	/// <summary>
	/// Replaced wholesale by LoadGameData or SetSaveGameDataJSONStr; most methods here dereference
	/// it directly, so one of those loaders must have run before gameplay methods are called.
	/// </summary>
	public PlayerInfo myPlayerInfo = null;
	/// <summary>
	/// Supplies the defaults used by LoadGameData and the adventure cap read by
	/// isCheckAdventureTime; set through SetInitPlayerData before loading.
	/// </summary>
	public InitPlayerData initPlayerData = null;
	/// <summary>
	/// Supplies repeatOpeningNum for GetOpeningStoryData and the per-class promotion step for
	/// GetTotalAddPromotionPercentAtClassType; set through SetEtcData.
	/// </summary>
	public EtcData etcData = null;

	/// <summary>
	/// Keyed by the grade's integer value; AddGradeData ignores a repeated key, so the first entry
	/// loaded for a grade is the one kept.
	/// </summary>
	public Dictionary<int, GradeData> gradeDataList = new Dictionary<int, GradeData>();					// 진급 데이터
	public Dictionary<int, SubGradeData> subGradeDataList = new Dictionary<int, SubGradeData>();						// 회사 데이터
	public Dictionary<int, AdventureData> adventureDataList = new Dictionary<int, AdventureData>();					// 모험 데이터
	public Dictionary<int, RetirementData> retirementDataList = new Dictionary<int, RetirementData>();				// 진급실패 데이터

	/// <summary>
	/// Twelve base positions that SetCharPosition multiplies in place by GetScreenRatio, once; code
	/// reading the array before SetInitGameInfo runs sees the unscaled values.
	/// </summary>
	public Vector3[] charPosArr = new Vector3[] { new Vector3(200f, -340f, 0f), new Vector3(40f, -340f, 0f), new Vector3(-120f, -340f, 0f), new Vector3(-280f, -340f, 0f),
													new Vector3(210f, -160f, 0f), new Vector3(50f, -160f, 0f), new Vector3(-130f, -160f, 0f), new Vector3(-290f, -160f, 0f),
													new Vector3(200f, 10f, 0f), new Vector3(-30f, 10f, 0f), new Vector3(-270f, 10f, 0f), new Vector3(10f, 150f, 0f) };

	private eLocalizeType m_localizeType = eLocalizeType.ko;			// 언어 타입

	private eGrade m_eventStoryQuestionerGrade = eGrade.Intern;		// 이벤트 스토리의 질문자 직급

	/// <summary>
	/// SaveGameData stores the current value and then increments it, so each local save moves the
	/// counter forward; SetSaveGameDataJSONStr overwrites it with the imported value.
	/// </summary>
	private int m_saveDataVersion = 1;										// LocalData <-> Cloud Data 버전 비교
	private int m_backgroundImgNum = 0;										// 백그라운드 이미지 번호
	private int m_prevSceneNum = 0;												// 이전 씬 번호
	private int m_nextSceneNum = 0;												// 다음 씬 번호
	/// <summary>
	/// Alternates between 1 and 2 through AddSwitchADNum.
	/// </summary>
	private int m_switchADNum = 1;												// 광고 전환 번호

	private float m_baseWidth = 0f;												// 디바이스 베이스 가로
	private float m_baseHeight = 0f;												// 디바이스 베이스 세로
	private float m_screenWidth = 0f;												// 디바이스 가로
	private float m_screenHeight = 0f;												// 디바이스 세로
	
	private bool m_isInitData = false;											// 초기 데이터 설정 완료 여부
	private bool m_isGamePause = false;											// 게임 일시정지 여부
	private bool m_isGameEnd = false;											// 게임 종료 여부
	private bool m_isFeverTime = false;											// 피버타임 여부
	private bool m_isEventStory = false;										// 이벤트 스토리 진행 여부
	private bool m_isNoMoneyToPromotion = false;							// 진급 실패 - 돈부족 여부
	private bool m_repayStudentLoan = false;									// 진급 성공 - 학자금 상환 여부
	private bool m_haveCar = false;												// 진급 성공 - 자동차 보유 여부
	private bool m_getMarried = false;											// 진급 성공 - 결혼 여부
	private bool m_haveHouse = false;											// 진급 성공 - 집 보유 여부
	private bool m_winLotto = false;												// 진급 성공 - 로또 당첨 여부
	private bool m_motherLuxuryBag = false;									// 진급 성공 - 어머니 명품가방 선물 여부
	private bool m_goodIconSNS = false;											// 진급 성공 - SNS '좋아요' 아이콘 여부
	private bool m_goodIconReview = false;										// 진급 성공 - 자소서 '좋아요' 아이콘 여부
	private bool m_goodIconBonus = false;										// 진급 성공 - 떡상 아이템 사용 여부
	private bool m_showShopItem = false;										// 진급 성공 - 상점 아이템 보임 여부
	private int m_goodIconCount = 0;												// 진급 성공 - '좋아요' 카운트 
	private int m_clickLowRankHardWorkCount = 0;							// 낮은 직급의 질문자가 노동요구 선택한 횟수
	private bool m_checkCompanySecretSpillEvent = false;					// 낮은 직급의 질문자가 비방전단지 선택했는지에 대한 체크
	private bool m_checkTwoJobEvent = false;									// 미혼-직장인 상태 직원가 투잡 이벤트 받았는지에 대한 체크

	private bool m_isClickFacebook = false;			// 페이스북 클릭 유무
	private bool m_isClickInstagram = false;			// 인스타그램 클릭 유무
	private bool m_isClickTwitter = false;				// 트위터 클릭 유무
	private bool m_isClickCamera = false;				// 카메라 클릭 유무

	private bool m_isNewGame = false;					// 새로시작 할 수 있는지에 대한 여부
	private bool m_isCheckAdventureTime = false;			// 모험하기 충전하는지에 대한 체크
	private bool m_isCheckAdventureADTime = false;			// 모험하기 AD로 충전하는지에 대한 체크
	private bool m_isCheckPartTimeJobTime = false;		// 아르바이트 진행 중인지에 대한 체크
	private bool m_settingSound = false;				// 설정 - 사운드 유무 
	private bool m_settingEffect = false;				// 설정 - 효과음 유무
	private bool m_settingPush = false;					// 설정 - 알림 설정 유무
	private bool m_buyDoubleSeverancePay = false;		// 상점 - 2배 퇴직금 구입 여부
	private bool m_buyNoAD = false;						// 상점 - 광고제거 구입 여부
	
	private bool m_notiPopup = false;					// 1:1문의 팝업에서 확인 했는지 여부

	/// <summary>
	/// Starts at the current time; GetSaveTime moves it to now on every save and SetSaveTime
	/// restores it on load, and both the HP refill and the two-day check measure elapsed time from
	/// it.
	/// </summary>
	private DateTime m_saveTime = System.DateTime.Now;								// 로컬데이터 저장 시간
	private DateTime m_adventureChargeTime = System.DateTime.Now;					// 모험 충전 시간
	private DateTime m_adventureADChargeTime = System.DateTime.Now;				// 광고로 모험 충전 시간
	private DateTime m_partTimeJobChargeTime = System.DateTime.Now;				// 아르바이트 충전 시간
	/// <summary>
	/// Persisted locally by SaveGameData but always exported as an empty string in the JSON save,
	/// and cleared by ResetAtGameOver.
	/// </summary>
	private string m_workListStr = string.Empty;								// 딜레이 된 노동이벤트 진행 시간
	private string m_bundleVersion = string.Empty;								// 서버 번들 버전

	/// <summary>
	/// Counts down with each SetIsNewGame(false) call; ResetAtGameOver puts it back to
	/// NEW_GAME_CHECK_COUNT.
	/// </summary>
	private int m_isNewGameCheckCount = NEW_GAME_CHECK_COUNT;								// 새로시작 체크 카운트
	/// <summary>
	/// Maps a retirement index to its current percent; CheckGameEnd compares a 1..1000 roll against
	/// percent*10, so the values work as percentages. Filled from the retirement table's starting
	/// percents or from saved text.
	/// </summary>
	private Dictionary<int, float> m_retirementPercentList = new Dictionary<int, float>();		// 진급 실패 리스트
	/// <summary>
	/// The four upgrade lists are read by 1-based index, so the first item added answers to index
	/// 1; List.Contains uses Equals, so adding an equal item twice is ignored.
	/// </summary>
	private List<UpgradeWorkData> m_upgradeWorkDataList = new List<UpgradeWorkData>();			// 업그레이드 - 근성 데이터 리스트
	private List<UpgradeTalkingData> m_upgradeTalkingDataList = new List<UpgradeTalkingData>();			// 업그레이드 - 말빨 데이터 리스트
	private List<UpgradeHPData> m_upgradeHPDataList = new List<UpgradeHPData>();			// 업그레이드 - 강인한 정신력 데이터 리스트
	private List<UpgradeLeaderShipData> m_upgradeLeaderShipDataList = new List<UpgradeLeaderShipData>();			// 업그레이드 - 리더쉽 데이터 리스트
	private List<OpeningStory> m_openingStoryDataList = new List<OpeningStory>();								// 오프닝 스토리 데이터 리스트
	private List<ShopItemData> m_shopItemDataList = new List<ShopItemData>();									// 상점 - 아이템 데이터 리스트
	/// <summary>
	/// Outer key is a grade, inner map is story index to story; AddEventStoryData places one story
	/// under every grade it names, so the same object can appear in several buckets.
	/// </summary>
	private Dictionary<int, Dictionary<int, EventStoryData>> m_eventStoryDataList = new Dictionary<int, Dictionary<int, EventStoryData>>();		// 진급이벤트 리스트
	/// <summary>
	/// Saved as comma-joined "index=True" or "index=False" pairs by GetMyRetirements and read back
	/// by SetMyRetirements.
	/// </summary>
	private Dictionary<int, bool> m_myRetirementList = new Dictionary<int, bool>();								// 나의 진급실패 리스트 <index, isNew>
	private Dictionary<int, bool> m_tutorialCheckList = new Dictionary<int, bool>();							// 튜토리얼 체크 리스트
	private List<TutorialTextData> m_tutorialTextDataList = new List<TutorialTextData>();						// 튜토리얼 텍스트 리스트
	private List<LicenceTextData> m_licenceTextDataList = new List<LicenceTextData>();							// 자격증 텍스트 리스트
	private List<PushMessageData> m_pushMessageDataList = new List<PushMessageData>();							// 푸시 메세지 리스트
	/// <summary>
	/// Keys are achievement ids; IsClearAchievement inserts unseen ids as false, so the saved list
	/// grows with every id queried.
	/// </summary>
	private Dictionary<string, bool> m_achievementClearList = new Dictionary<string, bool>();					// 구글 게임 서비스 - 업적 리스트
	private Dictionary<string, bool> m_achievementUpdateOkList = new Dictionary<string, bool>();				// 구글 게임 서비스 - 리더보드 업데이트 완료 리스트

	/// <summary>
	/// Saved in the same comma-joined "index=bool" form as the retirement and tutorial maps.
	/// </summary>
	private Dictionary<int, bool> m_mySubGradeList = new Dictionary<int, bool>();								// 나의 회사 리스트 <index, isClick>

	/// <summary>
	/// Guards SetCharPosition so charPosArr is scaled once; a second pass would multiply the
	/// already scaled positions by the ratio again.
	/// </summary>
	private bool m_isSetCharPos = false;																		// 화면 해상도 비율에 따른 캐릭터 위치 적용 여부
	
	public eLocalizeType localizeType { get { return m_localizeType; } }
	public eGrade eventStoryQuestionerGrade { get { return m_eventStoryQuestionerGrade; } }
	public int saveDataVersion { get { return m_saveDataVersion; } }
	public int backgroundImgNum { get { return m_backgroundImgNum; } }
	public int prevSceneNum { get { return m_prevSceneNum; } }
	public int nextSceneNum { get { return m_nextSceneNum; } }
	public int switchADNum { get { return m_switchADNum; } }
	public float baseWidth { get { return m_baseWidth; } }
	public float baseHeight { get { return m_baseHeight; } }
	public float screenWidth { get { return m_screenWidth; } }
	public float screenHeight { get { return m_screenHeight; } }
	public bool isInitData { get { return m_isInitData; } }
	public bool isGamePause { get { return m_isGamePause; } }
	public bool isGameEnd { get { return m_isGameEnd; } }
	public bool isFeverTime { get { return m_isFeverTime; } }
	public bool isEventStory { get { return m_isEventStory; } }
	public bool isNoMoneyToPromotion { get { return m_isNoMoneyToPromotion; } }
	public bool repayStudentLoan { get { return m_repayStudentLoan; } }
	public bool haveCar { get { return m_haveCar; } }
	public bool getMarried { get { return m_getMarried; } }
	public bool haveHouse { get { return m_haveHouse; } }
	public bool winLotto { get { return m_winLotto; } }
	public bool motherLuxuryBag { get { return m_motherLuxuryBag; } }
	public bool goodIconSNS { get { return m_goodIconSNS; } }
	public bool goodIconReview { get { return m_goodIconReview; } }
	public bool goodIconBonus { get { return m_goodIconBonus; } }
	public bool showShopItem { get { return m_showShopItem; } }
	public int goodIconCount { get { return m_goodIconCount; } }
	public int clickLowRankHardWorkCount { get { return m_clickLowRankHardWorkCount; } }
	public bool checkCompanySecretSpillEvent { get { return m_checkCompanySecretSpillEvent; } }
	public bool checkTwoJobEvent { get { return m_checkTwoJobEvent; } }
	public bool isClickFacebook { get { return m_isClickFacebook; } }
	public bool isClickInstagram { get { return m_isClickInstagram; } }
	public bool isClickTwitter { get { return m_isClickTwitter; } }
	public bool isClickCamera { get { return m_isClickCamera; } }
	public bool isNewGame{ get { return m_isNewGame; } }
	/// <summary>
	/// Recomputed on every read rather than cached: true while the player's adventure count is
	/// below the initial maximum, meaning a charge is pending. With a maximum of 5, a count of 3
	/// gives true and a count of 5 or more gives false. Both myPlayerInfo and initPlayerData must
	/// be set.
	/// </summary>
	public bool isCheckAdventureTime { 
		get {
			if (this.myPlayerInfo.numOfPossibleAdventure >= this.initPlayerData.numOfPossibleAdventure) {
				m_isCheckAdventureTime = false;
			}else{
				m_isCheckAdventureTime = true;
			}
			return m_isCheckAdventureTime;
		} 
	}
	public bool isCheckAdventureADTime {
		get { return m_isCheckAdventureADTime; }
	}
	public bool isCheckPartTimeJobTime { get { return m_isCheckPartTimeJobTime; } }
	public bool settingSound { get { return m_settingSound; } }
	public bool settingEffect { get { return m_settingEffect; } }
	public bool settingPush { get { return m_settingPush; } }
	public bool buyDoubleSeverancePay { get { return m_buyDoubleSeverancePay; } }
	public bool buyNoAD { get { return m_buyNoAD; } }

	public bool notiPopup { get { return m_notiPopup; } }

	public DateTime saveTime { get { return m_saveTime; } }
	public DateTime adventureChargeTime { get { return m_adventureChargeTime; } }
	public DateTime adventureADChargeTime { get { return m_adventureADChargeTime; } }
	public DateTime partTimeJobChargeTime { get { return m_partTimeJobChargeTime; } }
	public string workListStr { get { return m_workListStr; } }
	public string bundleVersion { get { return m_bundleVersion; } }

	/// <summary>
	/// Stores the device size, then sets the base size before scaling character positions; this
	/// order matters because GetScreenRatio divides by m_baseHeight, which is still 0 until
	/// SetScreenRatio runs. The encryption keys are assigned here, so this must run before any
	/// EncryptedPlayerPrefs access, including SaveGameData and LoadGameData.
	/// </summary>
	public void SetInitGameInfo (float scrrenWidth, float screenHeight) {
		m_screenWidth = scrrenWidth;
		m_screenHeight = screenHeight;

		SetScreenRatio ();
		SetCharPosition ();
		
		// Encryption.Player.key
		EncryptedPlayerPrefs.keys = new string[5];
		// A fresh five-element key array replaces any earlier one each time this method runs.
		EncryptedPlayerPrefs.keys[0] = "PREFS_KEY_PLACEHOLDER_0";
		EncryptedPlayerPrefs.keys[1] = "PREFS_KEY_PLACEHOLDER_1";
		EncryptedPlayerPrefs.keys[2] = "PREFS_KEY_PLACEHOLDER_2";
		EncryptedPlayerPrefs.keys[3] = "PREFS_KEY_PLACEHOLDER_3";
		EncryptedPlayerPrefs.keys[4] = "PREFS_KEY_PLACEHOLDER_4";
	}

	/// <summary>
	/// 화면 비율 설정
	/// </summary>
	private void SetScreenRatio () {
		// Fixed base resolution of 720 by 1280; only the 1280 height takes part in GetScreenRatio.
		m_baseWidth = 720f;		// iPhone 6 Plus
		m_baseHeight = 1280f;   // iPhone 6 Plus
	}

	/// <summary>
	/// 캐릭터 위치 설정
	/// </summary>
	private void SetCharPosition () {
		// Returns early on repeat calls so the positions are never scaled twice.
		if (m_isSetCharPos) {
			return;
		}
		m_isSetCharPos = true;

		for (int i = 0; i < this.charPosArr.Length; i++) {
			Vector3 localPos = this.charPosArr[i];

			// Both axes use the same height-based ratio; a 1920-high screen gives 1.5, moving
			// (200, -340) to (300, -510).
			localPos.x = localPos.x * GetScreenRatio ();
			localPos.y = localPos.y * GetScreenRatio ();

			this.charPosArr[i] = localPos;
		}
	}

	/// <summary>
	/// 화면 비율 조정
	/// </summary>
	/// <returns></returns>
	public float GetScreenRatio () {
		// Ratio of device height to the 1280 base, capped at 1.5 but with no lower bound: 960
		// gives 0.75, 1920 gives 1.5, and 2560 gives 2.0 clipped to 1.5.
		float val = m_screenHeight / m_baseHeight;
		if (val > 1.5f) {
			val = 1.5f;
		}
		return val;
	}

	/// <summary>
	/// 노동가능 여부 체크 
	/// </summary>
	/// <returns><c>true</c>, if available work was checked, <c>false</c> otherwise.</returns>
	public bool CheckAvailableWork () {
		// Work is allowed only with HP above zero; zero or negative HP blocks it.
		if (this.myPlayerInfo.hp > 0) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// 직급별 캐릭터 이미지 설정
	/// </summary>
	/// <param name="character">Character.</param>
	/// <param name="grade">Grade.</param>
	public void SetCharacterImg (UISprite character, int grade, eSubGrade subGrade = eSubGrade.None) {
		// Builds the sprite's base name from a table entry's imgPath, a format string whose {0}
		// receives "01", and shows the first frame as that prefix plus "_1". If no entry is found
		// the prefix stays empty and the sprite name becomes just "_1".
		character.gameObject.SetActive(true);

		string namePrefix = string.Empty;
		// With no sub-grade given, the grade table is tried first; a grade number with no grade
		// entry is reinterpreted as an eSubGrade value and looked up in the sub-grade table
		// instead.
		if (subGrade == eSubGrade.None) {
			GradeData gradeData = GetGradeData (grade);
			if (gradeData != null) {
				namePrefix = string.Format (gradeData.imgPath, "01");
			} else {
				SubGradeData subGradeData = GetSubGradeData ((eSubGrade)grade);
				if (subGradeData != null) {
					namePrefix = string.Format (subGradeData.imgPath, "01");
				}
			}
		} else {
			SubGradeData subGradeData = GetSubGradeData (subGrade);
			if (subGradeData != null) {
				namePrefix = string.Format (subGradeData.imgPath, "01");
			}
		}
		
		// For example, an imgPath of "char_{0}" yields the prefix "char_01" and the sprite name
		// "char_01_1".
		character.spriteName = namePrefix + "_1";
		
		// When a CharacterAnimation is attached it is enabled and handed the same prefix, so its
		// frames are named from the same base as the first frame.
		CharacterAnimation anime = character.GetComponent<CharacterAnimation> ();
		if (anime != null) {
			anime.enabled = true;
			anime.namePrefix = namePrefix;
		}

		// The transform scale is saved before MakePixelPerfect and restored after it, so the call
		// can resize the sprite to its source size while the object's scale ends unchanged.
		Vector3 localScale = character.transform.localScale;
		character.MakePixelPerfect ();
		character.transform.localScale = localScale;
	}

	/// <summary>
	/// Same result as the grade-based overload, but the caller passes the imgPath format string
	/// directly instead of a table lookup.
	/// </summary>
	public void SetCharacterImg (UISprite character, string imgPath) {
	    string namePrefix = string.Format (imgPath, "01");
		character.gameObject.SetActive(true);
		character.spriteName = namePrefix + "_1";
		
		CharacterAnimation anime = character.GetComponent<CharacterAnimation>();
		if (anime != null) {
			anime.enabled = true;
			anime.namePrefix = namePrefix;
		}
		
		Vector3 localScale = character.transform.localScale;
		character.MakePixelPerfect ();
		character.transform.localScale = localScale;
	}

	/// <summary>
	/// Clears the per-run state held here: the delayed work list, the AD charge flag, the no-money
	/// flag, the low-rank work counter and the new-game count. It also rerolls the background and
	/// sets the isSkipOpening preference to 0; PlayerInfo resets its own fields last.
	/// </summary>
	public void ResetAtGameOver () {
		m_workListStr = string.Empty;

		SetRandomBackgroundImgNum ();
		SetIsCheckAdventureADTime (false);
		SetIsNoMoneyToPromotion (false);
		ResetClickLowRankHardWorkCount ();

		m_isNewGameCheckCount = NEW_GAME_CHECK_COUNT;
		EncryptedPlayerPrefs.SetInt ("isSkipOpening", 0);

		myPlayerInfo.ResetAtGameOver ();
	}

	/// <summary>
	/// 진급 실패 결과 체크
	/// </summary>
	/// <returns><c>true</c>, if game end was checked, <c>false</c> otherwise.</returns>
	public bool CheckGameEnd (eGameEndType type, int index) {
		// A true result means the game ends; false is returned only when the retirement roll
		// succeeds for the index resolved by GetRetirementIndex.
		bool returnVal = true;

		int retirementIndex = GetRetirementIndex (type, index);
		float percent = GetRetirementPercent (retirementIndex);

		// Integer Range excludes its maximum, so the roll is 1..1000. With percent 35, rolls
		// 1..350 return false, a 35 percent chance; 100 or more always returns false, and anything
		// below 1, including the 0 returned for a missing index, always returns true.
		int randomIdx = UnityEngine.Random.Range (1, 1001);
		if (percent >= 1 && randomIdx <= (percent * 10)) {
			returnVal = false;
		} else {
			returnVal = true;
		}

		return returnVal;
	}

	/// <summary>
	/// 뽀모사진 충전 시간 체크
	/// </summary>
	public void CheckTimeAtChargingHP () {
		// Refills HP from the time elapsed since m_saveTime: an hour or more, or five or more
		// minutes, gives a full reset; one to four whole minutes add minutes*60; under a minute
		// adds the seconds. For example 3 min 20 s adds 180 and 40 s adds 40.
		DateTime nowTime = DateTime.Now;

		TimeSpan timeDiff = nowTime - m_saveTime;
		if (timeDiff.TotalHours >= 1) {
			myPlayerInfo.ResetHP ();
		} else {
			// Inside this branch the span is under an hour, so the Minutes component equals the
			// whole minutes elapsed.
			if (timeDiff.Minutes >= 5) {
				myPlayerInfo.ResetHP ();
			} else if (timeDiff.Minutes > 0) {
				myPlayerInfo.AddHP (timeDiff.Minutes * 60);
			} else {
				myPlayerInfo.AddHP (timeDiff.Seconds);
			}
		}
	}

	/// <summary>
	/// 게임 종료 시점으로 부터 2일 이상 지났는지 체크
	/// </summary>
	/// <returns><c>true</c>, if time at game end was checked, <c>false</c> otherwise.</returns>
	public bool CheckTimeAtGameEnd () {
		// TimeSpan.Days is the whole-day part of the span, so the result turns true only after 48
		// hours; 47 h 59 min still gives false.
		bool returnVal = false;

		DateTime nowTime = DateTime.Now;
		TimeSpan timeDiff = nowTime - m_saveTime;
		if (timeDiff.Days >= 2) {
			returnVal = true;
		} else {
			returnVal = false;
		}
		return returnVal;
	}

	/// <summary>
	/// 게임 플레이 중 튜토리얼 체크 팝업 띄울지에 대한 처리
	/// </summary>
	/// <param name="index">Index.</param>
	public void ShowTutorialPopupAtGameMain (int index) {
		// Skipped entirely while the game is paused; since the index is not marked, the same
		// tutorial can still show on a later call.
		if (this.m_isGamePause) {
			return;
		}

		bool checkShow = Singleton<GameManager>.instance.GetTutorialCheck (index);
		if (!checkShow) {
			// The game is paused before the popup opens and resumed only in the close callback,
			// which is also where the tutorial is recorded as seen, so only closing the popup
			// marks it.
			Singleton<GameManager>.instance.SetGamePause ();

			TutorialPopup tutorial = Singleton<PopupManager>.instance.Show<TutorialPopup> (false);
			tutorial.Init (index);
			tutorial.SetCloseCallback (() => {
				Singleton<GameManager>.instance.SetGameResume ();
				Singleton<GameManager>.instance.SetTutorialCheck (index, true);
			});
		}
	}

	/// <summary>
	/// 회사원 이외에서 튜토리얼 체크 팝업 띄울지에 대한 처리
	/// </summary>
	/// <param name="index">Index.</param>
	public void ShowTutorialPopupAtOhers (int index) {
		// Same flow as ShowTutorialPopupAtGameMain but without checking or changing the pause
		// flag; closing the popup still marks the index as seen.
		bool checkShow = Singleton<GameManager>.instance.GetTutorialCheck (index);
		if (!checkShow) {
			TutorialPopup tutorial = Singleton<PopupManager>.instance.Show<TutorialPopup> (false);
			tutorial.Init (index);
			tutorial.SetCloseCallback (() => {
				Singleton<GameManager>.instance.SetTutorialCheck (index, true);
			});
		}
	}

	/// <summary>
	/// 푸시 알림 설정
	/// </summary>
	public void SettingNotifications () {
		// Every call first cancels all scheduled local notifications, so repeated calls replace
		// the schedule instead of adding to it; with push turned off it stops right after the
		// cancel.
		if (!Singleton<GameManager>.instance.settingPush) {
			AndroidNotificationManager.instance.CancelAllLocalNotifications();
			return;
		}

		//// 푸시 알림 초기화 후 시작
		AndroidNotificationManager.instance.CancelAllLocalNotifications();

		DateTime nowTime = System.DateTime.Now;

		TimeSpan timeDiff = new TimeSpan();

		// 뽀모사진(모험 기회)
		int intervalSec = 0;
		// Scheduled only while an adventure charge is pending. The delay is built from the minutes
		// and seconds parts of the remaining span, so 12 min 30 s left gives 750 seconds.
		if (Singleton<GameManager>.instance.isCheckAdventureTime) {
			timeDiff = Singleton<GameManager>.instance.adventureChargeTime - nowTime;
			intervalSec = timeDiff.Minutes * 60 + timeDiff.Seconds;
			AndroidNotificationManager.instance.ScheduleLocalNotification (LocalizationManager.GetTermTranslation("AppName"), LocalizationManager.GetTermTranslation("AdventureChargingComplete"), intervalSec);
		}

		// 하루 후 출근
		AndroidNotificationManager.instance.ScheduleLocalNotification (LocalizationManager.GetTermTranslation("AppName"), LocalizationManager.GetTermTranslation("WhyDoNotYouGoToWork"), 60 * 60 * 24);
		
		// Integer Range excludes its maximum, so the first message is entry 1 or 2 and the second
		// is 3, 4 or 5 of the 1-based push message list.
		int randIdx1 = UnityEngine.Random.Range (1, 3);
		PushMessageData lunch = GetPushMessageData (randIdx1);

		int randIdx2 = UnityEngine.Random.Range (3, 6);
		PushMessageData evening = GetPushMessageData (randIdx2);

		PushMessageData[] notiPushList = new PushMessageData[] {lunch, evening};
		foreach (PushMessageData notiData in notiPushList) {
			DateTime fireTime = nowTime;
			// Targets today at the message's hour and minute when the current hour is earlier,
			// otherwise the same time tomorrow; a current hour equal to the message hour goes to
			// tomorrow even if the minute has not yet passed.
			if (nowTime.Hour < notiData.hour) {
				fireTime = new DateTime (nowTime.Year, nowTime.Month, nowTime.Day, notiData.hour, notiData.minute, 0);
			} else {
				DateTime tomorrow = nowTime.AddDays (1);
				fireTime = new DateTime (tomorrow.Year, tomorrow.Month, tomorrow.Day, notiData.hour, notiData.minute, 0);
			}

			timeDiff = fireTime - nowTime;
			// For example at 10:15:00 with a 12:30 message the span is 2 h 15 min, giving 2*3600 +
			// 15*60 = 8100 seconds.
			intervalSec = timeDiff.Hours * 60 * 60 + timeDiff.Minutes * 60 + timeDiff.Seconds;
			// The text term is "PushMessage" plus the entry index padded to two digits, so index 3
			// reads the "PushMessage03" term.
			AndroidNotificationManager.instance.ScheduleLocalNotification (LocalizationManager.GetTermTranslation ("AppName"), LocalizationManager.GetTermTranslation (string.Format ("PushMessage{0:00}", notiData.index)), intervalSec);
		}
	}

	/// <summary>
	/// 캐릭터 계급 반환 - 노동버튼 옆에 출력
	/// </summary>
	/// <returns>The character class type string.</returns>
	public string GetCharacterClassTypeStr () {
		// The tier follows the highest milestone reached, checked in the order house, marriage,
		// car; a house together with three or more good icons gives the top tier.
		// GetCharacterClassType repeats these rules as an enum, so the two methods must change
		// together.
		string returnVal = string.Empty;

		if (Singleton<GameManager>.instance.haveHouse) {
			if (Singleton<GameManager>.instance.goodIconCount >= 3) {
				returnVal = LocalizationManager.GetTermTranslation ("UpperClass");
			} else {
				returnVal = LocalizationManager.GetTermTranslation ("MiddleClass");
			}
		}else if (Singleton<GameManager>.instance.getMarried) {
			returnVal = LocalizationManager.GetTermTranslation ("OrdinaryPeople");
		}else if (Singleton<GameManager>.instance.haveCar) {
			returnVal = LocalizationManager.GetTermTranslation ("LowestClass");
		}else{
			returnVal = LocalizationManager.GetTermTranslation ("Slave");
		}

		return returnVal;
	}

	/// <summary>
	/// Enum form of GetCharacterClassTypeStr with identical conditions;
	/// GetTotalAddPromotionPercentAtClassType depends on the numeric value it returns.
	/// </summary>
	public eCharacterClassType GetCharacterClassType () {
		eCharacterClassType returnVal = eCharacterClassType.None;

		if (Singleton<GameManager>.instance.haveHouse) {
			if (Singleton<GameManager>.instance.goodIconCount >= 3) {
				returnVal = eCharacterClassType.HighClass;
			} else {
				returnVal = eCharacterClassType.MiddleClass;
			}
		}else if (Singleton<GameManager>.instance.getMarried) {
			returnVal = eCharacterClassType.OrdinaryClass;
		}else if (Singleton<GameManager>.instance.haveCar) {
			returnVal = eCharacterClassType.LowestClass;
		}else{
			returnVal = eCharacterClassType.SlaveClass;
		}

		return returnVal;
	}

	/// <summary>
	/// Adds one step of etcData.addPromotionPercentAtClassType for each value from 1 up to, but not
	/// including, the class's numeric value. A class value k from 1 to 5 yields k-1 steps, so k = 3
	/// with a step of 5 gives 10; a value outside 1..5 never breaks and yields five steps.
	/// </summary>
	public int GetTotalAddPromotionPercentAtClassType () {
		eCharacterClassType classType = GetCharacterClassType ();
		int returnVal = 0;

		for (int i=1; i<6; i++) {
			if ((int)classType == i) {
				break;
			}

			returnVal += etcData.addPromotionPercentAtClassType;
		}

		return returnVal;
	}

	/// <summary>
	/// Called by SaveGameData only after the current version has been stored, so the stored number
	/// lags the in-memory one by one.
	/// </summary>
	public void AddSaveDataVersion () {
		m_saveDataVersion++;
	}

	/// <summary>
	/// 랜덤 배경 이미지 숫자 셋팅
	/// </summary>
	private void SetRandomBackgroundImgNum () {
		// Picks 1..4 because the integer Range maximum is exclusive. A repeat of the current
		// number is rerolled once only, so the same background can still come back.
		int currNum = m_backgroundImgNum;
		int localRandom = UnityEngine.Random.Range (1, 5);
		if (currNum == localRandom) {
			localRandom = UnityEngine.Random.Range (1, 5);
		}
		m_backgroundImgNum = localRandom;
	}

	public void SetPrevSceneNum (int value) {
		m_prevSceneNum = value;
	}
	public void SetNextSceneNum (int value) {
		m_nextSceneNum = value;
	}

	/// <summary>
	/// 광고 전환 횟수 설정
	/// </summary>
	public void AddSwitchADNum () {
		// Toggles 1 to 2; any other value, including 2, returns to 1.
		if (m_switchADNum == 1) {
			m_switchADNum++;
		} else {
			m_switchADNum = 1;
		}
	}

	/// <summary>
	/// The integer is cast straight to eLocalizeType, so it must be the number of an existing
	/// member.
	/// </summary>
	public void SetLocalizeType (int value) {
		m_localizeType = (eLocalizeType)value;
	}

	public void SetEventStoryQuestionerGrade (eGrade value) {
		m_eventStoryQuestionerGrade = value;
	}

	public void SetInitData (bool value) {
		m_isInitData = value;
	}

	public void SetGamePause () {
		m_isGamePause = true;
	}
	public void SetGameResume () {
		m_isGamePause = false;
	}

	public void SetGameEnd (bool value) {
		m_isGameEnd = value;
	}

	public void StartFeverTime () {
		m_isFeverTime = true;
	}
	public void EndFeverTime () {
		m_isFeverTime = false;
	}

	public void SetEventStory (bool value) {
		m_isEventStory = value;
	}

	public void SetIsNoMoneyToPromotion (bool value) {
		m_isNoMoneyToPromotion = value;
	}

	public void SetRepayStudentLoan (bool value) {
		m_repayStudentLoan = value;
	}

	public void SetHaveCar (bool value) {
		m_haveCar = value;
	}

	public void SetGetMarried (bool value) {
		m_getMarried = value;
	}

	public void SetHaveHouse (bool value) {
		m_haveHouse = value;
	}

	public void SetWinLotto (bool value) {
		m_winLotto = value;
	}

	public void SetMotherLuxuryBag (bool value) {
		m_motherLuxuryBag = value;
	}

	public void SetGoodIconSNS (bool value) {
		m_goodIconSNS = value;
	}

	public void SetGoodIconReview (bool value) {
		m_goodIconReview = value;
	}

	public void SetGoodIconBonus (bool value) {
		m_goodIconBonus = value;
	}

	public void SetShowShopItem (bool value) {
		m_showShopItem = value;
	}

	/// <summary>
	/// Adds the given amount to the good-icon count, which the class tier compares against 3.
	/// </summary>
	public void AddGoodIcon (int value) {
		m_goodIconCount += value;
	}

	public void AddClickLowRankHardWorkCount () {
		m_clickLowRankHardWorkCount += 1;
	}
	public void ResetClickLowRankHardWorkCount () {
		m_clickLowRankHardWorkCount = 0;
	}

	public void SetCompanySecretSpillEvent (bool value) {
		m_checkCompanySecretSpillEvent = value;
	}

	public void SetCheckTwoJobEvent (bool value) {
		m_checkTwoJobEvent = value;
	}
	
	public void SetIsCheckAdventureADTime (bool value) {
		m_isCheckAdventureADTime = value;
	}

	public void SetIsCheckPartTimeJobTime (bool value) {
		m_isCheckPartTimeJobTime = value;
	}
	
	public void SetSettingSound (bool value) {
		m_settingSound = value;
	}
	public void SetSettingEffect (bool value) {
		m_settingEffect = value;
	}
	public void SetSettingPush (bool value) {
		m_settingPush = value;
	}

	public void SetBuyDoubleSeverancePay (bool value) {
		m_buyDoubleSeverancePay = value;
	}

	/// <summary>
	/// Overwrites the flag with the store inventory's state for the "double_severance" product, so
	/// a purchase missing from the inventory also clears a flag set earlier; the inventory must be
	/// loaded before this is called.
	/// </summary>
	public void CheckBuyDoubleSeverancePay () {
		bool isBuyPromotion = AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased ("double_severance");
		if (isBuyPromotion) {
			m_buyDoubleSeverancePay = true;
		}else{
			m_buyDoubleSeverancePay = false;
		}
	}

	public void SetBuyNoAD (bool value) {
		m_buyNoAD = value;
	}
	
	/// <summary>
	/// Same pattern as CheckBuyDoubleSeverancePay for the "buy_no_ad" product.
	/// </summary>
	public void CheckBuyNoAD () {
		bool isBuyPromotion = AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased ("buy_no_ad");
		if (isBuyPromotion) {
			m_buyNoAD = true;
		}else{
			m_buyNoAD = false;
		}
	}

	public void SetNotiPopup (bool value) {
		m_notiPopup = value;
	}

	/// <summary>
	/// 게임 재시작 가능 여부 세번 가능
	/// </summary>
	/// <param name="value">If set to <c>true</c> value.</param>
	public void SetIsNewGame (bool value) {
		// A false argument uses up one of the restarts; while the count stays above zero
		// m_isNewGame stays true whatever the argument. Starting from 3, three false calls give
		// true, true, then false; a later true call keeps the count at 0 and sets true.
		if (!value) {
			m_isNewGameCheckCount--;
		}

		if (m_isNewGameCheckCount > 0) {
			m_isNewGame = true;
		} else {
			m_isNewGame = value;
		}
	}

	/// <returns>The save time.</returns>
	private string GetSaveTime () {
		// Returns the current time as unpadded "year:month:day:hour:minute:second" text and also
		// sets m_saveTime to that moment, so every save resets the base that the HP refill and
		// two-day checks measure from.
		DateTime nowTime = System.DateTime.Now;
		string timeStr = string.Format ("{0}:{1}:{2}:{3}:{4}:{5}", nowTime.Year, nowTime.Month, nowTime.Day, nowTime.Hour, nowTime.Minute, nowTime.Second);
		m_saveTime = nowTime;
		return timeStr;
	}

	/// <summary>
	/// 게임 재시작 시점 시간 설정
	/// </summary>
	/// <param name="saveTimeStr">Save time string.</param>
	public void SetSaveTime (string saveTimeStr) {
		// Null, empty, or fewer than six colon-separated fields fall back to the current time;
		// extra fields are ignored. Fields go through int.Parse, so non-numeric text throws, and
		// the DateTime constructor throws for an impossible date such as month 13.
		if (string.IsNullOrEmpty(saveTimeStr)) {
			m_saveTime = System.DateTime.Now;
			return;
		}
		string[] openTimeArr = saveTimeStr.Split (new char[]{ ':' });
		if (openTimeArr.Length < 6) {
			m_saveTime = System.DateTime.Now;
			return;
		}
		
		int year = int.Parse (openTimeArr [0]);
		int month = int.Parse (openTimeArr [1]);
		int day = int.Parse (openTimeArr [2]);
		int hour = int.Parse (openTimeArr [3]);
		int minute = int.Parse (openTimeArr [4]);
		int second = int.Parse (openTimeArr [5]);
		
		m_saveTime = new DateTime (year, month, day, hour, minute, second);
	}
	
	/// <summary>
	/// 모험기회 충전 - 1시간이 지나면 모험 기회 1회 추가
	/// </summary>
	public void SetAdventureChargeTime () {
		// Starts a one-hour countdown only when no charge is pending, that is, when the count is
		// at or above the maximum; while a charge is already running the existing charge time is
		// kept.
		if (!this.isCheckAdventureTime) {
			DateTime nowTime = System.DateTime.Now;
			DateTime chargeTime = nowTime.AddHours (ADVENTURE_CHARGE_TIME);
			m_adventureChargeTime = chargeTime;
		}
	}

	/// <summary>
	/// Uses the same unpadded colon format as GetSaveTime, which the string overload below reads
	/// back.
	/// </summary>
	public string GetAdventureChargeTime () {
		string changeTimeStr = string.Format ("{0}:{1}:{2}:{3}:{4}:{5}", m_adventureChargeTime.Year, m_adventureChargeTime.Month, m_adventureChargeTime.Day, m_adventureChargeTime.Hour, m_adventureChargeTime.Minute, m_adventureChargeTime.Second);
		return changeTimeStr;
	}

	/// <summary>
	/// Same parsing and fallback rules as SetSaveTime, applied to the adventure charge time.
	/// </summary>
	public void SetAdventureChargeTime (string saveTimeStr) {
		if (string.IsNullOrEmpty(saveTimeStr)) {
			m_adventureChargeTime = System.DateTime.Now;
			return;
		}
		string[] openTimeArr = saveTimeStr.Split (new char[]{ ':' });
		if (openTimeArr.Length < 6) {
			m_adventureChargeTime = System.DateTime.Now;
			return;
		}
		
		int year = int.Parse (openTimeArr [0]);
		int month = int.Parse (openTimeArr [1]);
		int day = int.Parse (openTimeArr [2]);
		int hour = int.Parse (openTimeArr [3]);
		int minute = int.Parse (openTimeArr [4]);
		int second = int.Parse (openTimeArr [5]);
		
		m_adventureChargeTime = new DateTime (year, month, day, hour, minute, second);
	}

	/// <summary>
	/// Grants one adventure for each hour mark that has passed, by recursion: after each grant the
	/// charge time moves one hour past its previous value, not past now, so offline time is caught
	/// up. With the charge time 3 h 10 min in the past and room for five, four are granted and the
	/// next charge is 50 minutes away.
	/// </summary>
	public void CheckAdventureChargeTime () {
		if (!this.isCheckAdventureTime) {
			return;
		}

		// DateTime.Compare is positive while the charge time is still ahead of now, in which case
		// nothing is due yet.
		int compareVal = DateTime.Compare (m_adventureChargeTime, DateTime.Now);
		if (compareVal > 0) {	// chargeTime이 크면
			return;
		}

		myPlayerInfo.AddNumOfPossibleAdventure(1);
	
		// Rechecked after the grant because reaching the cap ends charging; the charge time is
		// then left as it is and the recursion stops.
		if (this.isCheckAdventureTime) {
			DateTime chargeTime = m_adventureChargeTime.AddHours (ADVENTURE_CHARGE_TIME);
			m_adventureChargeTime = chargeTime;

			CheckAdventureChargeTime ();
		}
	}

	/// <summary>
	/// 광고로 모험기회 충전
	/// </summary>
	public void SetAdventureADChargeTime () {
		// Unlike the regular charge this always restarts the countdown at now plus one hour; the
		// flag that makes CheckAdventureADChargeTime track it is set separately through
		// SetIsCheckAdventureADTime.
		DateTime nowTime = System.DateTime.Now;
		DateTime chargeTime = nowTime.AddHours (ADVENTURE_AD_CHARGE_TIME);
		m_adventureADChargeTime = chargeTime;
	}
	
	public string GetAdventureADChargeTime () {
		string changeTimeStr = string.Format ("{0}:{1}:{2}:{3}:{4}:{5}", m_adventureADChargeTime.Year, m_adventureADChargeTime.Month, m_adventureADChargeTime.Day, m_adventureADChargeTime.Hour, m_adventureADChargeTime.Minute, m_adventureADChargeTime.Second);
		return changeTimeStr;
	}
	
	public void SetAdventureADChargeTime (string saveTimeStr) {
		if (string.IsNullOrEmpty(saveTimeStr)) {
			m_adventureADChargeTime = System.DateTime.Now;
			return;
		}
		string[] openTimeArr = saveTimeStr.Split (new char[]{ ':' });
		if (openTimeArr.Length < 6) {
			m_adventureADChargeTime = System.DateTime.Now;
			return;
		}
		
		int year = int.Parse (openTimeArr [0]);
		int month = int.Parse (openTimeArr [1]);
		int day = int.Parse (openTimeArr [2]);
		int hour = int.Parse (openTimeArr [3]);
		int minute = int.Parse (openTimeArr [4]);
		int second = int.Parse (openTimeArr [5]);
		
		m_adventureADChargeTime = new DateTime (year, month, day, hour, minute, second);
	}

	/// <summary>
	/// Only clears the flag: once the AD charge time is reached or passed the flag becomes false;
	/// nothing is granted here.
	/// </summary>
	public void CheckAdventureADChargeTime () {
		if (!m_isCheckAdventureADTime) {
			return;
		}
		
		int compareVal = DateTime.Compare (m_adventureADChargeTime, DateTime.Now);
		if (compareVal > 0) {	// chargeTime이 크면
			m_isCheckAdventureADTime = true;
		} else {
			m_isCheckAdventureADTime = false;
		}
	}

	/// <summary>
	/// 광고로 아르바이트 충전
	/// </summary>
	public void SetPartTimeJobChargeTime () {
		// Sets the end of the part-time lock to now plus five minutes; as with the AD charge, the
		// tracking flag is set separately.
		DateTime nowTime = System.DateTime.Now;
		DateTime chargeTime = nowTime.AddMinutes (PART_TIME_JOB_CHARGE_TIME);
		m_partTimeJobChargeTime = chargeTime;
	}

	public string GetPartTimeJobChargeTime () {
		string changeTimeStr = string.Format ("{0}:{1}:{2}:{3}:{4}:{5}", m_partTimeJobChargeTime.Year, m_partTimeJobChargeTime.Month, m_partTimeJobChargeTime.Day, m_partTimeJobChargeTime.Hour, m_partTimeJobChargeTime.Minute, m_partTimeJobChargeTime.Second);
		return changeTimeStr;
	}
	
	public void SetPartTimeJobChargeTime (string saveTimeStr) {
		if (string.IsNullOrEmpty(saveTimeStr)) {
			m_partTimeJobChargeTime = System.DateTime.Now;
			return;
		}
		string[] openTimeArr = saveTimeStr.Split (new char[]{ ':' });
		if (openTimeArr.Length < 6) {
			m_partTimeJobChargeTime = System.DateTime.Now;
			return;
		}
		
		int year = int.Parse (openTimeArr [0]);
		int month = int.Parse (openTimeArr [1]);
		int day = int.Parse (openTimeArr [2]);
		int hour = int.Parse (openTimeArr [3]);
		int minute = int.Parse (openTimeArr [4]);
		int second = int.Parse (openTimeArr [5]);
		
		m_partTimeJobChargeTime = new DateTime (year, month, day, hour, minute, second);
	}

	/// <summary>
	/// Clears the part-time flag once the stored end time is reached; while the end time is still
	/// ahead the flag stays true.
	/// </summary>
	public void CheckPartTimeJobChargeTime () {
		if (!m_isCheckPartTimeJobTime) {
			return;
		}
		
		int compareVal = DateTime.Compare (m_partTimeJobChargeTime, DateTime.Now);
		if (compareVal > 0) {	// chargeTime이 크면
			m_isCheckPartTimeJobTime = true;
		} else {
			m_isCheckPartTimeJobTime = false;
		}
	}

	/// <summary>
	/// 주 52시간 딜레이 된 노동이벤트 발생 시각 설정
	/// </summary>
	/// <param name="value">Value.</param>
	public void SetWorkListStr (string value) {
		// Stored as given; SaveGameData deletes its preference key when the string is empty.
		m_workListStr = value;
	}

	public void SetBundleVersion (string value) {
		m_bundleVersion = value;
	}

	/// <summary>
	/// 직급 데이터 추가
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="data">Data.</param>
	public void AddGradeData (int index, GradeData data) {
		// A repeated index is ignored rather than replacing the existing entry.
		if (this.gradeDataList.ContainsKey (index)) {
			return;
		}

		this.gradeDataList.Add (index, data);
	}

	/// <summary>
	/// 나의 현재 직급 데이터 반환
	/// </summary>
	/// <returns>The my grade data.</returns>
	public GradeData GetMyGradeData () {
		// Looks up the player's current grade; a missing entry is logged and null is returned, so
		// callers must handle null.
		if (!this.gradeDataList.ContainsKey(myPlayerInfo.grade)) {
			Debug.Log ("GameManager:: GetMyGradeData - gradeData is null. grade: "+myPlayerInfo.grade);
			return null;
		}
		return this.gradeDataList [myPlayerInfo.grade];
	}

	/// <summary>
	/// 원하는 직급 데이터 반환
	/// </summary>
	/// <returns>The grade data.</returns>
	/// <param name="grade">Grade.</param>
	public GradeData GetGradeData (eGrade grade) {
		if (!this.gradeDataList.ContainsKey((int)grade)) {
			Debug.Log ("GameManager:: GetGradeData - gradeData is null. grade: "+grade+"("+((int)grade)+")");
			return null;
		}
		return this.gradeDataList [(int)grade];
	}

	/// <summary>
	/// Integer overload used by SetCharacterImg and SetSaveGameDataJSONStr; a missing grade also
	/// logs and returns null.
	/// </summary>
	public GradeData GetGradeData (int grade) {
		if (!this.gradeDataList.ContainsKey(grade)) {
			Debug.Log ("GameManager:: GetGradeData - gradeData is null. grade: "+grade);
			return null;
		}
		return this.gradeDataList [grade];
	}

	/// <summary>
	/// The eSubGrade value is cast to int to match the integer keys given to AddSubGradeData.
	/// </summary>
	public SubGradeData GetSubGradeData (eSubGrade grade) {
		if (!this.subGradeDataList.ContainsKey((int)grade)) {
			Debug.Log ("GameManager:: GetSubGradeData - subGradeDataList is null. grade: "+grade);
			return null;
		}

		return this.subGradeDataList [(int)grade];
	}

	/// <summary>
	/// Uses the player's current sub-grade; null when the table has no entry for it.
	/// </summary>
	public SubGradeData GetCurrSubGradeData () {
		if (!this.subGradeDataList.ContainsKey((int)myPlayerInfo.subGrade)) {
			Debug.Log ("GameManager:: GetCurrGradeData - GetCurrSubGradeData is null. grade: "+myPlayerInfo.subGrade);
			return null;
		}
		
		return this.subGradeDataList [(int)myPlayerInfo.subGrade];
	}

	/// <summary>
	/// 모험 데이터 추가
	///  index 별로 가지고있기에, index는 순차적으로 작성
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="data">Data.</param>
	public void AddAdventureData (int index, AdventureData data) {
		// GetRandomAdventureData draws keys from 1 to upgradeAdventureCount, so every key in that
		// range must be added for each draw to find data.
		if (this.adventureDataList.ContainsKey (index)) {
			return;
		}

		this.adventureDataList.Add (index, data);
	}

	public AdventureData GetAdventureData (int index) {
		if (!this.adventureDataList.ContainsKey(index)) {
			Debug.Log ("GameManager:: GetAdventureData - adventureDataList is null. index: "+index);
			return null;
		}
		return this.adventureDataList [index];
	}

	/// <summary>
	/// 랜덤한 모험 데이터 반환
	/// </summary>
	/// <returns>The adventure data.</returns>
	public AdventureData GetRandomAdventureData () {
		// Draws uniformly from 1..upgradeAdventureCount inclusive, hence the +1; a count of 3
		// picks 1, 2 or 3. A count of zero or less returns null, as does a drawn index missing
		// from the table.
		if (myPlayerInfo.upgradeAdventureCount <= 0) {
			Debug.Log ("GameManager:: GetRandomAdventureData - adventureDataList count is 0");
			return null;
		}
		int randomIdx = UnityEngine.Random.Range (1, myPlayerInfo.upgradeAdventureCount+1);
		if (!this.adventureDataList.ContainsKey(randomIdx)) {
			Debug.Log ("GameManager:: GetAdventureData - adventureDataList is null. index: "+randomIdx);
			return null;
		}

		return this.adventureDataList [randomIdx];
	}

	/// <summary>
	/// 진급 실패 데이터 추가
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="data">Data.</param>
	public void AddRetirementData (int index, RetirementData data) {
		if (this.retirementDataList.ContainsKey (index)) {
			return;
		}

		this.retirementDataList.Add (index, data);
	}

	/// <summary>
	/// 원하는 진급 실패 데이터 반환
	/// </summary>
	/// <returns>The retirement data.</returns>
	/// <param name="type">Type.</param>
	public RetirementData GetRetirementData (eGameEndType type) {
		// Uses the game-end type's numeric value as the table key, which is how GetRetirementIndex
		// finds its base entry.
		if (!this.retirementDataList.ContainsKey((int)type)) {
			Debug.Log ("GameManager:: GetRetirementData - retirementData is null. index: "+((int)type)+", type: "+type);
			return null;
		}
		return this.retirementDataList [(int)type];
	}

	/// <summary>
	/// 퇴직금 횟수 이용한 진급 실패 데이터 반환
	/// </summary>
	/// <returns>The retirement data.</returns>
	/// <param name="index">Index.</param>
	public RetirementData GetRetirementData (int index) {
		if (!this.retirementDataList.ContainsKey (index)) {
			Debug.Log ("GameManager:: GetRetirementData - retirementData is null. index: " + index);
			return null;
		}
		return this.retirementDataList [index];
	}
	
	/// <summary>
	/// 진급 실패 리스트 - 퇴직횟수에 따른 비율 추가
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="value">Value.</param>
	public void AddRetirementPercent (int index, float percent) {
		// The first percent for an index is kept and later adds are ignored, which is why
		// SetRetirementPercents clears the map before refilling it.
		if (m_retirementPercentList.ContainsKey (index)) {
			return;
		}
		m_retirementPercentList.Add (index, percent);
	}

	/// <summary>
	/// 진급 실패 비율 변경
	/// 진급 성공 이벤트에서 사용
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="percent">Percent.</param>
	public void ChangeRetirementPercent (int index, float percent) {
		// Only replaces an existing entry; an unknown index is ignored rather than added.
		if (!m_retirementPercentList.ContainsKey(index)) {
			return;
		}
		m_retirementPercentList[index] = percent;
	}

	/// <summary>
	/// 퇴직횟수에 따른 비율 반환
	/// </summary>
	/// <returns>The retirement percent.</returns>
	/// <param name="index">Index.</param>
	public float GetRetirementPercent (int index) {
		// A missing index yields 0, which makes CheckGameEnd always report the game as ended.
		if (!m_retirementPercentList.ContainsKey(index)) {
			Debug.Log ("GameManager:: GetRetirementPercent - m_retirementPercentList is null. index: "+index);
			return 0;
		}
		return m_retirementPercentList[index];
	}

	/// <summary>
	/// 퇴직횟수에 따른 다음 회차 비율 반환
	/// </summary>
	/// <returns>The retirement percent.</returns>
	/// <param name="index">Index.</param>
	public float GetNextRetirementPercent (int index) {
		// Previews the value IncreaseRetirementPercent would store without changing anything:
		// current plus increasedPercent, capped at maxPercent, so 10 + 5 with a cap of 12 gives
		// 12. The retirement table must have an entry under the same index.
		if (!m_retirementPercentList.ContainsKey(index)) {
			Debug.Log ("GameManager:: GetRetirementPercent - m_retirementPercentList is null. index: "+index);
			return 0;
		}

		RetirementData retirement = GetRetirementData (index);

		float percent = m_retirementPercentList[index];
		percent += retirement.increasedPercent;
		if (percent > retirement.maxPercent) {
			percent = retirement.maxPercent;
		}

		return percent;
	}

	/// <summary>
	/// 퇴직횟수에 따른 비율 증가
	/// </summary>
	/// <param name="index">Index.</param>
	public void IncreaseRetirementPercent (eGameEndType type, int index) {
		// Resolves the index the same way CheckGameEnd does, then stores current plus
		// increasedPercent capped at maxPercent. An index absent from the percent map is logged
		// and skipped; the retirement table is read with the indexer, so it must contain the
		// index.
		int retirementIndex = GetRetirementIndex (type, index);

		if (!m_retirementPercentList.ContainsKey(retirementIndex)) {
			Debug.Log ("GameManager:: IncreaseRetirementPercent - m_retirementPercentList is null. retirementIndex: "+retirementIndex);
			return;
		}

		RetirementData retirement = retirementDataList[retirementIndex];
		float percent = m_retirementPercentList[retirementIndex];

		percent += retirement.increasedPercent;
		if (percent > retirement.maxPercent) {
			percent = retirement.maxPercent;
		}

		m_retirementPercentList[retirementIndex] = percent;
	}

	/// <summary>
	/// Writes "index=percent" pairs joined by commas, such as "1=10,2=2.5". The invariant culture
	/// keeps '.' as the decimal point, so a locale with a decimal comma cannot clash with the pair
	/// separator.
	/// </summary>
	private string GetRetirementPercents () {
		string retirementPercentsStr = string.Empty;

		int count = 0;
		foreach (int key in m_retirementPercentList.Keys) {
			if (count > 0) {
				retirementPercentsStr += ",";
			}

			retirementPercentsStr += key + "=" + m_retirementPercentList[key].ToString(CultureInfo.InvariantCulture);

			count++;
		}
		return retirementPercentsStr;
	}

	/// <summary>
	/// Builds the same text from each table entry's starting percent; LoadGameData uses it as the
	/// default when no saved percents exist, so a first launch starts from the table values.
	/// </summary>
	private string GetInitRetirementPercents () {
		string initStr = string.Empty;

		int count = 0;
		foreach (RetirementData data in retirementDataList.Values) {
			if (count > 0) {
				initStr += ",";
			}
			
			initStr += data.index + "=" + data.percent.ToString(CultureInfo.InvariantCulture);
			
			count++;
		}

		return initStr;
	}

	/// <summary>
	/// Clears first, so empty input leaves the map empty. Pairs without '=' are skipped, malformed
	/// numbers throw from Parse, and parsing uses the invariant culture to match
	/// GetRetirementPercents.
	/// </summary>
	private void SetRetirementPercents (string str) {
		m_retirementPercentList.Clear ();

		if (string.IsNullOrEmpty(str)) {
			return;
		}

		string[] strArr = str.Split(new char[] {','});
		foreach (string item in strArr) {
			string[] dataArr = item.Split(new char[] {'='});
			if (dataArr.Length < 2) {
				continue;
			}
			string index = dataArr[0];
			string percent = dataArr[1];

			int indexInt = int.Parse(index);
			float percentFloat = float.Parse(percent, CultureInfo.InvariantCulture);

			AddRetirementPercent (indexInt, percentFloat);
		}
	}

	public void SetInitPlayerData (InitPlayerData data) {
		this.initPlayerData = data;
	}

	/// <summary>
	/// 업그레이드 - 근성의 증기기관 데이터 추가
	/// </summary>
	/// <param name="data">Data.</param>
	public void AddUpgradeWorkData (UpgradeWorkData data) {
		// List.Contains uses Equals, so adding the same item again is ignored.
		if (m_upgradeWorkDataList.Contains (data)) {
			return;
		}
		m_upgradeWorkDataList.Add (data);
	}

	/// <summary>
	/// 1-based: index 1 returns the first item added; zero, negatives and values above Count log
	/// and return null.
	/// </summary>
	public UpgradeWorkData GetUpgradeWorkData (int index) {
		if (index < 1) {
			Debug.Log ("GameManager:: GetUpgradeWorkData - index is InValid. index: "+index);
			return null;
		}

		if (index > m_upgradeWorkDataList.Count) {
			Debug.Log ("GameManager:: GetUpgradeWorkData - m_upgradeWorkDataList is null. index: "+index);
			return null;
		}

		return m_upgradeWorkDataList [index-1];
	}

	public int GetUpgradeWorkDataListCount () {
		return m_upgradeWorkDataList.Count;
	}

	/// <summary>
	/// 업그레이드 - 말빨의 증기기관 데이터 추가
	/// </summary>
	/// <param name="data">Data.</param>
	public void AddUpgradeTalkingData (UpgradeTalkingData data) {
		if (m_upgradeTalkingDataList.Contains (data)) {
			return;
		}
		m_upgradeTalkingDataList.Add (data);
	}

	/// <summary>
	/// Same 1-based rule and null results as GetUpgradeWorkData.
	/// </summary>
	public UpgradeTalkingData GetUpgradeTalkingData (int index) {
		if (index < 1) {
			Debug.Log ("GameManager:: GetUpgradeTalkingData - index is InValid. index: "+index);
			return null;
		}
		
		if (index > m_upgradeTalkingDataList.Count) {
			Debug.Log ("GameManager:: GetUpgradeTalkingData - m_upgradeTalkingDataList is null. index: "+index);
			return null;
		}
		
		return m_upgradeTalkingDataList [index-1];
	}

	public int GetUpgradeTalkingDataListCount () {
		return m_upgradeTalkingDataList.Count;
	}

	/// <summary>
	/// 업그레이드 - 날마다 강인한 정신력 데이터 추가
	/// </summary>
	/// <param name="data">Data.</param>
	public void AddUpgradeHPData (UpgradeHPData data) {
		if (m_upgradeHPDataList.Contains (data)) {
			return;
		}
		m_upgradeHPDataList.Add (data);
	}
	
	/// <summary>
	/// Same 1-based rule and null results as GetUpgradeWorkData.
	/// </summary>
	public UpgradeHPData GetUpgradeHPData (int index) {
		if (index < 1) {
			Debug.Log ("GameManager:: GetUpgradeHPData - index is InValid. index: "+index);
			return null;
		}
		
		if (index > m_upgradeHPDataList.Count) {
			Debug.Log ("GameManager:: GetUpgradeHPData - m_upgradeHPDataList is null. index: "+index);
			return null;
		}
		
		return m_upgradeHPDataList [index-1];
	}

	public int GetUpgradeHPDataListCount () {
		return m_upgradeHPDataList.Count;
	}

	/// <summary>
	/// 업그레이드 - 꼰대력 측정기 데이터 추가
	/// </summary>
	/// <param name="data">Data.</param>
	public void AddUpgradeLeaderShipData (UpgradeLeaderShipData data) {
		if (m_upgradeLeaderShipDataList.Contains (data)) {
			return;
		}
		m_upgradeLeaderShipDataList.Add (data);
	}
	
	/// <summary>
	/// Same 1-based rule and null results as GetUpgradeWorkData.
	/// </summary>
	public UpgradeLeaderShipData GetUpgradeLeaderShipData (int index) {
		if (index < 1) {
			Debug.Log ("GameManager:: GetUpgradeLeaderShipData - index is InValid. index: "+index);
			return null;
		}
		
		if (index > m_upgradeLeaderShipDataList.Count) {
			Debug.Log ("GameManager:: GetUpgradeLeaderShipData - m_upgradeLeaderShipDataList is null. index: "+index);
			return null;
		}
		
		return m_upgradeLeaderShipDataList [index-1];
	}
	
	public int GetUpgradeLeaderShipDataListCount () {
		return m_upgradeLeaderShipDataList.Count;
	}

	/// <summary>
	/// 오프닝 스토리 데이터 추가
	/// </summary>
	/// <param name="data">Data.</param>
	public void AddOpeningStoryData (OpeningStory data) {
		if (m_openingStoryDataList.Contains (data)) {
			return;
		}
		m_openingStoryDataList.Add (data);
	}

	/// <summary>
	/// 오프닝 스토리 순차적으로 설정, 반복 계산 후부터 랜덤으로 설정
	/// </summary>
	/// <returns>The opening story data.</returns>
	public OpeningStory GetOpeningStoryData () {
		// Levels 1..repeatOpeningNum read the story at position level-1 in load order; higher
		// levels draw at random from positions repeatOpeningNum to Count-1, only stories after the
		// sequential ones. With repeatOpeningNum 3 and ten stories, level 2 gets position 1 and
		// level 7 gets one of positions 3..9.
		if (myPlayerInfo.level < 1) {
			Debug.Log ("GameManager:: GetOpeningStoryData - index is InValid. index: "+myPlayerInfo.level);
			return null;
		}
		
		if (myPlayerInfo.level <= this.etcData.repeatOpeningNum) {
			return m_openingStoryDataList [myPlayerInfo.level-1];
		} else {
			int randomIdx = UnityEngine.Random.Range (this.etcData.repeatOpeningNum, m_openingStoryDataList.Count);
			return m_openingStoryDataList [randomIdx];
		}
	}

	/// <summary>
	/// 상점 아이템 출력
	/// </summary>
	/// <param name="data">Data.</param>
	public void AddShopItemData (ShopItemData data) {
		if (m_shopItemDataList.Contains (data)) {
			return;
		}
		m_shopItemDataList.Add (data);
	}

	/// <summary>
	/// Same 1-based rule and null results as the upgrade getters.
	/// </summary>
	public ShopItemData GetShopItemData (int index) {
		if (index < 1) {
			Debug.Log ("GameManager:: GetShopItemData - index is InValid. index: "+index);
			return null;
		}
		
		if (index > m_shopItemDataList.Count) {
			Debug.Log ("GameManager:: GetShopItemData - m_shopItemDataList is null. index: "+index);
			return null;
		}
		
		return m_shopItemDataList [index-1];
	}

	public ShopItemData GetShopItemData (string id) {
		ShopItemData returnVal = null;

		// Linear search by id returning the first match, or null when no item has that id.
		for (int i=0; i<m_shopItemDataList.Count; i++) {
			ShopItemData data = m_shopItemDataList[i];
			if (data.id.Equals (id)) {
				returnVal = data;
				break;
			}
		}

		return returnVal;
	}
	
	public int GetShopItemDataListCount () {
		return m_shopItemDataList.Count;
	}

	/// <summary>
	/// 진급 이벤트 추가
	/// </summary>
	/// <param name="data">Data.</param>
	public void AddEventStoryData (EventStoryData data) {
		// Chooses the map that decides where the story is listed: respondentList for higher- and
		// lower-rank stories, questionerList for equal rank. For any other rank type the map stays
		// empty and the story is not registered anywhere.
		Dictionary<int, int> dataList = new Dictionary<int, int>() ;

		switch ((eRankType)data.rankType) {
		case eRankType.HighRank:
		case eRankType.LowRank:
			dataList = data.respondentList;
			break;
		case eRankType.Equal:
			dataList = data.questionerList;
			break;
		}

		// Grades are taken from the map's values, not its keys; each grade receives the story
		// under its index, and an index already in that grade's bucket is skipped.
		foreach (int grade in dataList.Values) {
			if (m_eventStoryDataList.ContainsKey(grade)) {
				if (m_eventStoryDataList[grade].ContainsKey(data.index)) {
					continue;
				}
				
				m_eventStoryDataList[grade].Add(data.index, data);
			}else{
				Dictionary<int, EventStoryData> localList = new Dictionary<int, EventStoryData>();
				localList.Add (data.index, data);
				
				m_eventStoryDataList.Add(grade, localList);
			}
		}
	}

	/// <summary>
	/// 설문 리처리를 위한 EventStoryDataList에서 데이터 제거
	/// </summary>
	/// <param name="index">Index.</param>
	public void RemoveEventStoryData (int index) {
		// Removes the story from every grade bucket; only the inner dictionaries change, so
		// iterating the outer keys stays valid.
		foreach (int grade in m_eventStoryDataList.Keys) {
			Dictionary<int, EventStoryData> dataList = m_eventStoryDataList[grade];
			if (dataList.ContainsKey(index)) {
				dataList.Remove(index);
			}
		}
	}
	
	/// <summary>
	/// Looks only in the player's current grade bucket, so a story registered solely for other
	/// grades returns null here.
	/// </summary>
	public EventStoryData GetEventStoryData (int index) {
		if (!m_eventStoryDataList.ContainsKey(myPlayerInfo.grade)) {
			Debug.Log ("GameManager:: GetEventStoryData - m_eventStoryDataList is No Data. grade: "+myPlayerInfo.grade);
			return null;
		}

		Dictionary<int, EventStoryData> dataList = m_eventStoryDataList[myPlayerInfo.grade];
		if (!dataList.ContainsKey(index)) {
			Debug.Log ("GameManager:: GetEventStoryData - dataList is No Data. index: "+index);
			return null;
		}
		
		return dataList[index];
	}

	/// <summary>
	/// 진급 이벤트 얻기
	/// </summary>
	/// <returns>The random event story data.</returns>
	public EventStoryData GetRandomEventStoryData () {
		// Returns null when the player's grade has no bucket or an empty one; otherwise a story is
		// chosen as described below.
		if (!m_eventStoryDataList.ContainsKey(myPlayerInfo.grade)) {
			Debug.Log ("GameManager:: GetRandomEventStoryData - m_eventStoryDataList is No Data. grade: "+myPlayerInfo.grade);
			return null;
		}

		Dictionary<int, EventStoryData> checkDataList = m_eventStoryDataList[myPlayerInfo.grade];
		if (checkDataList.Count <= 0) {
			Debug.Log ("GameManager:: GetRandomEventStoryData - checkDataList count is 0");
			return null;
		}

		EventStoryData eventData = null;
		// A position 0..Count-1 is drawn and the loop walks to it. An already achieved story there
		// is passed over with continue, which skips count++, so the next story is examined at the
		// same count. The first one not yet achieved is returned if IsValidEventStory accepts it
		// and null otherwise; running off the end also gives null.
		int randomIdx = UnityEngine.Random.Range (0, checkDataList.Count);
		int count = 0;
		
		foreach (EventStoryData data in checkDataList.Values) {
			if (count == randomIdx) {
				if (IsAlreadySuccessEventStory (data)) {
					continue;
				}

				if (IsValidEventStory (data)) {	// 있어도 되는 이벤트 : true, 없어도 되는 이벤트 : false
					eventData = data;
				}
				
				break;
			}
			
			count++;
		}
		
		if (eventData != null) {
			// The chosen story picks its questioner for the player's grade before it is handed
			// back.
			eventData.SetRandomQuestioner ((eRankType)eventData.rankType, myPlayerInfo.grade);
		}
		
		return eventData;
	}
	
	/// <summary>
	/// True when any ok reward of the story is a milestone whose flag is already set, such as a car
	/// reward while m_haveCar is true, so that milestone is not offered again.
	/// </summary>
	private bool IsAlreadySuccessEventStory (EventStoryData data) {
		bool returnVal = false;
		Dictionary<int, float> okList = data.okRewardList;
		foreach (int okIndex in okList.Keys) {
			if (okIndex == (int)eOkRewardType.PromoteCar && m_haveCar) {
				returnVal = true;
				break;
			}
			if (okIndex == (int)eOkRewardType.GetMarried && m_getMarried) {
				returnVal = true;
				break;
			}
			if (okIndex == (int)eOkRewardType.BuyHouse && m_haveHouse) {
				returnVal = true;
				break;
			}
			if (okIndex == (int)eOkRewardType.RepayStudentLoan && m_repayStudentLoan) {
				returnVal = true;
				break;
			}
			if (okIndex == (int)eOkRewardType.EarnGoodIconSNS && m_goodIconSNS) {
				returnVal = true;
				break;
			}
			if (okIndex == (int)eOkRewardType.EarnGoodIconReview && m_goodIconReview) {
				returnVal = true;
				break;
			}
			if (okIndex == (int)eOkRewardType.UseShopItem && m_goodIconBonus) {
				returnVal = true;
				break;
			}
			if (okIndex == (int)eOkRewardType.PresentLuxuryBag && m_motherLuxuryBag) {
				returnVal = true;
				break;
			}
		}
		return returnVal;
	}
	
	/// <summary>
	/// 있어도 되는 이벤트 : true, 없어도 되는 이벤트 : false
	/// 있으면 안되는 진급이벤트에 대한 체크
	/// </summary>
	/// <returns><c>true</c> if this instance is valid event story the specified data; otherwise, <c>false</c>.</returns>
	private bool IsValidEventStory (EventStoryData data) {		
		// Together the two cases enforce the order car, then marriage, then house; failing either
		// rule rejects the story even if it also carries other rewards, while any other reward
		// keeps it valid.
		bool returnVal = true;
		Dictionary<int, float> okList = data.okRewardList;
		foreach (int index in okList.Keys) {
			switch ((eOkRewardType)index) {
			case eOkRewardType.GetMarried:		// 차를 갖고 있지 않으면 결혼 진급 이벤트 퇴출
				if (!m_haveCar) {
					returnVal = false;
				}
				break;
			case eOkRewardType.BuyHouse:	// 결혼을 하지 않으면 주택 구매 진급 이벤트 퇴출
				if (!m_getMarried) {
					returnVal = false;
				}
				break;
			}
		}
		return returnVal;
	}

	/// <summary>
	/// Keeps the first flag for an index; a duplicate is logged and ignored.
	/// </summary>
	public void AddMyRetirement (int retirementIndex, bool isNew) {
		if (m_myRetirementList.ContainsKey(retirementIndex)) {
			Debug.Log ("GameManager:: AddMyRetirement - m_myRetirementList ContainsKey " + retirementIndex);
			return;
		}
		
		m_myRetirementList.Add (retirementIndex, isNew);
	}

	/// <summary>
	/// Starts from the retirement table entry keyed by the game-end type; event story and adventure
	/// failures then swap in the index carried by that particular story or adventure. The table
	/// entry, and the story or adventure for those two types, must exist because their results are
	/// used directly.
	/// </summary>
	public int GetRetirementIndex (eGameEndType type, int index) {
		RetirementData retirement = Singleton<GameManager>.instance.GetRetirementData ((int)type);          // 기본 정보 취득
		int retirementIndex = retirement.index;

		switch (type) {
		case eGameEndType.EventStoryFail:
			// The story is looked up in the player's current grade bucket, so index must be valid
			// for that grade.
			EventStoryData eventData = Singleton<GameManager>.instance.GetEventStoryData (index);
		  retirementIndex = eventData.retirementIndex;
			break;
		case eGameEndType.AdventureFail:
			AdventureData adventureData = Singleton<GameManager>.instance.GetAdventureData (index);
			retirementIndex = adventureData.retirementIndex;
			break;
		}

		return retirementIndex;
	}
	
	/// <summary>
	/// Resolves the index as CheckGameEnd does, then records it once; later failures with the same
	/// index keep the first isNew value.
	/// </summary>
	public void AddMyRetirement (eGameEndType type, int index, bool isNew) {
		int retirementIndex = GetRetirementIndex (type, index);

		if (m_myRetirementList.ContainsKey(retirementIndex)) {
			return;
		}
		
		m_myRetirementList.Add (retirementIndex, isNew);
	}
	
	public void SetMyRetirementIsNew (int index, bool isNew) {
		if (!m_myRetirementList.ContainsKey(index)) {
			Debug.Log ("GameManager:: SetMyRetirementIsNew - m_myRetirementList Not ContainsKey " + index);
			return;
		}
		
		m_myRetirementList [index] = isNew;
	}
	
	/// <summary>
	/// myRetirementList에 '나의 진급 실패 현황' 보기 '신규' 아이콘을 보여줘야하는지 확인
	/// (보상을 받을만한 것이 있는지 체크)
	/// </summary>
	/// <returns><c>true</c>, if my retirement is new was gotten, <c>false</c> otherwise.</returns>
	/// <param name="index">Index.</param>
	public bool GetMyRetirementIsNew (int index) {
		// An index never recorded reads as not new.
		if (!m_myRetirementList.ContainsKey(index)) {
			return false;
		}
		return m_myRetirementList [index];
	}
	
	/// <summary>
	/// True if any recorded retirement still has its new flag set; an empty map gives false.
	/// </summary>
	public bool IsExistMyRetirementNew () {
		bool isExistNew = false;
		
		foreach (bool value in m_myRetirementList.Values) {
			if (value) {
				isExistNew = true;
				break;
			}
		}
		
		return isExistNew;
	}
	
	public bool IsExistMyRetirement (int index) {
		bool isExist = m_myRetirementList.ContainsKey (index);
		return isExist;
	}
	
	private string GetMyRetirements () {
		string myRetirementStr = string.Empty;
		
		int count = 0;
		foreach (int key in m_myRetirementList.Keys) {
			if (count > 0) {
				myRetirementStr += ",";
			}	
			
			// A bool concatenates as "True" or "False", which bool.Parse accepts in
			// SetMyRetirements, giving text such as "3=True,7=False".
			myRetirementStr += key + "=" + m_myRetirementList [key];
			
			count++;
		}
		return myRetirementStr;
	}
	
	/// <summary>
	/// Replaces the whole map; empty input leaves it empty, pairs without '=' are skipped, and
	/// non-numeric indexes or non-boolean values throw from Parse.
	/// </summary>
	private void SetMyRetirements (string str) {
		m_myRetirementList.Clear ();
		
		if (string.IsNullOrEmpty(str)) {
			return;
		}
		
		string[] strArr = str.Split(new char[] {','});
		foreach (string item in strArr) {
			string[] dataArr = item.Split(new char[] {'='});
			if (dataArr.Length < 2) {
				continue;
			}
			string index = dataArr[0];
			string value = dataArr[1];
			
			int indexInt = int.Parse(index);
			bool valueBool = bool.Parse(value);
			
			AddMyRetirement (indexInt, valueBool);
		}
	}
	
	public int GetMyRetirementListCount () {
		return m_myRetirementList.Count;
	}
	
	/// <summary>
	/// Used only while loading; the first value for an index is kept and duplicates are logged.
	/// </summary>
	private void AddTutorialCheck (int index, bool value) {
		if (m_tutorialCheckList.ContainsKey(index)) {
			Debug.Log ("GameManager:: AddTutorialCheck - m_tutorialCheckList ContainsKey " + index);
			return;
		}

		m_tutorialCheckList.Add (index, value);
	}

	/// <summary>
	/// An unknown index reads as false, which lets the tutorial popups show for it.
	/// </summary>
	public bool GetTutorialCheck (int index) {
		if (!m_tutorialCheckList.ContainsKey(index)) {
			return false;
		}
		return m_tutorialCheckList[index];
	}

	/// <summary>
	/// Adds the index if new, otherwise overwrites its flag.
	/// </summary>
	public void SetTutorialCheck (int index, bool value) {
		if (!m_tutorialCheckList.ContainsKey(index)) {
			m_tutorialCheckList.Add (index, value);
		} else {
			m_tutorialCheckList[index] = value;
		}
	}

	/// <summary>
	/// Same "index=True/False" comma-joined format as GetMyRetirements.
	/// </summary>
	private string GetTutorialCheckList () {
		string tutorialCheckListStr = string.Empty;
		
		int count = 0;
		foreach (int key in m_tutorialCheckList.Keys) {
			if (count > 0) {
				tutorialCheckListStr += ",";
			}	
			
			tutorialCheckListStr += key + "=" + m_tutorialCheckList[key];
			
			count++;
		}
		return tutorialCheckListStr;
	}
	
	/// <summary>
	/// Same clearing and parsing rules as SetMyRetirements.
	/// </summary>
	private void SetTutorialCheckList (string str) {
		m_tutorialCheckList.Clear ();
		
		if (string.IsNullOrEmpty(str)) {
			return;
		}
		
		string[] strArr = str.Split(new char[] {','});
		foreach (string item in strArr) {
			string [] dataArr = item.Split(new char[] {'='});
			if (dataArr.Length < 2) {
				continue;
			}
			string index = dataArr[0];
			string value = dataArr[1];
			
			int indexInt = int.Parse(index);
			bool valueBool = bool.Parse(value);

			AddTutorialCheck (indexInt, valueBool);
		}
	}

	public void AddTutorialTextData (TutorialTextData data) {
		if (m_tutorialTextDataList.Contains (data)) {
			Debug.Log ("GameManager:: AddTutorialTextData - m_tutorialTextDataList Contains data.");
			return;
		}

		m_tutorialTextDataList.Add (data);
	}

	public TutorialTextData GetTutorialTextData (int index) {
		// 1-based like the other lists; an index above Count logs and returns null.
		if (m_tutorialTextDataList.Count < index) {
			Debug.Log ("GameManager:: GetTutorialTextData - m_tutorialTextDataList not exist data. index: "+index);
			return null;
		}
		return m_tutorialTextDataList [index-1];
	}

	public int GetTutorialTextDataListCount () {
		return m_tutorialTextDataList.Count;
	}

	public void AddLicenceTextData (LicenceTextData data) {
		if (m_licenceTextDataList.Contains (data)) {
			Debug.Log ("GameManager:: AddLicenceTextData - m_licenceTextDataList Contains data.");
			return;
		}

		m_licenceTextDataList.Add (data);
	}

	/// <summary>
	/// 1-based; an index above Count logs and returns null.
	/// </summary>
	public LicenceTextData GetLicenceTextData (int index) {
		if (m_licenceTextDataList.Count < index) {
			Debug.Log ("GameManager:: GetLicenceTextData - m_licenceTextDataList not exist data. index: "+index);
			return null;
		}
		return m_licenceTextDataList [index-1];
	}

	/// <summary>
	/// 기타 제어 관련 데이터 설정
	/// </summary>
	/// <param name="data">Data.</param>
	public void SetEtcData (EtcData data) {
		this.etcData = data;
	}
	
	/// <summary>
	/// 푸시 메세지 데이터 추가
	/// </summary>
	/// <param name="data">Data.</param>
	public void AddPushMessageData (PushMessageData data) {
		if (m_pushMessageDataList.Contains (data)) {
			Debug.Log ("GameManager:: AddPushMessageData - m_pushMessageDataList Contains data.");
			return;
		}

		m_pushMessageDataList.Add (data);
	}

	/// <summary>
	/// 1-based; SettingNotifications can ask for index 5, so at least five messages must be loaded
	/// for both of its draws to find data.
	/// </summary>
	private PushMessageData GetPushMessageData (int index) {
		if (m_pushMessageDataList.Count < index) {
			Debug.Log ("GameManager:: GetPushMessageData - m_pushMessageDataList not exist data. index: "+index);
			return null;
		}
		return m_pushMessageDataList [index-1];
	}

	/// <summary>
	/// 구글 게임 서비스 - 클리어 업적 데이터 관리
	/// </summary>
	/// <returns><c>true</c> if this instance is clear achievement the specified id; otherwise, <c>false</c>.</returns>
	/// <param name="id">Identifier.</param>
	public bool IsClearAchievement (string id) {
		// Reading an unknown id also records it as false, so the saved list gains every id ever
		// queried.
		if (m_achievementClearList.ContainsKey(id)) {
			return m_achievementClearList[id];
		}else{
			m_achievementClearList.Add (id, false);
			return false;
		}
	}
	/// <summary>
	/// Adds the id if new, otherwise overwrites its flag.
	/// </summary>
	public void SetAchievementClear (string id, bool value) {
		if (m_achievementClearList.ContainsKey(id)) {
			m_achievementClearList[id] = value;
		}else{
			m_achievementClearList.Add (id, value);
		}
	}
	/// <summary>
	/// Used only while loading; the first value for an id is kept and duplicates are logged.
	/// </summary>
	private void AddAchievementClear (string id, bool value) {
		if (m_achievementClearList.ContainsKey(id)) {
			Debug.Log ("GameManager:: AddAchievementClear - m_achievementClearList is ContainsKey. key: " + id);
			return;
		}
		
		m_achievementClearList.Add (id, value);
	}

	/// <summary>
	/// Ids are written unescaped, so an id must not contain ',' or '=' or it would split wrongly
	/// when loaded.
	/// </summary>
	private string GetAchievementClearListStr () {
		string clearStr = string.Empty;
		
		int count = 0;
		foreach (string key in m_achievementClearList.Keys) {
			if (count > 0) {
				clearStr += ",";
			}	

			clearStr += key + "=" + m_achievementClearList[key];

			count++;
		}
		return clearStr;
	}

	/// <summary>
	/// Clears first; empty input leaves the map empty and pairs without '=' are skipped.
	/// </summary>
	private void SetAchievementClearList (string str) {
		m_achievementClearList.Clear ();
		
		if (string.IsNullOrEmpty(str)) {
			return;
		}
		
		string[] strArr = str.Split(new char[] {','});
		foreach (string item in strArr) {
			string [] dataArr = item.Split(new char[] {'='});
			if (dataArr.Length < 2) {
				continue;
			}
			string id = dataArr[0];
			string value = dataArr[1];
			
			bool valueBool = bool.Parse(value);
			
			AddAchievementClear(id, valueBool);
		}
	}

	/// <summary>
	/// 구글 게임 서비스 - 리더 보드 업데이트 완료 데이터 관리
	/// </summary>
	/// <returns><c>true</c> if this instance is achievement update ok the specified id; otherwise, <c>false</c>.</returns>
	/// <param name="id">Identifier.</param>
	public bool IsAchievementUpdateOk (string id) {
		// Same pattern as IsClearAchievement: an unknown id is recorded as false and reported as
		// false.
		if (m_achievementUpdateOkList.ContainsKey(id)) {
			return m_achievementUpdateOkList[id];
		}else{
			m_achievementUpdateOkList.Add (id, false);
			return false;
		}
	}
	/// <summary>
	/// Adds the id if new, otherwise overwrites its flag.
	/// </summary>
	public void SetAchievementUpdateOk (string id, bool value) {
		if (m_achievementUpdateOkList.ContainsKey(id)) {
			m_achievementUpdateOkList[id] = value;
		}else{
			m_achievementUpdateOkList.Add (id, value);
		}
	}
	private void AddAchievementUpdateOk (string id, bool value) {
		if (m_achievementUpdateOkList.ContainsKey(id)) {
			Debug.Log ("GameManager:: AddAchievementUpdateOk - m_achievementUpdateOkList is ContainsKey. key: " + id);
			return;
		}
		
		m_achievementUpdateOkList.Add (id, value);
	}
	/// <summary>
	/// Same unescaped "id=True/False" format as GetAchievementClearListStr, with the same rule that
	/// ids must not contain ',' or '='.
	/// </summary>
	private string GetAchievementUpdateOkListStr () {
		string updateStr = string.Empty;
		
		int count = 0;
		foreach (string key in m_achievementUpdateOkList.Keys) {
			if (count > 0) {
				updateStr += ",";
			}	
			
			updateStr += key + "=" + m_achievementUpdateOkList[key];
			
			count++;
		}
		return updateStr;
	}
	/// <summary>
	/// Same clearing and parsing rules as SetAchievementClearList.
	/// </summary>
	private void SetAchievementUpdateOkList (string str) {
		m_achievementUpdateOkList.Clear ();
		
		if (string.IsNullOrEmpty(str)) {
			return;
		}
		
		string[] strArr = str.Split(new char[] {','});
		foreach (string item in strArr) {
			string [] dataArr = item.Split(new char[] {'='});
			if (dataArr.Length < 2) {
				continue;
			}
			string id = dataArr[0];
			string value = dataArr[1];
			
			bool valueBool = bool.Parse(value);
			
			AddAchievementUpdateOk(id, valueBool);
		}
	}

	/// <summary>
	/// 시니어 그레이드 첫 진입 팝업 데이터 관리
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="value">Value.</param>
	private void AddMySubGrade (int index, bool value) {
		// Used only while loading; the first value for an index is kept and duplicates are logged.
		if (m_mySubGradeList.ContainsKey(index)) {
			Debug.Log ("GameManager:: AddMySubGrade - m_mySubGradeList ContainsKey " + index);
			return;
		}
		
		m_mySubGradeList.Add (index, value);
	}
	
	/// <summary>
	/// An index never stored reads as false.
	/// </summary>
	public bool GetMySubGrade (int index) {
		if (!m_mySubGradeList.ContainsKey(index)) {
			return false;
		}
		return m_mySubGradeList [index];
	}
	
	/// <summary>
	/// Adds the index if new, otherwise overwrites its flag.
	/// </summary>
	public void SetMySubGrade (int index, bool value) {
		if (!m_mySubGradeList.ContainsKey(index)) {
			m_mySubGradeList.Add (index, value);
		} else {
			m_mySubGradeList [index] = value;
		}
	}
	
	private string GetMySubGradeList () {
		string mySubGradeListStr = string.Empty;
		
		int count = 0;
		foreach (int key in m_mySubGradeList.Keys) {
			if (count > 0) {
				mySubGradeListStr += ",";
			}	

			mySubGradeListStr += key + "=" + m_mySubGradeList [key];

			count++;
		}
		return mySubGradeListStr;
	}
	
	/// <summary>
	/// Same clearing and parsing rules as SetMyRetirements.
	/// </summary>
	private void SetMySubGradeList (string str) {
		m_mySubGradeList.Clear ();
		
		if (string.IsNullOrEmpty(str)) {
			return;
		}
		
		string[] strArr = str.Split(new char[] {','});
		foreach (string item in strArr) {
			string [] dataArr = item.Split(new char[] {'='});
			if (dataArr.Length < 2) {
				continue;
			}
			string index = dataArr[0];
			string value = dataArr[1];

			int indexInt = int.Parse(index);
			bool valueBool = bool.Parse(value);

			AddMySubGrade (indexInt, valueBool);
		}
	}

	/// <summary>
	/// 회사 데이터 추가
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="data">Data.</param>
	public void AddSubGradeData (int index, SubGradeData data) {
		// A repeated index is ignored rather than replacing the existing entry.
		if (this.subGradeDataList.ContainsKey (index)) {
			return;
		}
		
		this.subGradeDataList.Add (index, data);
	}

	/// <summary>
	/// 차후 서버에 데이터 보낼 스트링 목록 반환
	/// </summary>
	/// <returns>The save game data JSONS.</returns>
	public string GetSaveGameDataJSONStr () {
		// Packs player values, flags, timers, settings and the serialized maps into one JSON
		// object, then encrypts its text. SetSaveGameDataJSONStr must read the same field names
		// with the same key; currWorkCount and workListStr are always exported as 0 and empty, so
		// they do not carry over through this path.
		JSONClass jcObj = new JSONClass ();
		jcObj ["version"].AsInt = m_saveDataVersion;

		JSONClass jcPlayer = new JSONClass ();
		if (myPlayerInfo == null) {
			Debug.Log ("GameManager:: GetSaveGameDataJSONStr - myPlayerInfo is null.");
		}
		// Player values are nested under "player"; field names such as "upgradeTalingCount" must
		// match the reader exactly, spelling included.
		jcPlayer ["level"].AsInt = myPlayerInfo.level;
		jcPlayer ["grade"].AsInt = myPlayerInfo.grade;
		jcPlayer ["money"].AsInt = myPlayerInfo.money;
		jcPlayer ["highMoney"].AsInt = myPlayerInfo.highMoney;
		jcPlayer ["experience"].AsInt = myPlayerInfo.experience;

		jcPlayer ["hp"].AsInt = myPlayerInfo.hp;
		jcPlayer ["hpChargingTime"].AsFloat = myPlayerInfo.hpChargingTime;
		jcPlayer ["currWorkCount"].AsInt = 0;
		jcPlayer ["workSpeed"].AsInt = myPlayerInfo.workSpeed;
		jcPlayer ["availableWorkCount"].AsInt = myPlayerInfo.availableWorkCount;
		jcPlayer ["processingWorkCount"].AsInt = myPlayerInfo.processingWorkCount;
		jcPlayer ["totalWorkCount"].AsInt = myPlayerInfo.totalWorkCount;
		jcPlayer ["numOfPossibleAdventure"].AsInt = myPlayerInfo.numOfPossibleAdventure;

		jcPlayer ["promotionPercent"].AsFloat = myPlayerInfo.promotionPercent;
		jcPlayer ["increasedPromotionPercent"].AsFloat = myPlayerInfo.increasedPromotionPercent;
		jcPlayer ["upgradeAdventureCount"].AsInt = myPlayerInfo.upgradeAdventureCount;
		jcPlayer ["upgradeWorkCount"].AsInt = myPlayerInfo.upgradeWorkCount;
		jcPlayer ["upgradeTalingCount"].AsInt = myPlayerInfo.upgradeTalingCount;
		jcPlayer ["upgradeHPCount"].AsInt = myPlayerInfo.upgradeHPCount;
		jcPlayer ["upgradeLeaderShipCount"].AsInt = myPlayerInfo.upgradeLeaderShipCount;

		jcPlayer ["highScoreGrade"].AsInt = myPlayerInfo.highScoreGrade;
		jcPlayer ["touchHPConsume"].AsInt = myPlayerInfo.touchHPConsume;
		jcPlayer ["promotionFailCount"].AsInt = myPlayerInfo.promotionFailCount;

		jcPlayer ["positiveAnswerCount"].AsInt = myPlayerInfo.positiveAnswerCount;
		jcPlayer ["totalPositiveAnswerCount"].AsInt = myPlayerInfo.totalPositiveAnswerCount;
		jcPlayer ["negativeAnswerCount"].AsInt = myPlayerInfo.negativeAnswerCount;
		jcPlayer ["totalNegativeAnswerCount"].AsInt = myPlayerInfo.totalNegativeAnswerCount;
		jcPlayer ["minusHelpMaxTime"].AsInt = myPlayerInfo.minusHelpMaxTime;
		jcPlayer ["interviewFailCount"].AsInt = myPlayerInfo.interviewFailCount;

		jcPlayer ["retirementCount"].AsInt = myPlayerInfo.retirementCount;
		jcPlayer ["adventureCount"].AsInt = myPlayerInfo.adventureCount;
		jcPlayer ["partTimeJobCount"].AsInt = myPlayerInfo.partTimeJobCount;
		jcPlayer ["totalAdventureSuccessCount"].AsInt = myPlayerInfo.totalAdventureSuccessCount;
		jcPlayer ["totalAdventureFailCount"].AsInt = myPlayerInfo.totalAdventureFailCount;

		jcPlayer ["subGrade"].AsInt = (int)myPlayerInfo.subGrade;

		jcObj.Add ("player", jcPlayer);

		// The maps are stored as the same comma-joined strings used for local preferences, not as
		// JSON arrays or objects.
		jcObj ["myRetirements"] = GetMyRetirements ();
		jcObj ["tutorialCheckList"] = GetTutorialCheckList ();

		jcObj ["retirementPercents"] = GetRetirementPercents ();

		jcObj ["isNoMoneyToPromotion"].AsBool = m_isNoMoneyToPromotion;
		jcObj ["repayStudentLoan"].AsBool = m_repayStudentLoan;
		jcObj ["haveCar"].AsBool = m_haveCar;
		jcObj ["getMarried"].AsBool = m_getMarried;
		jcObj ["haveHouse"].AsBool = m_haveHouse;
		jcObj ["winLotto"].AsBool = m_winLotto;
		jcObj ["motherLuxuryBag"].AsBool = m_motherLuxuryBag;
		jcObj ["goodIconSNS"].AsBool = m_goodIconSNS;
		jcObj ["goodIconReview"].AsBool = m_goodIconReview;
		jcObj ["goodIconBonus"].AsBool = m_goodIconBonus;
		jcObj ["showShopItem"].AsBool = m_showShopItem;
		jcObj ["goodIconCount"].AsInt = m_goodIconCount;
		jcObj ["clickLowRankHardWorkCount"].AsInt = m_clickLowRankHardWorkCount;
		jcObj["checkCompanySecretSpillEvent"].AsBool = m_checkCompanySecretSpillEvent;
		jcObj["checkTwoJobEvent"].AsBool = m_checkTwoJobEvent;

		jcObj ["backgroundImgNum"].AsInt = m_backgroundImgNum;
	
		// GetSaveTime also moves m_saveTime to now, so an export counts as a save for the HP
		// refill and two-day checks.
		jcObj ["saveTime"] = GetSaveTime ();
		jcObj ["adventureChargeTime"] = GetAdventureChargeTime ();
		jcObj ["adventureADChargeTime"] = GetAdventureADChargeTime ();
		jcObj ["isCheckAdventureADTime"].AsBool = m_isCheckAdventureADTime;
		jcObj ["partTimeJobChargeTime"] = GetPartTimeJobChargeTime ();
		jcObj ["isCheckPartTimeJobTime"].AsBool = m_isCheckPartTimeJobTime;

		jcObj ["settingSound"].AsBool = m_settingSound;
		jcObj ["settingEffect"].AsBool = m_settingEffect;
		jcObj ["settingPush"].AsBool = m_settingPush;
		
		jcObj ["buyDoubleSeverancePay"].AsBool = m_buyDoubleSeverancePay;
		jcObj ["buyNoAD"].AsBool = m_buyNoAD;

		jcObj ["notiPopup"].AsBool = m_notiPopup;

		jcObj ["workListStr"] = string.Empty;
		jcObj ["bundleVersion"] = m_bundleVersion;

		jcObj["achievementClearList"] = GetAchievementClearListStr();

		jcObj["achievementUpdateOkList"] = GetAchievementUpdateOkListStr();

		jcObj["mySubGradeList"] = GetMySubGradeList ();
		
		// The encrypted text is what leaves this method; the same key string is used for
		// decryption in SetSaveGameDataJSONStr.
		string returnVal = EncryptString.Encrypt (jcObj.ToString (), "SAVE_DATA_KEY_PLACEHOLDER");
		return returnVal;
	}

	/// <summary>
	/// Empty input is ignored. The imported version replaces the local one before the grade check,
	/// so a stored grade missing from the grade table stops the load with only the version changed.
	/// </summary>
	public void SetSaveGameDataJSONStr (string str) {
		if (string.IsNullOrEmpty (str)) {
			return;
		}

		string saveGameDataStr = EncryptString.Decrypt (str, "SAVE_DATA_KEY_PLACEHOLDER");
		JSONNode getJsonData = JSON.Parse (saveGameDataStr);

		Debug.Log ("GameManager:: SetSaveGameDataJSONStr - local version: "+m_saveDataVersion + ", server version: "+getJsonData["version"].AsInt);
		m_saveDataVersion = getJsonData ["version"].AsInt;

		JSONNode playerJSON = getJsonData ["player"];
		int level = playerJSON ["level"].AsInt;
		int grade = playerJSON ["grade"].AsInt;
		GradeData gradeData = GetGradeData (grade);
		if (gradeData == null) {
			Debug.Log ("GameManager:: SetDataData - gradeData is null. grade: "+grade);
			return;
		}
		int money = playerJSON ["money"].AsInt;
		int highMoney = playerJSON ["highMoney"].AsInt;
		int experience = playerJSON ["experience"].AsInt;

		int hp = playerJSON ["hp"].AsInt;
		float hpChargingTime = playerJSON ["hpChargingTime"].AsFloat;
		
		// Work in progress is always restarted at 0, matching the exporter.
		int currWorkCount = 0;
		int workSpeed = playerJSON ["workSpeed"].AsInt;
		int availableWorkCount = playerJSON ["availableWorkCount"].AsInt;
		int processingWorkCount = playerJSON ["processingWorkCount"].AsInt;
		int totalWorkCount = playerJSON ["totalWorkCount"].AsInt;
		int numOfPossibleAdventure = playerJSON ["numOfPossibleAdventure"].AsInt;

		float promotionPercent = playerJSON ["promotionPercent"].AsFloat;
		float increasedPromotionPercent = playerJSON ["increasedPromotionPercent"].AsFloat;
		int upgradeAdventureCount = playerJSON ["upgradeAdventureCount"].AsInt;
		int upgradeWorkCount = playerJSON ["upgradeWorkCount"].AsInt;
		int upgradeTalingCount = playerJSON ["upgradeTalingCount"].AsInt;
		int upgradeHPCount = playerJSON ["upgradeHPCount"].AsInt;
		int upgradeLeaderShipCount = playerJSON ["upgradeLeaderShipCount"].AsInt;

		int highScoreGrade = playerJSON ["highScoreGrade"].AsInt;
		int touchHPConsume = playerJSON ["touchHPConsume"].AsInt;
		int promotionFailCount = playerJSON ["promotionFailCount"].AsInt;

		int positiveAnswerCount = playerJSON ["positiveAnswerCount"].AsInt;
		int totalPositiveAnswercount = playerJSON ["totalPositiveAnswerCount"].AsInt;
		int negativeAnswerCount = playerJSON ["negativeAnswerCount"].AsInt;
		int totalNegativeAnswerCount = playerJSON ["totalNegativeAnswerCount"].AsInt;
		int minusHelpMaxTime = playerJSON ["minusHelpMaxTime"].AsInt;
		int interviewFailCount = playerJSON ["interviewFailCount"].AsInt;

		int retirementCount = playerJSON ["retirementCount"].AsInt;
		int adventureCount = playerJSON ["adventureCount"].AsInt;
		int partTimeJobCount = playerJSON ["partTimeJobCount"].AsInt;
		int totalAdventureSuccessCount = playerJSON ["totalAdventureSuccessCount"].AsInt;
		int totalAdventureFailCount = playerJSON ["totalAdventureFailCount"].AsInt;

		int subGrade = playerJSON ["subGrade"].AsInt;

		// A new PlayerInfo replaces the old one; argument order must match the constructor and the
		// LoadGameData call, where totalWorkCount comes before processingWorkCount.
		myPlayerInfo = new PlayerInfo (level, grade, money, highMoney, experience, 
		                              hp, hpChargingTime, currWorkCount, workSpeed, availableWorkCount, totalWorkCount, processingWorkCount, numOfPossibleAdventure, 
		                              promotionPercent, increasedPromotionPercent, upgradeAdventureCount, upgradeWorkCount, upgradeTalingCount, upgradeHPCount, upgradeLeaderShipCount, 
		                              highScoreGrade, touchHPConsume, promotionFailCount,
		                              positiveAnswerCount, totalPositiveAnswercount, negativeAnswerCount, totalNegativeAnswerCount, minusHelpMaxTime, interviewFailCount,
		                              retirementCount, adventureCount, partTimeJobCount, totalAdventureSuccessCount, totalAdventureFailCount,
		                              subGrade);

		// Each JSONNode converts to its string value here, and the string setters clear the map on
		// empty text.
		SetMyRetirements (getJsonData ["myRetirements"]);
		SetTutorialCheckList (getJsonData ["tutorialCheckList"]);

		SetRetirementPercents (getJsonData["retirementPercents"]);

		m_isNoMoneyToPromotion = getJsonData["isNoMoneyToPromotion"].AsBool;
		m_repayStudentLoan = getJsonData["repayStudentLoan"].AsBool;
		m_haveCar = getJsonData["haveCar"].AsBool;
		m_getMarried = getJsonData["getMarried"].AsBool;
		m_haveHouse = getJsonData["haveHouse"].AsBool;
		m_winLotto = getJsonData["winLotto"].AsBool;
		m_motherLuxuryBag = getJsonData["motherLuxuryBag"].AsBool;
		m_goodIconSNS = getJsonData["goodIconSNS"].AsBool;
		m_goodIconReview = getJsonData["goodIconReview"].AsBool;
		m_goodIconBonus = getJsonData["goodIconBonus"].AsBool;
		m_showShopItem = getJsonData["showShopItem"].AsBool;
		m_goodIconCount = getJsonData["goodIconCount"].AsInt;
		m_clickLowRankHardWorkCount = getJsonData["clickLowRankHardWorkCount"].AsInt;
		m_checkCompanySecretSpillEvent = getJsonData["checkCompanySecretSpillEvent"].AsBool;
		m_checkTwoJobEvent = getJsonData["checkTwoJobEvent"].AsBool;

		m_backgroundImgNum = getJsonData["backgroundImgNum"].AsInt;

		// Timers go through the string setters, so a missing or short value falls back to the
		// current time.
		SetSaveTime (getJsonData["saveTime"]);
		SetAdventureChargeTime (getJsonData["adventureChargeTime"]);
		SetAdventureADChargeTime (getJsonData["adventureADChargeTime"]);
		m_isCheckAdventureADTime = getJsonData["isCheckAdventureADTime"].AsBool;
		SetPartTimeJobChargeTime (getJsonData["partTimeJobChargeTime"]);
		m_isCheckPartTimeJobTime = getJsonData["isCheckPartTimeJobTime"].AsBool;

		m_settingSound = getJsonData["settingSound"].AsBool;
		m_settingEffect = getJsonData["settingEffect"].AsBool;
		m_settingPush = getJsonData["settingPush"].AsBool;
		
		m_buyDoubleSeverancePay = getJsonData["buyDoubleSeverancePay"].AsBool;
		m_buyNoAD = getJsonData["buyNoAD"].AsBool;

		m_notiPopup = getJsonData["notiPopup"].AsBool;

		m_workListStr = getJsonData ["workListStr"];
		m_bundleVersion = getJsonData ["bundleVersion"];

		SetAchievementClearList (getJsonData["achievementClearList"]);
		SetAchievementUpdateOkList (getJsonData["achievementUpdateOkList"]);

		SetMySubGradeList (getJsonData ["mySubGradeList"]);
	}

	/// <summary>
	/// Writes each field under its own EncryptedPlayerPrefs key and flushes with PlayerPrefs.Save.
	/// The stored version is the value before this save, and the in-memory version is then
	/// incremented, so 4 is stored and 5 is kept for the next save or export.
	/// </summary>
	public void SaveGameData () {
		EncryptedPlayerPrefs.SetInt ("saveDataVersion", m_saveDataVersion);

		AddSaveDataVersion ();

		EncryptedPlayerPrefs.SetInt ("level", myPlayerInfo.level);
		EncryptedPlayerPrefs.SetInt ("grade", myPlayerInfo.grade);
		EncryptedPlayerPrefs.SetInt ("money", myPlayerInfo.money);
		EncryptedPlayerPrefs.SetInt ("highMoney", myPlayerInfo.highMoney);
		EncryptedPlayerPrefs.SetInt ("experience", myPlayerInfo.experience);
		
		EncryptedPlayerPrefs.SetInt ("hp", myPlayerInfo.hp);
		EncryptedPlayerPrefs.SetFloat ("hpChargingTime", myPlayerInfo.hpChargingTime);
		// Work in progress is not persisted; 0 is always stored.
		EncryptedPlayerPrefs.SetInt ("currWorkCount", 0);
		EncryptedPlayerPrefs.SetInt ("workSpeed", myPlayerInfo.workSpeed);
		EncryptedPlayerPrefs.SetInt ("availableWorkCount", myPlayerInfo.availableWorkCount);
		EncryptedPlayerPrefs.SetInt ("processingWorkCount", myPlayerInfo.processingWorkCount);
		EncryptedPlayerPrefs.SetInt ("totalWorkCount", myPlayerInfo.totalWorkCount);
		EncryptedPlayerPrefs.SetInt ("numOfPossibleAdventure", myPlayerInfo.numOfPossibleAdventure);
		
		EncryptedPlayerPrefs.SetFloat ("promotionPercent", myPlayerInfo.promotionPercent);
		EncryptedPlayerPrefs.SetFloat ("increasedPromotionPercent", myPlayerInfo.increasedPromotionPercent);
		EncryptedPlayerPrefs.SetInt ("upgradeAdventureCount", myPlayerInfo.upgradeAdventureCount);
		EncryptedPlayerPrefs.SetInt ("upgradeWorkCount", myPlayerInfo.upgradeWorkCount);
		EncryptedPlayerPrefs.SetInt ("upgradeTalingCount", myPlayerInfo.upgradeTalingCount);
		EncryptedPlayerPrefs.SetInt ("upgradeHPCount", myPlayerInfo.upgradeHPCount);
		EncryptedPlayerPrefs.SetInt ("upgradeLeaderShipCount", myPlayerInfo.upgradeLeaderShipCount);
		
		EncryptedPlayerPrefs.SetInt ("highScoreGrade", myPlayerInfo.highScoreGrade);
		EncryptedPlayerPrefs.SetInt ("touchHPConsume", myPlayerInfo.touchHPConsume);
		EncryptedPlayerPrefs.SetInt ("promotionFailCount", myPlayerInfo.promotionFailCount);
		
		EncryptedPlayerPrefs.SetInt ("positiveAnswerCount", myPlayerInfo.positiveAnswerCount);
		EncryptedPlayerPrefs.SetInt ("totalPositiveAnswerCount", myPlayerInfo.totalPositiveAnswerCount);
		EncryptedPlayerPrefs.SetInt ("negativeAnswerCount", myPlayerInfo.negativeAnswerCount);
		EncryptedPlayerPrefs.SetInt ("totalNegativeAnswerCount", myPlayerInfo.totalNegativeAnswerCount);
		EncryptedPlayerPrefs.SetInt ("minusHelpMaxTime", myPlayerInfo.minusHelpMaxTime);
		EncryptedPlayerPrefs.SetInt ("interviewFailCount", myPlayerInfo.interviewFailCount);
		
		EncryptedPlayerPrefs.SetInt ("retirementCount", myPlayerInfo.retirementCount);
		EncryptedPlayerPrefs.SetInt ("adventureCount", myPlayerInfo.adventureCount);
		EncryptedPlayerPrefs.SetInt ("partTimeJobCount", myPlayerInfo.partTimeJobCount);
		EncryptedPlayerPrefs.SetInt ("totalAdventureSuccessCount", myPlayerInfo.totalAdventureSuccessCount);
		EncryptedPlayerPrefs.SetInt ("totalAdventureFailCount", myPlayerInfo.totalAdventureFailCount);
		EncryptedPlayerPrefs.SetInt ("subGrade", (int)myPlayerInfo.subGrade);
		
		// Serialized maps are written only when non-empty, so an empty map leaves any older stored
		// string in place; workListStr and bundleVersion below are deleted instead when empty.
		string myRetirementStr = GetMyRetirements ();
		if (!string.IsNullOrEmpty(myRetirementStr)) {
			EncryptedPlayerPrefs.SetString ("myRetirements", myRetirementStr);
		}
		string tutorialCheckListStr = GetTutorialCheckList ();
		if (!string.IsNullOrEmpty(tutorialCheckListStr)) {
			EncryptedPlayerPrefs.SetString ("tutorialCheckList", tutorialCheckListStr);
		}

		string retirementPercentStr = GetRetirementPercents ();
		if (!string.IsNullOrEmpty(retirementPercentStr)) {
			EncryptedPlayerPrefs.SetString ("retirementPercents", retirementPercentStr);
		}

		// Booleans are stored as 0 or 1 via Convert.ToInt32 and turned back into bool with
		// Convert.ToBoolean in LoadGameData.
		EncryptedPlayerPrefs.SetInt ("isNoMoneyToPromotion", Convert.ToInt32 (m_isNoMoneyToPromotion));
		EncryptedPlayerPrefs.SetInt ("repayStudentLoan", Convert.ToInt32 (m_repayStudentLoan));
		EncryptedPlayerPrefs.SetInt ("haveCar", Convert.ToInt32 (m_haveCar));
		EncryptedPlayerPrefs.SetInt ("getMarried", Convert.ToInt32 (m_getMarried));
		EncryptedPlayerPrefs.SetInt ("haveHouse", Convert.ToInt32 (m_haveHouse));
		EncryptedPlayerPrefs.SetInt ("winLotto", Convert.ToInt32 (m_winLotto));
		EncryptedPlayerPrefs.SetInt ("motherLuxuryBag", Convert.ToInt32 (m_motherLuxuryBag));
		EncryptedPlayerPrefs.SetInt ("goodIconSNS", Convert.ToInt32 (m_goodIconSNS));
		EncryptedPlayerPrefs.SetInt ("goodIconReview", Convert.ToInt32 (m_goodIconReview));
		EncryptedPlayerPrefs.SetInt ("goodIconBonus", Convert.ToInt32 (m_goodIconBonus));
		EncryptedPlayerPrefs.SetInt ("showShopItem", Convert.ToInt32 (m_showShopItem));
		EncryptedPlayerPrefs.SetInt ("goodIconCount", m_goodIconCount);
		EncryptedPlayerPrefs.SetInt ("clickLowRankHardWorkCount", m_clickLowRankHardWorkCount);
		EncryptedPlayerPrefs.SetInt ("checkCompanySecretSpillEvent", Convert.ToInt32 (m_checkCompanySecretSpillEvent));
		EncryptedPlayerPrefs.SetInt ("checkTwoJobEvent", Convert.ToInt32 (m_checkTwoJobEvent));

		EncryptedPlayerPrefs.SetInt ("backgroundImgNum", m_backgroundImgNum);
		
		// GetSaveTime also updates m_saveTime to now, and its text always has six fields, so this
		// key is written on every save.
		string saveTimeStr = GetSaveTime();
		if (!string.IsNullOrEmpty(saveTimeStr)) {
			EncryptedPlayerPrefs.SetString ("saveTime", saveTimeStr);
		}
		string changeTimeStr = GetAdventureChargeTime ();
		if (!string.IsNullOrEmpty(changeTimeStr)) {
			EncryptedPlayerPrefs.SetString ("adventureChargeTime", changeTimeStr);
		}
		string changeADTimeStr = GetAdventureADChargeTime ();
		if (!string.IsNullOrEmpty(changeADTimeStr)) {
			EncryptedPlayerPrefs.SetString ("adventureADChargeTime", changeADTimeStr);
		}
		EncryptedPlayerPrefs.SetInt ("isCheckAdventureADTime", Convert.ToInt32 (m_isCheckAdventureADTime));
		string chargeTimeStr = GetPartTimeJobChargeTime ();
		if (!string.IsNullOrEmpty(chargeTimeStr)) {
			EncryptedPlayerPrefs.SetString ("partTimeJobChargeTime", chargeTimeStr);
		}
		EncryptedPlayerPrefs.SetInt ("isCheckPartTimeJobTime", Convert.ToInt32 (m_isCheckPartTimeJobTime));
		
		EncryptedPlayerPrefs.SetInt ("settingSound", Convert.ToInt32 (m_settingSound));
		EncryptedPlayerPrefs.SetInt ("settingEffect", Convert.ToInt32 (m_settingEffect));
		EncryptedPlayerPrefs.SetInt ("settingPush", Convert.ToInt32 (m_settingPush));

		EncryptedPlayerPrefs.SetInt ("buyDoubleSeverancePay", Convert.ToInt32 (m_buyDoubleSeverancePay));
		EncryptedPlayerPrefs.SetInt ("buyNoAD", Convert.ToInt32 (m_buyNoAD));

		EncryptedPlayerPrefs.SetInt ("notiPopup", Convert.ToInt32 (m_notiPopup));

		if (!string.IsNullOrEmpty(m_workListStr)) {
			EncryptedPlayerPrefs.SetString ("workListStr", m_workListStr);
		} else {
			EncryptedPlayerPrefs.DeleteKey ("workListStr");
		}
		if (!string.IsNullOrEmpty(m_bundleVersion)) {
			EncryptedPlayerPrefs.SetString ("bundleVersion", m_bundleVersion);
		} else {
			EncryptedPlayerPrefs.DeleteKey ("bundleVersion");
		}

		string clearStr = GetAchievementClearListStr ();
		if (!string.IsNullOrEmpty(clearStr)) {
			EncryptedPlayerPrefs.SetString ("achievementClearList", clearStr);
		}

		string updateStr = GetAchievementUpdateOkListStr ();
		if (!string.IsNullOrEmpty(updateStr)) {
			EncryptedPlayerPrefs.SetString ("achievementUpdateOkList", updateStr);
		}

		string mySubGradeListStr = GetMySubGradeList ();
		if (!string.IsNullOrEmpty(mySubGradeListStr)) {
			EncryptedPlayerPrefs.SetString ("mySubGradeList", mySubGradeListStr);
		}

		// Flushes the preferences to storage so the values survive an unexpected exit.
		PlayerPrefs.Save ();
	}


	/// <summary>
	/// Rebuilds all state from the encrypted preferences, using defaults from initPlayerData, the
	/// grade table and literals for missing keys, so a first launch yields a fresh player.
	/// initPlayerData, the grade table and the retirement table must be loaded before this runs.
	/// </summary>
	public void LoadGameData () {
		m_saveDataVersion = EncryptedPlayerPrefs.GetInt ("saveDataVersion", 1);

		int level = EncryptedPlayerPrefs.GetInt ("level", this.initPlayerData.level);

		int grade = EncryptedPlayerPrefs.GetInt ("grade", this.initPlayerData.grade);
		// The stored or default grade must be a key in gradeDataList, because the dictionary
		// indexer throws for a missing key.
		GradeData gradeData = this.gradeDataList [grade];
		if (gradeData == null) {
			Debug.Log ("GameManager:: InitPlayerInfo - gradeData is null. grade: "+grade);
			return;
		}

		int money = EncryptedPlayerPrefs.GetInt ("money", this.initPlayerData.money);
		int highMoney = EncryptedPlayerPrefs.GetInt ("highMoney", 0);
		int experience = EncryptedPlayerPrefs.GetInt ("experience", this.initPlayerData.experience);

		int hp = EncryptedPlayerPrefs.GetInt ("hp", this.initPlayerData.hp);
		float hpChargingTime = EncryptedPlayerPrefs.GetFloat ("hpChargingTime", this.initPlayerData.hpChargingTime);

		int currWorkCount = 0;
		int workSpeed = EncryptedPlayerPrefs.GetInt ("workSpeed", this.initPlayerData.workSpeed);
		// A fresh save takes its available work count and, below, its promotion percent from the
		// current grade's table entry.
		int availableWorkCount = EncryptedPlayerPrefs.GetInt ("availableWorkCount", gradeData.availableWork);
		int processingWorkCount = EncryptedPlayerPrefs.GetInt ("processingWorkCount", 0);
		int totalWorkCount = EncryptedPlayerPrefs.GetInt ("totalWorkCount", 0);
		int numOfPossibleAdventure = EncryptedPlayerPrefs.GetInt ("numOfPossibleAdventure", this.initPlayerData.numOfPossibleAdventure);

		float promotionPercent = EncryptedPlayerPrefs.GetFloat ("promotionPercent", gradeData.promotionPercent);
		float increasedPromotionPercent = EncryptedPlayerPrefs.GetFloat ("increasedPromotionPercent", this.initPlayerData.increasedPromotionPercent);
		int upgradeAdventureCount = EncryptedPlayerPrefs.GetInt ("upgradeAdventureCount", 1);
		int upgradeWorkCount = EncryptedPlayerPrefs.GetInt ("upgradeWorkCount", 0);
		int upgradeTalingCount = EncryptedPlayerPrefs.GetInt ("upgradeTalingCount", 0);
		int upgradeHPCount = EncryptedPlayerPrefs.GetInt ("upgradeHPCount", 0);
		int upgradeLeaderShipCount = EncryptedPlayerPrefs.GetInt ("upgradeLeaderShipCount", 0);

		int highScoreGrade = EncryptedPlayerPrefs.GetInt ("highScoreGrade", 1);
		int touchHPConsume = EncryptedPlayerPrefs.GetInt ("touchHPConsume", this.initPlayerData.touchHPConsume);
		int promotionFailCount = EncryptedPlayerPrefs.GetInt ("promotionFailCount", this.initPlayerData.promotionFailCount);

		int positiveAnswerCount = EncryptedPlayerPrefs.GetInt ("positiveAnswerCount", this.initPlayerData.positiveAnswerCount);
		int totalPositiveAnswerCount = EncryptedPlayerPrefs.GetInt ("totalPositiveAnswerCount", this.initPlayerData.totalPositiveAnswerCount);
		int negativeAnswerCount = EncryptedPlayerPrefs.GetInt ("negativeAnswerCount", this.initPlayerData.negativeAnswerCount);
		int totalNegativeAnswerCount = EncryptedPlayerPrefs.GetInt ("totalNegativeAnswerCount", this.initPlayerData.totalNegativeAnswerCount);
		int minusHelpMaxTime = EncryptedPlayerPrefs.GetInt ("minusHelpMaxTime", 0);
		int interviewFailCount = EncryptedPlayerPrefs.GetInt ("interviewFailCount", 0);

		int retirementCount = EncryptedPlayerPrefs.GetInt ("retirementCount", 0);
		int adventureCount = EncryptedPlayerPrefs.GetInt ("adventureCount", 0);
		int partTimeJobCount = EncryptedPlayerPrefs.GetInt ("partTimeJobCount", 0);
		int totalAdventureSuccessCount = EncryptedPlayerPrefs.GetInt ("totalAdventureSuccessCount", 0);
		int totalAdventureFailCount = EncryptedPlayerPrefs.GetInt ("totalAdventureFailCount", 0);

		int subGrade = EncryptedPlayerPrefs.GetInt ("subGrade", 0);

		myPlayerInfo = new PlayerInfo (level, grade, money, highMoney, experience, 
		                               hp, hpChargingTime, currWorkCount, workSpeed, availableWorkCount, totalWorkCount, processingWorkCount, numOfPossibleAdventure, 
		                               promotionPercent, increasedPromotionPercent, upgradeAdventureCount, upgradeWorkCount, upgradeTalingCount, upgradeHPCount, upgradeLeaderShipCount, 
		                               highScoreGrade, touchHPConsume, promotionFailCount,
		                              	positiveAnswerCount, totalPositiveAnswerCount, negativeAnswerCount, totalNegativeAnswerCount, minusHelpMaxTime, interviewFailCount,
		                               retirementCount, adventureCount, partTimeJobCount, totalAdventureSuccessCount, totalAdventureFailCount,
		                               subGrade);

		string myRetirements = EncryptedPlayerPrefs.GetString ("myRetirements", string.Empty);
		SetMyRetirements (myRetirements);
		string tutorialCheckList = EncryptedPlayerPrefs.GetString ("tutorialCheckList", string.Empty);
		SetTutorialCheckList (tutorialCheckList);
			
		// Without saved percents, the retirement table's starting percents become the initial
		// values.
		string retirementPercents = EncryptedPlayerPrefs.GetString ("retirementPercents", GetInitRetirementPercents ());
		SetRetirementPercents (retirementPercents);
			
		m_isNoMoneyToPromotion = Convert.ToBoolean (EncryptedPlayerPrefs.GetInt ("isNoMoneyToPromotion", 0));
		m_repayStudentLoan = Convert.ToBoolean (EncryptedPlayerPrefs.GetInt ("repayStudentLoan", 0));
		m_haveCar = Convert.ToBoolean (EncryptedPlayerPrefs.GetInt ("haveCar", 0));
		m_getMarried = Convert.ToBoolean (EncryptedPlayerPrefs.GetInt ("getMarried", 0));
		m_haveHouse = Convert.ToBoolean (EncryptedPlayerPrefs.GetInt ("haveHouse", 0));
		m_winLotto = Convert.ToBoolean (EncryptedPlayerPrefs.GetInt ("winLotto", 0));
		m_motherLuxuryBag = Convert.ToBoolean (EncryptedPlayerPrefs.GetInt ("motherLuxuryBag", 0));
		m_goodIconSNS = Convert.ToBoolean (EncryptedPlayerPrefs.GetInt ("goodIconSNS", 0));
		m_goodIconReview = Convert.ToBoolean (EncryptedPlayerPrefs.GetInt ("goodIconReview", 0));
		m_goodIconBonus = Convert.ToBoolean (EncryptedPlayerPrefs.GetInt ("goodIconBonus", 0));
		m_showShopItem = Convert.ToBoolean (EncryptedPlayerPrefs.GetInt ("showShopItem", 0));
		m_goodIconCount = EncryptedPlayerPrefs.GetInt ("goodIconCount", 0);
		m_clickLowRankHardWorkCount = EncryptedPlayerPrefs.GetInt ("clickLowRankHardWorkCount", 0);
		m_checkCompanySecretSpillEvent = Convert.ToBoolean (EncryptedPlayerPrefs.GetInt ("checkCompanySecretSpillEvent", 0));
		m_checkTwoJobEvent = Convert.ToBoolean (EncryptedPlayerPrefs.GetInt ("checkTwoJobEvent", 0));
			
		m_backgroundImgNum = EncryptedPlayerPrefs.GetInt ("backgroundImgNum", 1);
			
		string saveTimeStr = EncryptedPlayerPrefs.GetString ("saveTime", string.Empty);
		SetSaveTime (saveTimeStr);
		string changeTimeStr = EncryptedPlayerPrefs.GetString ("adventureChargeTime", string.Empty);
		SetAdventureChargeTime (changeTimeStr);
		string changeADTimeStr = EncryptedPlayerPrefs.GetString ("adventureADChargeTime", string.Empty);
		SetAdventureADChargeTime (changeADTimeStr);
		m_isCheckAdventureADTime = Convert.ToBoolean (EncryptedPlayerPrefs.GetInt ("isCheckAdventureADTime", 0));
		string chargeTimeStr = EncryptedPlayerPrefs.GetString ("partTimeJobChargeTime", string.Empty);
		SetPartTimeJobChargeTime (chargeTimeStr);
		m_isCheckPartTimeJobTime = Convert.ToBoolean (EncryptedPlayerPrefs.GetInt ("isCheckPartTimeJobTime", 0));
			
		// Sound, effects and push default to on (1) when never saved.
		m_settingSound = Convert.ToBoolean (EncryptedPlayerPrefs.GetInt ("settingSound", 1));
		m_settingEffect = Convert.ToBoolean (EncryptedPlayerPrefs.GetInt ("settingEffect", 1));
		m_settingPush = Convert.ToBoolean (EncryptedPlayerPrefs.GetInt ("settingPush", 1));
			
		m_buyDoubleSeverancePay = Convert.ToBoolean (EncryptedPlayerPrefs.GetInt ("buyDoubleSeverancePay", 0));
		m_buyNoAD = Convert.ToBoolean (EncryptedPlayerPrefs.GetInt ("buyNoAD", 0));
			
		m_notiPopup = Convert.ToBoolean (EncryptedPlayerPrefs.GetInt ("notiPopup", 0));
			
		m_workListStr = EncryptedPlayerPrefs.GetString ("workListStr", string.Empty);
		m_bundleVersion = EncryptedPlayerPrefs.GetString ("bundleVersion", string.Empty);
			
		string clearStr = EncryptedPlayerPrefs.GetString ("achievementClearList", string.Empty);
		SetAchievementClearList (clearStr);
			
		string updateStr = EncryptedPlayerPrefs.GetString ("achievementUpdateOkList", string.Empty);
		SetAchievementUpdateOkList (updateStr);

		string mySubGradeStr = EncryptedPlayerPrefs.GetString ("mySubGradeList", string.Empty);
		SetMySubGradeList (mySubGradeStr);
	}

	/// <summary>
	/// 로컬 데이터 초기화
	/// </summary>
	public void ClearGameData () {
		// Deletes every preference key that SaveGameData writes, plus isSkipOpening; the in-memory
		// fields are not changed here.
		EncryptedPlayerPrefs.DeleteKey ("saveDataVersion");

		EncryptedPlayerPrefs.DeleteKey ("level");
		EncryptedPlayerPrefs.DeleteKey ("grade");
		EncryptedPlayerPrefs.DeleteKey ("money");
		EncryptedPlayerPrefs.DeleteKey ("highMoney");
		EncryptedPlayerPrefs.DeleteKey ("experience");
		EncryptedPlayerPrefs.DeleteKey ("hp");
		EncryptedPlayerPrefs.DeleteKey ("hpChargingTime");
		EncryptedPlayerPrefs.DeleteKey ("currWorkCount");
		EncryptedPlayerPrefs.DeleteKey ("workSpeed");
		EncryptedPlayerPrefs.DeleteKey ("availableWorkCount");
		EncryptedPlayerPrefs.DeleteKey ("processingWorkCount");
		EncryptedPlayerPrefs.DeleteKey ("totalWorkCount");
		EncryptedPlayerPrefs.DeleteKey ("numOfPossibleAdventure");
		
		EncryptedPlayerPrefs.DeleteKey ("promotionPercent");
		EncryptedPlayerPrefs.DeleteKey ("increasedPromotionPercent");
		EncryptedPlayerPrefs.DeleteKey ("upgradeAdventureCount");
		EncryptedPlayerPrefs.DeleteKey ("upgradeWorkCount");
		EncryptedPlayerPrefs.DeleteKey ("upgradeTalingCount");
		EncryptedPlayerPrefs.DeleteKey ("upgradeHPCount");
		EncryptedPlayerPrefs.DeleteKey ("upgradeLeaderShipCount");
		
		EncryptedPlayerPrefs.DeleteKey ("highScoreGrade");
		EncryptedPlayerPrefs.DeleteKey ("touchHPConsume");
		EncryptedPlayerPrefs.DeleteKey ("promotionFailCount");
		
		EncryptedPlayerPrefs.DeleteKey ("positiveAnswerCount");
		EncryptedPlayerPrefs.DeleteKey ("totalPositiveAnswerCount");
		EncryptedPlayerPrefs.DeleteKey ("negativeAnswerCount");
		EncryptedPlayerPrefs.DeleteKey ("totalNegativeAnswerCount");
		EncryptedPlayerPrefs.DeleteKey ("minusHelpMaxTime");
		EncryptedPlayerPrefs.DeleteKey ("interviewFailCount");
		
		EncryptedPlayerPrefs.DeleteKey ("retirementCount");
		EncryptedPlayerPrefs.DeleteKey ("adventureCount");
		EncryptedPlayerPrefs.DeleteKey ("partTimeJobCount");
		EncryptedPlayerPrefs.DeleteKey ("totalAdventureSuccessCount");
		EncryptedPlayerPrefs.DeleteKey ("totalAdventureFailCount");
		EncryptedPlayerPrefs.DeleteKey ("subGrade");
		
		EncryptedPlayerPrefs.DeleteKey ("myRetirements");
		EncryptedPlayerPrefs.DeleteKey ("tutorialCheckList");
		
		
		EncryptedPlayerPrefs.DeleteKey ("retirementPercents");
		EncryptedPlayerPrefs.DeleteKey ("isSkipOpening");
		
		EncryptedPlayerPrefs.DeleteKey ("isNoMoneyToPromotion");
		EncryptedPlayerPrefs.DeleteKey ("repayStudentLoan");
		EncryptedPlayerPrefs.DeleteKey ("haveCar");
		EncryptedPlayerPrefs.DeleteKey ("getMarried");
		EncryptedPlayerPrefs.DeleteKey ("haveHouse");
		EncryptedPlayerPrefs.DeleteKey ("winLotto");
		EncryptedPlayerPrefs.DeleteKey ("motherLuxuryBag");
		EncryptedPlayerPrefs.DeleteKey ("goodIconSNS");
		EncryptedPlayerPrefs.DeleteKey ("goodIconReview");
		EncryptedPlayerPrefs.DeleteKey ("goodIconBonus");
		EncryptedPlayerPrefs.DeleteKey ("showShopItem");
		EncryptedPlayerPrefs.DeleteKey ("goodIconCount");
		EncryptedPlayerPrefs.DeleteKey ("clickLowRankHardWorkCount");
		EncryptedPlayerPrefs.DeleteKey ("checkCompanySecretSpillEvent");
		EncryptedPlayerPrefs.DeleteKey ("checkTwoJobEvent");
		
		EncryptedPlayerPrefs.DeleteKey ("backgroundImgNum");
		
		EncryptedPlayerPrefs.DeleteKey ("saveTime");
		EncryptedPlayerPrefs.DeleteKey ("adventureChargeTime");
		EncryptedPlayerPrefs.DeleteKey ("adventureADChargeTime");
		EncryptedPlayerPrefs.DeleteKey ("isCheckAdventureADTime");
		EncryptedPlayerPrefs.DeleteKey ("partTimeJobChargeTime");
		EncryptedPlayerPrefs.DeleteKey ("isCheckPartTimeJobTime");
		
		EncryptedPlayerPrefs.DeleteKey ("settingSound");
		EncryptedPlayerPrefs.DeleteKey ("settingEffect");
		EncryptedPlayerPrefs.DeleteKey ("settingPush");
		
		EncryptedPlayerPrefs.DeleteKey ("buyDoubleSeverancePay");
		EncryptedPlayerPrefs.DeleteKey ("buyNoAD");
		
		EncryptedPlayerPrefs.DeleteKey ("notiPopup");
		
		EncryptedPlayerPrefs.DeleteKey ("workListStr");
		EncryptedPlayerPrefs.DeleteKey ("bundleVersion");
		
		EncryptedPlayerPrefs.DeleteKey ("achievementClearList");
		EncryptedPlayerPrefs.DeleteKey ("achievementUpdateOkList");

		EncryptedPlayerPrefs.DeleteKey ("mySubGradeList");

		// Achievements and the two leaderboards are reset only while Google Play is connected and
		// the network is reachable; otherwise only the local keys are removed.
		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED && Application.internetReachability != NetworkReachability.NotReachable) {
			GooglePlayManager.instance.ResetAllAchievements ();
			GooglePlayManager.instance.ResetLeaderBoard ("LEADERBOARD_ID_PLACEHOLDER_1");
			GooglePlayManager.instance.ResetLeaderBoard ("LEADERBOARD_ID_PLACEHOLDER_2");
		}
	}

	/// <summary>
	/// 페이스북 클릭
	/// </summary>
	public void OnClickFaceBook () {
		// m_isClickFacebook blocks repeated taps until a failure handler or OnScreenShotReady
		// clears it. All three handlers are subscribed first, and the ones the current login state
		// does not need are removed below.
		if (m_isClickFacebook) {
			return;
		}	
		m_isClickFacebook = true;

		SPFacebook.instance.OnInitCompleteAction += OnInitFaceBook;
		SPFacebook.instance.OnFocusChangedAction += OnFocusChanged;
		SPFacebook.instance.OnAuthCompleteAction += OnAuthFaceBook;

		/// 첫 페이스북 연동시 init만 해주면 바로 로그인이 진행
		if (!FB.IsInitialized) {
			// Init leads to OnInitFaceBook, which either takes the screenshot or starts login, and
			// the login result arrives in OnAuthFaceBook.
			SPFacebook.instance.Init ();
		}else{
			SPFacebook.instance.OnInitCompleteAction -= OnInitFaceBook;
			if (SPFacebook.instance.IsLoggedIn) { // user Already Login
				SPFacebook.instance.OnAuthCompleteAction -= OnAuthFaceBook;
				ScreenShot ();
			}else{	// user Login false
				SPFacebook.instance.Login ();
			}
		}
	}
	
	/// <summary>
	/// Unsubscribes itself first so a later init does not rerun this flow.
	/// </summary>
	private void OnInitFaceBook () {
		SPFacebook.instance.OnInitCompleteAction -= OnInitFaceBook;
		if (SPFacebook.instance.IsLoggedIn) {
			Debug.Log ("GameManager:: OnInitFaceBook() - user Already Login");
			ScreenShot ();
		} else {
			Debug.Log ("GameManager:: OnInitFaceBook() - user Login false. Go To Login");
			SPFacebook.instance.Login ();
		}
	}

	/// <summary>
	/// Unsubscribes on the first focus change and only logs the new state.
	/// </summary>
	private void OnFocusChanged (bool focus) {
		SPFacebook.instance.OnFocusChangedAction -= OnFocusChanged;
		if (focus) {
			Debug.Log ("GameManager:: OnFocusChanged() - focus is true");
		} else {
			Debug.Log ("GameManager:: OnFocusChanged() - focus is false");
		}
	}
	
	/// <summary>
	/// On failure the user sees a localized message and the flag is cleared so the button works
	/// again; on success the screenshot is taken.
	/// </summary>
	private void OnAuthFaceBook (FBResult result) {
		SPFacebook.instance.OnAuthCompleteAction -= OnAuthFaceBook;
		if (SPFacebook.instance.IsLoggedIn) {
			Debug.Log ("GameManager:: OnAuthFaceBook() - user Login true");
			ScreenShot ();
		} else {
			Debug.Log ("GameManager:: OnAuthFaceBook() - Failed To Log in");
			AndroidMessage.Create (LocalizationManager.GetTermTranslation ("FailToLogin"), LocalizationManager.GetTermTranslation ("FailToFaceBookLogin"));
			m_isClickFacebook = false;
		}
	}
	
	/// <summary>
	/// 트위터 클릭
	/// </summary>
	public void OnClickTwitter () {
		// Three states: not initialized leads to init and OnInitTwitter; initialized but not
		// authenticated leads to authentication and OnAuthTwitter; otherwise the screenshot is
		// taken at once. Each callback unsubscribes itself.
		if (m_isClickTwitter) {
			return;
		}		
		m_isClickTwitter = true;

		if (!AndroidTwitterManager.instance.IsInited) {
			AndroidTwitterManager.instance.OnTwitterInitedAction += OnInitTwitter;
			AndroidTwitterManager.instance.Init ();
		}else if (!AndroidTwitterManager.instance.IsAuthed) {
			AndroidTwitterManager.instance.OnAuthCompleteAction += OnAuthTwitter;
			AndroidTwitterManager.instance.AuthenticateUser ();
		}else{
			ScreenShot ();
		}
	}
	
	/// <summary>
	/// A successful init goes straight to the screenshot without an authentication step; a failure
	/// only clears the flag.
	/// </summary>
	private void OnInitTwitter (TWResult result) {
		AndroidTwitterManager.instance.OnTwitterInitedAction -= OnInitTwitter;
		if (result.IsSucceeded) {
			Debug.Log ("GameManager:: OnInitTwitter - success");
			ScreenShot ();
		} else {
			Debug.Log ("GameManager:: OnInitTwitter - failed");
			m_isClickTwitter = false;
		}
	}
	
	/// <summary>
	/// Same handling as OnAuthFaceBook, with the Twitter failure text.
	/// </summary>
	private void OnAuthTwitter (TWResult result) {
		AndroidTwitterManager.instance.OnAuthCompleteAction -= OnAuthTwitter;
		if (result.IsSucceeded) {
			Debug.Log ("GameManager:: OnAuthTwitter - success");
			ScreenShot ();
		} else {
			Debug.Log ("GameManager:: OnAuthTwitter - failed");
			AndroidMessage.Create (LocalizationManager.GetTermTranslation ("FailToLogin"), LocalizationManager.GetTermTranslation ("FailToTwitterLogin"));
			m_isClickTwitter = false;
		}
	}

	/// <summary>
	/// 인스타그램 클릭
	/// </summary>
	public void OnClickInstagram () {
		// The flag is cleared by OnScreenShotReady before sharing and again by the
		// posting-complete handler, which also unsubscribes itself.
		if (m_isClickInstagram) {
			return;
		}
		m_isClickInstagram = true;

		AndroidInstagramManager.instance.OnPostingCompleteAction += OnPostingCompleteAction;
		ScreenShot ();
	}
	
	private void OnPostingCompleteAction (InstagramPostResult result) {
		AndroidInstagramManager.instance.OnPostingCompleteAction -= OnPostingCompleteAction;
		m_isClickInstagram = false;
	}

	/// <summary>
	/// 카메라 클릭
	/// </summary>
	public void OnClickCamera () {
		// The flag is cleared either by OnImageSaved or once the popup in OnScreenShotReady has
		// been shown.
		if (m_isClickCamera) {
			return;
		}
		m_isClickCamera = true;

		ScreenShot ();
	}

	/// <summary>
	/// 스크린샷 
	/// </summary>
	private void ScreenShot () {
		// Subscribes both camera handlers before requesting the save so they receive this
		// request's results; each handler unsubscribes itself after one call. OnScreenShotReady
		// routes the texture by whichever click flags are set.
		AndroidCamera.instance.OnImageSaved += OnImageSaved;
		AndroidCamera.instance.OnScreenShotReady += OnScreenShotReady;
		AndroidCamera.instance.SaveScreenshotToGallery (string.Empty);
	}
	
	/// <summary>
	/// On success only the camera flag is cleared; on failure all four click flags are cleared so
	/// every share button works again.
	/// </summary>
	private void OnImageSaved (GallerySaveResult result) {
		AndroidCamera.instance.OnImageSaved -= OnImageSaved;
		if (result.IsSucceeded) {
			Debug.Log ("GameManager:: OnImageSaved - Image Saved To gallery Successed.");
			m_isClickCamera = false;
		} else {
			Debug.Log ("GameManager:: OnImageSaved - Image Saved To gallery Failed.");
			m_isClickFacebook = false;
			m_isClickInstagram = false;
			m_isClickTwitter = false;
			m_isClickCamera = false;
		}
	}
	
	/// <summary>
	/// Each set flag is cleared and its share sent: Facebook and Twitter through a share intent
	/// with a package name fragment, Instagram through its manager. If several flags are set, every
	/// matching share runs in turn.
	/// </summary>
	private void OnScreenShotReady (Texture2D texture) {
		AndroidCamera.instance.OnScreenShotReady -= OnScreenShotReady;
		// A null texture ends every pending share and clears all four flags.
		if (texture == null) {
			Debug.Log ("GameManager:: OnScreenShotReady - texture is null.");
			m_isClickCamera = false;
			m_isClickInstagram = false;
			m_isClickFacebook = false;
			m_isClickTwitter = false;
			return;
		}
		if (m_isClickFacebook) {
			m_isClickFacebook = false;
			AndroidSocialGate.StartShareIntent (LocalizationManager.GetTermTranslation ("AppName"), LocalizationManager.GetTermTranslation ("SNSMessage"), texture, "facebook.katana");
			Singleton<GameManager>.instance.SetGameResume ();
		}
		if (m_isClickInstagram) {
			m_isClickInstagram = false;
			AndroidInstagramManager.instance.Share (texture, LocalizationManager.GetTermTranslation ("SNSMessage"));
			Singleton<GameManager>.instance.SetGameResume ();
		}
		if (m_isClickTwitter) {
			m_isClickTwitter = false;
			AndroidSocialGate.StartShareIntent (LocalizationManager.GetTermTranslation ("AppName"), LocalizationManager.GetTermTranslation ("SNSMessage"), texture, "twi");
			Singleton<GameManager>.instance.SetGameResume ();
		}
		// Pauses and shows a popup whose three buttons share to Facebook, Instagram or Twitter;
		// every button and the close callback resume the game.
		if (m_isClickCamera) {
			
			Singleton<GameManager>.instance.SetGamePause ();
			
			ScreenShotPopup popup = Singleton<PopupManager>.instance.Show<ScreenShotPopup> (true);
			popup.Init ("Camera", texture, () => {     // 확인 버튼 설정
				AndroidSocialGate.StartShareIntent (LocalizationManager.GetTermTranslation ("AppName"), LocalizationManager.GetTermTranslation ("SNSMessage"), texture, "facebook.katana");
				Singleton<GameManager>.instance.SetGameResume ();
			}, () => {     // 확인 버튼 설정
				AndroidInstagramManager.instance.Share (texture, LocalizationManager.GetTermTranslation ("SNSMessage"));
				Singleton<GameManager>.instance.SetGameResume ();
			}, () => {     // 확인 버튼 설정
				AndroidSocialGate.StartShareIntent (LocalizationManager.GetTermTranslation ("AppName"), LocalizationManager.GetTermTranslation ("SNSMessage"), texture, "twi");
				Singleton<GameManager>.instance.SetGameResume ();
			});
			popup.SetCloseCallback (() => {
				Singleton<GameManager>.instance.SetGameResume ();
			});
			
			// Cleared as soon as the popup is shown, not when it closes, so the camera button can
			// start a new capture while the popup is still open.
			m_isClickCamera = false;
		}
	}
}
