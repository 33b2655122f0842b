/// <summary>
/// OFFERWALL is 0; members are numbered by position.
/// </summary>
public enum TapjoyViewType
{
    /// <summary>
    /// Offer Wall in full screen.
    /// </summary>
    OFFERWALL,

    /// <summary>
    /// Video Ad Unit (needed to be cached prior).
    /// </summary>
    FULL_SCREEN_AD,

    /// <summary>
    /// Cached Video Ad Unit HTML as opposed to VAST/Rich-Media
    /// </summary>
    VIDEO_AD
};
