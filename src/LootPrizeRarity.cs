/// <summary>
/// Rarities One to Five take the values 1 to 5, and Invalid is 0.
/// </summary>
public enum LootPrizeRarity
{
    Invalid,
    One,
    Two,
    Three,
    Four,
    Five
}
