/*
 * Shared vocabulary for the game: enums that name states, kinds and sources, small structs carried
 * with input and loot events or holding scaling inputs, and interfaces that let purchase, metrics,
 * sorting and weighting code work against abstractions. None of these types holds behaviour. They
 * only fix names and data shapes. The using directive supplies Dictionary and List for the
 * purchase, transaction and loot members.
 */
using System.Collections.Generic;

/// <summary>
/// Says how a loot item was acquired. LootEventData carries it in acquisition_type.
/// </summary>
public enum AcquisitionType
{
    ClawGrab,
    PrizeWheel,
    MissionReward,
    PowerRandomAcquisition,
    PowerTornado,
    PowerExplosion,
    PowerLightning,
    BoostMagnetClaw,
    MysteryReward
}

public enum AdSystemBannerPosition
{
    Bottom,
    Top
}

/// <summary>
/// NONE is the first member, so an AppType field left at its default value of 0 reads as NONE.
/// </summary>
public enum AppType
{
    NONE,
    DogRacer,
    HorseFrenzy,
    CoinDozer,
    CoinDozerPro,
    CoinDozerHalloween,
    CoinDozerHalloweenPro,
    CoinDozerSeasons,
    CoinDozerSeasonsPro,
    CoinDozerWorldTour,
    CoinDozerWorldTourPro,
    CookieDozer,
    CookieDozerPro,
    CookieDozerThanksgiving,
    FrogToss,
    Paplinko,
    PrizeClaw,
    PrizeClawSeasons,
    Songz,
    Moviez,
    Slotz,
    TermsOfService,
    PrivacyPolicy,
    PrizeClawTwo
}

public enum BoostActivationType
{
    Capsule,
    Shop,
    ClawBonus
}

/// <summary>
/// Invalid is the zero member here, as in CapsuleType and ClawBonusType, so an unset value reads as
/// Invalid.
/// </summary>
public enum BoostType
{
    Invalid,
    ResourceMultiplier,
    MagnetClaw,
    FastRope,
}

public enum CapsuleType
{
    Invalid,
    Claw,
    Boost,
    Resource,
    MysteryReward
}

public enum ClawBonusType
{
    Invalid,
    PlayerResourceRandom,
    BoostResourceMultiplier,
    BoostMagnetClaw,
    BoostFastRope,
    Random,
    PowerTornado,
    PowerSpawnUncommonLoot,
    PowerExplosion,
    PowerAcquisitionRandom,
    PowerLightning
}

public enum ClawState
{
    Idle,
    Opening,
    Closing,
    WaitingForRaise,
    WaitingForReturn,
    ObjectLostOnReturn
}

public enum CompareType
{
    Equal,
    GreaterThan,
    GreaterThanOrEqual,
    LessThan,
    LessThanOrEqual
}

public enum FeedPostType
{
    LevelUp,
    ClawMax,
    MachineUnlock,
    MachineComplete,
    Jackpot,
    LoginReward
}

public enum FlyoffDepth
{
    World,
    Screens,
    Popups
}

public interface IDifficultyRating
{
    float DifficultyRating { get; }
}

public interface IIAPSale
{
	string SaleName { get; }	
}

/// <summary>
/// Readiness is reported by Initialized, ReadyForPurchases and on_initialized_event. Purchase
/// outcomes arrive through the three purchase events.
/// </summary>
public interface IIAPPlatform
{
    void init();

    bool Initialized { get; }

    //Subscribe to these events:
    event System.Action on_initialized_event;
    event System.Action<IAPOffer> on_purchase_complete_event;
    event System.Action<string> on_purchase_failed_event;
    event System.Action<string> on_purchase_initiated_event;
    
    ITransactionInfo OngoingTransaction { get; }
    bool ReadyForPurchases { get; }
    
    /// <summary>
    /// make_purchase returns an ITransactionInfo whose Status reports Ongoing, Successful or
    /// Failed. extra_metrics has the same string-to-string shape as that object's
    /// AdditionalMetrics.
    /// </summary>
    ITransactionInfo make_purchase(IAPOffer offer, Dictionary<string, string> extra_metrics);
    void restore_transactions();
}

/// <summary>
/// Holds a snapshot of one touch: its start, current and stationary positions, the per-event and
/// total deltas, the touch id, and the GameObject touched.
/// </summary>
public struct InputEventData
{
    public UnityEngine.TouchPhase   Phase;
    public UnityEngine.Vector2      CurrentTouchPosition;
    public UnityEngine.Vector2      TouchStartPosition;
    public UnityEngine.Vector2      StationaryPosition;
    public UnityEngine.Vector2      StationaryDelta;
    public UnityEngine.Vector2      TouchDelta;
    public UnityEngine.Vector2      TotalTouchDelta;
    public int                      TouchID;
    public UnityEngine.GameObject   TouchedObject;
}

public enum InterstitialPlacement
{
    Debug,
    GameStart,
    Idle,
    MachineChanged,
    PrizeLineComplete,
    MachineComplete,
    ScreenMachineEnter,
    ScreenPrizeLines,
    ScreenClaws,
    ScreenMachineExit,
    ScreenShop,
    NotEnoughCoins,
	OnQuit,
}

/// <summary>
/// world_position and screen_position are nullable Vector3 values, so an event can leave either one
/// unset as null.
/// </summary>
public struct LootEventData
{
    public LootBase             loot;
    public List<RewardBase>     rewards;
    public AcquisitionType      acquisition_type;
    public UnityEngine.Vector3? world_position;
    public UnityEngine.Vector3? screen_position;
    public int                  grabs_elapsed;
}

public enum PowerActivationType
{
    Capsule,
    Shop,
    ClawBonus
}

/// <summary>
/// Holds the inputs for a level-scaled value: a base, a level multiplier and exponent, a value
/// range, and an integer ceiling multiple.
/// </summary>
public struct ScalingObjectiveData
{
    public float base_value;
    public float level_multipilier;
    public float level_exponent;
    public float value_range;
    public int ceiling_multiple;
}

/// <summary>
/// Has the same fields as ScalingObjectiveData, plus a difficulty rating and a value exponent.
/// </summary>
public struct ScalingRewardData
{
    public float difficulty_rating;
    public float base_value;
    public float level_multipilier;
    public float level_exponent;
    public float value_range;
    public float value_exponent;
    public int ceiling_multiple;
}

public enum TransactionResult
{
    Ongoing,
    Successful,
    Failed
}

public interface IMetricsAdapter
{
    void init(string advertising_id, bool new_player, bool test_mode);
    void set_user_id(string user_id);
    void track_event(MetricEventData event_data);
    
    bool can_send_event();
}

public interface IObjectiveSpecificMachine
{
    MachineType MachineType { get; }
}

public interface IObjectiveSpecificPrizeLine
{
    PrizeLineType PrizeLineType { get; }
}

/// <summary>
/// Adds an icon name to ISortable's display name, object name and sort weight.
/// </summary>
public interface IScrollViewData : ISortable
{
    string IconName { get; }
}

public interface ISortable
{
    string DisplayName { get; }
    string ObjectName { get; }
    int SortWeight { get; }
}

public interface ITransactionInfo
{
    Dictionary<string, string> AdditionalMetrics { get; }
    string Error { get; }
    IAPOffer Offer { get; }
	TransactionResult Status { get; }
}

public interface IUtilityObject
{
    float Utility { get; }
}

public interface IWeightedObject
{
    int Weight { get; }
}
