#pragma warning disable 219
public class Defines
{
    /// <summary>
    /// Keeps the trailing slash, so a prefab name can be appended directly.
    /// </summary>
    public const string PREFAB_PATH = "Prefabs/";
}

// Grade (rank) of a worker, 1-based and contiguous: higher is more senior. None = no seat.
public enum eGrade
{
    None = 0,
    /// <summary>
    /// Starting at 1 gives Intern index % 3 == 1, which AddGradeItems needs to open the first grid
    /// row.
    /// </summary>
    Intern = 1,
    ContractEmployee = 2,
    Employee = 3,
    Senior = 4,
    AssistantManager = 5,
    Manager = 6,
    DeputyGeneralManager = 7,
    GeneralManager = 8,
    Director = 9,
    ManagingDirector = 10,
    ExecutiveDirector = 11,
    President = 12
}

// Hidden grade beside the grade. Numbers above 12 so they never meet a grade key; the value is SubGradeData.index.
public enum eSubGrade
{
    None = 0,
    /// <summary>
    /// 13 % 3 == 1, so with 12 grades the sub-grades start a fresh grid row.
    /// </summary>
    SalaryThief = 13,
    PartTimeJobKing = 14,
    Angel = 15,
    Devil = 16
}

// Build index of each scene. Size is the count and stays last.
public enum eSceneType
{
    StartMenu = 0,
    Opening = 1,
    Loading = 2,
    GameMain = 3,
    NewGame = 4,
    Company = 5,
    CompanyChoice = 6,
    /// <summary>
    /// Equals 7, the number of scenes.
    /// </summary>
    Size
}

// Way a game ends; the number is the RetirementData key and the index the callers pass beside it.
public enum eGameEndType
{
    InterviewFail = 1,
    NotWork = 2,
    NoWork = 3,
    NoAnswer = 4,
    InternFail = 5,
    ContractEmployeeFail = 6,
    PromotionFail = 7,
    OverWork = 8,
    JuniorEmployeeNoWork = 9,
    CompanyFold = 10,
    CompanySecretSpill = 11,
    LongTimeNoSee = 12,
    WorkMistake = 13,
    NegativeAnswer = 14,
    TwoJob = 15,
    EarlyLeaveWork = 16,
    VolunteeredRetirement = 17,
    LowRankEmployeeAnger = 18,
    AdventureFail = 19,
    EventStoryFail = 20
}

// Effect clips, loaded as Sound/<name>; Background is the BGM slot and has no clip. Size stays last.
public enum eEffectSoundType
{
    Background = 0,
    Burning,
    ButtonOk,
    CameraClick,
    CarHorn1,
    CarHorn2,
    CarPassing,
    Chair1,
    Chair2,
    Coin1,
    Coin2,
    EmployerAppear,
    GameEndText,
    HelpIcon,
    MenuClick,
    MorningBird,
    PenWriting,
    PopupClose,
    PopupOpen,
    PromotionFail,
    PromotionSuccess,
    TitleEffect01,
    TitleEffect02,
    TopButtonClick,
    Typing,
    Size
}

// Language; the number is the "LocalizeType" term of each language.
public enum eLocalizeType
{
    ko = 0,
    English = 1,
    Japanese = 2
}

// Rank of a worker against the player.
public enum eRankType
{
    HighRank = 1,
    LowRank = 2,
    Equal = 3
}

// Reward of an accepted event story or a won adventure. The second names stand for the same rewards.
public enum eOkRewardType
{
    None = 0,
    PromotionPercentUp,
    PlusMoney,
    MinusMoney,
    NoSalaryToPromotion,
    PlusHP,
    MinusHP,
    BuyCar,
    GetMarried,
    BuyHouse,
    BuyLotto,
    StudentLoan,
    GoodIconSNS,
    GoodIconReview,
    MotherLuxuryBag,
    PromotionPercentDown,
    ExpUp,
    GoodIconBonus,
    /// <summary>
    /// These aliases share values with earlier names, so a switch cannot list both names of one
    /// value as cases.
    /// </summary>
    PromoteCar = BuyCar,
    RepayStudentLoan = StudentLoan,
    EarnGoodIconSNS = GoodIconSNS,
    EarnGoodIconReview = GoodIconReview,
    UseShopItem = GoodIconBonus,
    PresentLuxuryBag = MotherLuxuryBag
}

// Reward of a refused event story or a lost adventure.
public enum eCancelRewardType
{
    None = 0,
    PromotionPercentDown,
    PlusMoney,
    MinusMoney,
    GameEnd,
    PromotionPercentZero,
    MinusHP,
    PromotionPercentUp
}

// Reward of a sub-grade (keys of SubGradeData.rewardList).
public enum eSubGradeRewardType
{
    None = 0,
    PromotionPercentUp = 1,
    PromotionPercentDown = 2,
    SeverancePayDouble = 3,
    PartTimeJobRewardUp = 4,
    RewardMoneyUp = 5
}

// Social class from what the player owns, 1 (lowest) to 5.
public enum eCharacterClassType
{
    None = 0,
    SlaveClass = 1,
    LowestClass = 2,
    OrdinaryClass = 3,
    MiddleClass = 4,
    HighClass = 5
}

/// <summary>
/// Grade also covers the sub-grades, which are listed and opened in the same grid.
/// </summary>
public enum eCollectionButtonType
{
    Grade,
    Retirement
}

public enum eUpgradeButtonType
{
    Adventure,
    Work,
    Talking,
    Health,
    LeaderShip
}

// Ad waiting to reward something; None = nothing pending.
public enum ePopupADType
{
    None = 0,
    Adventure,
    PartTimeJob,
    Retirement
}

// Tutorial page (1-based) shown once at its moment; pages 3-6 and 9 are opened by number.
public enum eTutorialType
{
    HelpColleague = 1,
    LearnSleep = 2,
    FeverTime = 7,
    Retirement = 8,
    AutoHelp = 10
}

public enum ePageTutorialType
{
    /// <summary>
    /// 11 sits above every eTutorialType page number.
    /// </summary>
    RetirementRate = 11
}

// Types of the upgrade rows (the type field of each data row).
public enum eUpgradeWorkType
{
    UpgradeWorkAbility = 1,
    UpgradeTouchWorkAbility,
    ReducedHelpMaxTime
}

public enum eUpgradeTalkingType
{
    UpgradePromotionPercent = 1,
    UpgradeAddSalary,
    UpgradeAddExp,
    UpgradeLowRankWorkAbility
}

public enum eUpgradeHPType
{
    UpgradeHP = 1,
    UpgradeHPChargeQuantity
}

public enum eUpgradeLeaderShipType
{
    UpgradeHP = 1,
    UpgradeLowRankMoney,
    UpgradeLowRankExp
}
