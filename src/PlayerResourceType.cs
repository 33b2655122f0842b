/// <summary>
/// Resource kinds: three currencies, XP and prize wheel spins. Invalid is 0.
/// </summary>
public enum PlayerResourceType
{
    Invalid,
    CurrencyLimited,
    CurrencyPrimary,
    CurrencyPremium,
    XP,
    PrizeWheelSpin
}
