/*
 * Declares the shared enumerations for the football-management game: pitch lines and positions,
 * match events and timing, shop items, sponsors, payments, staff roles, popups and window tabs. It
 * also declares tween direction enums and the Facebook SDK's result interfaces, callback delegates
 * and handler contracts. Nothing here holds state or logic; each type only fixes a set of named
 * constants or a member list for other code to use or implement. Because many enums rely on
 * implicit numbering, reordering or inserting members changes the integer value of every later
 * member.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
using Facebook.Unity.Mobile;
using Facebook.Unity.Mobile.Android;
using Facebook.Unity;


public enum FieldLine
{
	GoalKeeper,
	Defence,
	Midfield,
	Attack,
}
/// <summary>
/// NONE is declared last, so it has the value 2 and default(FieldSide) is HOST, not NONE.
/// </summary>
public enum FieldSide
{
	HOST,
	GUEST,
	NONE,
}
public enum FocusPassings
{
	Mixed,
	DownBothFlanks,
	RightFlank,
	LeftFlank,
	ThroughTheMiddle,
}
public enum FootballerGroups
{
	None,
	Gk,
	Defenders,
	Midfielders,
	Attackers,
	Left,
	Center,
	Right,
}
public enum FootballerPositions
{
	None,
	Gk,
	Rb,
	Rwb,
	Cb,
	Lb,
	Lwb,
	Lm,
	Lw,
	Cm,
	Dm,
	Am,
	Rm,
	Rw,
	St,
	Sub,
	Res,
}
public enum FootballerTransactionType
{
	Fire,
	Renew,
	Auction,
	SellInstantly,
}
public enum FootballerTransferType
{
	Common,
	Bid,
	Selling,
}
public enum HealType
{
	Health,
	Morale,
	Form,
}
public enum HitLegs
{
	Left,
	Right,
	Both,
}
public enum InjureTypes
{
	None,
	BrokenLeg,
	Cold,
	Sprain,
}
public enum ItemAdditionalInfo
{
	NONE,
	BESTOFFER,
	NEWITEM,
	SALE,
	OFFICIAL,
}
public enum ItemShopType
{
	LOGO,
	SHIRT,
	TOKEN_PACK,
	MONEY_PACK,
	HEALTH_PACK,
	MORALE_PACK,
	REST_PACK,
}
/// <summary>
/// The byte base limits values to 0–255; the nine members take 0 to 8 implicitly.
/// </summary>
public enum ItemType : byte
{
	Logo,
	Shirt,
	Morale,
	Rest,
	Treatment,
	StorageShirt,
	StorageLogo,
	Forent,
	Investment,
}
public enum Labels
{
	ERROR_LOGIN_FORM,
	ERROR_REGISTER_FORM,
	ERROR_MANAGER_DATA,
	MANAGER_FULL_NAME,
	MANAGER_CITY,
	MANAGER_NATION,
	CLUB_COUNTRY,
	CLUB_DATE_REG,
}
public enum LeagueStageState
{
	PAST,
	CURRENT,
	FUTURE,
}
public enum LeagueStageType
{
	CHAMPIONSHIP_STAGE,
	LEAGUE_GROUP,
	LEAGUE_PLAYOFF,
	LEAGUE_FINAL,
	CUP_PLAYOFF,
	CUP_FINAL,
}
public enum LeagueType
{
	CHAMPIONSHIP,
	LEAGUE,
	CUP,
}
public enum MarkingStyles
{
	Zonal,
	ManOnMan,
}
public enum MatchEventTypes
{
	Goal,
	CardYellow,
	CardRed,
	Injure,
	Substitution,
	Penalty,
	Match_Start,
	Match_End,
}
/// <summary>
/// None is last (value 3), so an unset MatchResult field defaults to Win, not None.
/// </summary>
public enum MatchResult
{
	Win,
	Loose,
	Draw,
	None,
}
public enum MatchTimeSet
{
	NotStarted,
	FirstTime,
	SecondTime,
	FirstExtraTime,
	SecondExtraTime,
	PENALTIES,
	FINISHED,
}
public enum MatchType
{
	League,
	Friendly,
}
public enum Mentalities
{
	Normal,
	DefensiveHard,
	Defensive,
	Attacking,
	AttackingHard,
}
/// <summary>
/// Every value is explicit and Demo sits apart at 100, so a new tag needs a byte value other than
/// 0–8 and 100 to stay distinct.
/// </summary>
public enum MessageTags : byte
{
	None = 0,
	Demo = 100,
	NewAssistantHired = 1,
	NewAssistantAllowed = 2,
	BuildingCompleted = 3,
	FootballPlayerInjured = 4,
	NewFootballerFromTransfer = 5,
	FootballerContractExpired = 6,
	NewYoungFootballer = 7,
	NewFootballersOnScoutList = 8,
}
public enum MoneyPackIcon
{
	Wallet,
	Briefcase,
	Checkbook,
}
public enum MoraleBoosterPackIcon
{
	Default,
}
public enum MoveDirection
{
	Forward,
	Backward,
	Left,
	Right,
}
public enum NMatchEventType
{
	GOAL,
	INJURE,
	YELLOW_CARD,
}
public enum Orders
{
	FOCUS_PASSING,
	MARKING_STYLE,
	PASSING_STYLE,
	PRESSING_STYLE,
	TACKLING_STYLE,
	TEAM_MENTALITY,
}
public enum PassingStyles
{
	Short,
	Mixed,
	Long,
}
public enum PaymentCurrencies
{
	Money,
	Tokens,
}
/// <summary>
/// PaymentType and PaymentTypes list the same eight members in the same order, so casting through
/// int maps SEASON_CONTRACT (0) to SeasonContract (0) and QUICK_BUCK (7) to QuickBuck (7);
/// reordering one breaks that pairing.
/// </summary>
public enum PaymentType
{
	SEASON_CONTRACT,
	BIWEEKLY_CONTRACT,
	WEEKLY_CONTRACT,
	DAILY_CONTRACT,
	STABLE_INCOME,
	EXTRA_FOR_DEDICATION,
	WIN_YOUR_TOKENS,
	QUICK_BUCK,
}
public enum PaymentTypes
{
	SeasonContract,
	BiweeklyContract,
	WeeklyContract,
	DailyContract,
	StableIncome,
	ExtraForDedication,
	WinYourTokens,
	QuickBuck,
}
/// <summary>
/// None takes 0 here, so each role sits one higher than its StaffType counterpart; Coach is 3 here
/// and 2 in StaffType, and a direct int cast between the two shifts the role.
/// </summary>
public enum PersonalPositions
{
	None,
	AssistantManager,
	GoalkeeperCoach,
	Coach,
	PhysicalTrainingCoach,
	StadiumManager,
	FinanceManager,
	Scout,
	Doctor,
}
public enum PopupId
{
	None,
	ConfirmUni,
	MatchDateSet,
	MatchStart,
	MatchOpponents,
	ServerConnectionLost,
	Error,
	Trophy,
	RenameFanClub,
	RenameClub,
	RenameFootballer,
	RenameManager,
	Countries,
	Morale,
	Condition,
	Injuries,
	LearnPosition,
	LearnSkill,
	ConfirmTactics,
	ConfirmFootballer,
	ConfirmSell,
	ConfirmTrainings,
	Renew,
	Sack,
	Sell,
	TrainingIntensity,
	TrainingSelfIntensity,
	TacticReplacePlayers,
	Settings,
	ConfirmBank,
	ShirtStorage,
	LogoStorage,
	SponsorSignTV,
	SponsorSignShirt,
	ConfirmStaffGetBetter,
	ConfirmStaffBuy,
	BenchReserve,
}
public enum PopupPanel
{
	ReserveFootballers,
	FootballerInfo,
}
public enum PositionsForAutosubs
{
	FirstStriker,
	SecondStriker,
	FirstWinger,
	SecondWinger,
	FirstMidfielder,
	SecondMidfielder,
	FirstDefender,
	SecondDefender,
	FirstGoalkeeper,
}
public enum PressingStyles
{
	OwnHalf,
	WholePitch,
}
public enum PurchaseType
{
	none,
	logo,
	shirt,
	forents,
	money,
	buildingUpgrade,
	sponsorSign,
	sponsorRelease,
	personalSign,
	personalUpgrade,
	shopItem,
}
public enum RestPackIcon
{
	Default,
}
public enum SearchType
{
	Name,
	Email,
}
public enum SpecialAbility
{
	None,
	TheStopper,
	GameByHead,
	TargetMan,
	Penaltist,
	Corner,
	PlayMaker,
	AttackKiller,
	Freekick,
	Leader,
}
public enum Sponsors
{
	PershiyNationalniy,
	OnePlusOne,
	EuroSport,
	OneSport,
	StarBucks,
	CocaCola,
	RedBull,
	LoftWeb,
}
/// <summary>
/// none is 0 and the sponsors run 1 to 15 in order, all within the byte range.
/// </summary>
public enum SponsorsTypes : byte {
	none = 0,
	eleven_eleven = 1,
	bets433 = 2,
	abc_logistics = 3,
	loftweb = 4,
	nat_bank = 5,
	online_airlines = 6,
	xyz_electronics = 7,
	daily_sports = 8,
	football_illustrate = 9,
	fussball_welle = 10,
	ios_studios = 11,
	la_gazetta = 12,
	pele_Journal = 13,
	soccer_times = 14,
	swtv = 15,
	
}
/// <summary>
/// Same roles as PersonalPositions without None, so ManagerAssistant starts at 0.
/// </summary>
public enum StaffType
{
	ManagerAssistant,
	GoalkeeperCoach,
	Coach,
	PhysicalTrainingCoach,
	StadiumManager,
	FinanceManager,
	Scout,
	Doctor,
}
public enum StatsType
{
	Defencse,
	Attack,
	PhysicAndMental,
}
public enum TacticPosition
{
	Captain,
	Corner,
	Freekick,
	Penalty,
}
/// <summary>
/// Count is the last member, so its value 18 equals the number of members before it, None included.
/// </summary>
public enum TacticScheme
{
	None,
	Scheme541,
	Scheme532,
	Scheme5221, 
	Scheme5212,
	Scheme3511,
	Scheme352,
	Scheme343,
	Scheme3412,
	Scheme3421,
	Scheme451,
	Scheme4411,
	Scheme442,
	Scheme433,
	Scheme4312,
	Scheme424,
	Scheme4141,
	Scheme4132,
	Count,
}
public enum TextureSize
{
	Smallest,
	Small,
	Medium,
	Large,
	Largest,
}
public enum TextureType
{
	Logos,
	TShirts,
}
public enum TokenPackIcon
{
	Icon1,
	Icon2,
	Icon3,
	Icon4,
	Icon5,
	Icon6,
}
public enum TrackingStyles
{
	Easy,
	Hard,
}
/// <summary>
/// The explicit values make (int)TwoSide equal 100 and (int)WarmUp equal 20, not 0–2 as their
/// positions would give.
/// </summary>
public enum TrainingIntensity
{
	WarmUp = 20,
	Scamper = 60,
	TwoSide = 100,
}
public enum TrainingSkill
{
	Attack,
	Defence,
	PhysicalMental,
}
public enum TransferStatuses
{
	Available,
	Unavailable,
}
public enum TreatmentPackIcon
{
	Default,
}
public enum TrophyTypes
{
	Cup,
	Gold,
	Silver,
	Bronze,
	Place,
}
public enum Weathers
{
	Rainy,
	Sunny,
	Snowy,
}
/// <summary>
/// None is 0, so an unset WindowId means no window.
/// </summary>
public enum WindowId
{
	None,
	Login,
	ManagerData,
	SetPlayerInfo,
	Main,
	TabClub,
	TabFinances,
	TabSponsors,
	TabStaff,
	TabStorage,
	TabSquadList,
	TabFormations,
	TabTacticOrders,
	TabTrainings,
	TabMedical,
	TabCalendar,
	TabChampionship,
	TabCup,
	TabChampionsLeague,
	TabNowPlaying,
	TabFriendly,
	TabPlayingMatch,
	TabLotsList,
	TabScouts,
	TabShortlist,
	TabInfrastructure,

	/// <summary>
	/// These obsolete entries keep their numbers (26–29) so that later tabs keep the same values;
	/// removing them would renumber TabFriends and everything after it.
	/// </summary>
	[Obsolete("This item is obsolete")]
	TabImprovements = 26,

	[Obsolete("This item is obsolete")]
	TabIncome = 27,

	[Obsolete("This item is obsolete")]
	TabOutcome = 28,

	[Obsolete("This item is obsolete")]
	TabRemoved = 29,
	/// <summary>
	/// Counts on from TabRemoved = 29, so TabFriends is 30.
	/// </summary>
	TabFriends,
	TabFindFriends,
	TabFindFriendsResult,
	TabEditorTshirts,
	TabEditorLogos,
	TabShopTshirt,
	TabShopLogo,
	TabOverviewClub,
	TabOverviewFootballer,
	TabFootballer,
	TabTrophies,

	/// <summary>
	/// The explicit 41 matches the implicit count after TabTrophies (40), so TabTacticsRoles stays
	/// at 42.
	/// </summary>
	[Obsolete("This item is obsolete")]
	TabFlag = 41,
	TabTacticsRoles,
	TabTacticsAutoSubs,
	TabMail,
	TabLotDetails,
	TabTacticSettingsMain,
	TabShopNew,
	TabShopOnSale,
	TabNegotiations,
	TabCLGroups,
	TabCLFinal,
	TabClinic,
}
public enum transferSortColumn
{
	name,
	role,
	age,
	spec,
	level,
	value,
	deadline,
}
namespace AnimationOrTween
{
	/// <summary>
	/// Reverse is -1 and Forward is 1, so a value can serve as a sign when cast to int, and Toggle
	/// is 0.
	/// </summary>
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
	/// <summary>
	/// The -1 and 1 values match Direction.Reverse and Direction.Forward, so the two enums line up
	/// by int cast.
	/// </summary>
	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
	/// <summary>
	/// The values are explicit, 0 to 2, with DoNothing as the default.
	/// </summary>
	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}
}
namespace Facebook.Unity
{
	/// <summary>
	/// The constraint limits T to IResult types, so every callback can read Error and Cancelled
	/// whatever the concrete result is.
	/// </summary>
	public delegate void FacebookDelegate<T>(T result) where T : IResult;
	internal enum FacebookUnityPlatform
	{
		Unknown = 0,
		Android = 1,
		IOS = 2,
		WebGL = 3,
		WebPlayer = 4,
	}
	public delegate void HideUnityDelegate(bool isUnityShown);
	public enum HttpMethod
	{
		GET,
		POST,
		DELETE,
	}
	public interface IAccessTokenRefreshResult : IResult
	{
		AccessToken AccessToken
		{
			get;
		}
	}
	public interface IAppLinkResult : IResult
	{
		string Url
		{
			get;
		}
		string TargetUrl
		{
			get;
		}
		string Ref
		{
			get;
		}
		IDictionary<string, object> Extras
		{
			get;
		}
	}
	public interface IAppRequestResult : IResult
	{
		string RequestID
		{
			get;
		}
		IEnumerable<string> To
		{
			get;
		}
	}
	public interface IGraphResult : IResult
	{
		IList<object> ResultList
		{
			get;
		}
		Texture2D Texture
		{
			get;
		}
	}
	public interface IGroupCreateResult : IResult
	{
		string GroupId
		{
			get;
		}
	}
	/// <summary>
	/// Adds a CallbackId to the common result members, and its internal visibility keeps it out of
	/// reach of code outside the assembly.
	/// </summary>
	internal interface IInternalResult : IResult
	{
		string CallbackId
		{
			get;
		}
	}
	public interface ILoginResult : IResult
	{
		AccessToken AccessToken
		{
			get;
		}
	}
	public interface IPayResult : IResult
	{
		long ErrorCode
		{
			get;
		}
	}
	/// <summary>
	/// The base that every other result interface here extends, giving each one an error string, a
	/// parsed dictionary, the raw text and a cancel flag.
	/// </summary>
	public interface IResult
	{
		string Error
		{
			get;
		}
		IDictionary<string, object> ResultDictionary
		{
			get;
		}
		string RawResult
		{
			get;
		}
		bool Cancelled
		{
			get;
		}
	}
	public interface IShareResult : IResult
	{
		string PostId
		{
			get;
		}
	}
	public delegate void InitDelegate();
	public enum OGActionType
	{
		SEND,
		ASKFOR,
		TURN,
	}
	public enum ShareDialogMode
	{
		AUTOMATIC,
		NATIVE,
		WEB,
		FEED,
	}
}
namespace Facebook.Unity.Mobile
{
	/// <summary>
	/// These three methods take the raw message string, while the result handler below declares the
	/// same three names taking a ResultContainer.
	/// </summary>
	internal interface IMobileFacebookCallbackHandler : IFacebookCallbackHandler
	{
		void OnAppInviteComplete(string message);
		void OnFetchDeferredAppLinkComplete(string message);
		void OnRefreshCurrentAccessTokenComplete(string message);
	}
	/// <summary>
	/// It mirrors the callback handler's three methods, receiving a ResultContainer instead of a
	/// string.
	/// </summary>
	internal interface IMobileFacebookResultHandler : IFacebookResultHandler
	{
		void OnAppInviteComplete(ResultContainer resultContainer);
		void OnFetchDeferredAppLinkComplete(ResultContainer resultContainer);
		void OnRefreshCurrentAccessTokenComplete(ResultContainer resultContainer);
	}
}
namespace Facebook.Unity.Mobile.Android
{
	/// <summary>
	/// The generic overload returns a value from a call with no arguments; the void overload passes
	/// any arguments through params.
	/// </summary>
	internal interface IAndroidJavaClass
	{
		T CallStatic<T>(string methodName);
		void CallStatic(string methodName, params object[] args);
	}
}
