/// <summary>
/// PlayerLapsed00 to PlayerLapsed12 are thirteen consecutive values, 6 through 18, following the
/// two lapsing entries at 4 and 5.
/// </summary>
public enum NotificationType
{
    Invalid,
    CollectCurrencyLimited,
    CollectLoginReward,
    Sale,
    PlayerLapsingPrimary,
    PlayerLapsingSecondary,
    PlayerLapsed00,
    PlayerLapsed01,
    PlayerLapsed02,
    PlayerLapsed03,
    PlayerLapsed04,
    PlayerLapsed05,
    PlayerLapsed06,
    PlayerLapsed07,
    PlayerLapsed08,
    PlayerLapsed09,
    PlayerLapsed10,
    PlayerLapsed11,
    PlayerLapsed12
}
