/// <summary>
/// Ten prize slots take 1 to 10, the claw takes 11, premium currency takes 12, and three
/// limited-currency slots take 13 to 15.
/// </summary>
public enum PrizeWheelSlotType
{
    Invalid,
    PrizeOne = 1,
    PrizeTwo = 2,
    PrizeThree = 3,
    PrizeFour = 4,
    PrizeFive = 5,
    PrizeSix = 6,
    PrizeSeven = 7,
    PrizeEight = 8,
    PrizeNine = 9,
    PrizeTen = 10,
    Claw = 11,
    CurrencyPremium = 12,
    CurrencyLimited00 = 13,
    CurrencyLimited01 = 14,
    CurrencyLimited02 = 15,
}
