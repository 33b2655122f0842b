/// <summary>
/// Records where a resource change came from, such as IAP, grabs, ads, missions or login. Invalid
/// is the zero default.
/// </summary>
public enum PlayerResourceSource
{
    Invalid,
    Bin,
    IAP,
    PrizeWheel,
    ClawBonus,
    SellClaw,
    SellPrize,
    ShopCurrencyPremium,
    ShopCurrencyPrimary,
    Grab,
    GrabRefund,
    ClawAttributeUpgrade,
    LevelUpReward,
    Tutorial,
    PlayerActivatedRegen,
    Facebook,
    Mission,
    Login,
    MissionSkip,
    Notifications,
    AdVideo,
    AdOfferWall,
    MysteryReward
}
