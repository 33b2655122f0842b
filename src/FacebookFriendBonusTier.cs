/// <summary>
/// Four bonus tiers, named Zero through Three and valued 0 to 3.
/// </summary>
public enum FacebookFriendBonusTier
{
    Zero,
    One,
    Two,
    Three
}
