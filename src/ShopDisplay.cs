/// <summary>
/// Names the boosts view, two currency views and the main shop view. Boosts is 0.
/// </summary>
public enum ShopDisplay
{
    Boosts,
    CurrencyLimited,
    CurrencyPremium,
    Main
}
