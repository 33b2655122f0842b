using UnityEngine;

/// <summary>
/// An abstraction layer for all the methods I could find
/// that need to be the same across partners. Any adjustments
/// to all implementers are centralized here.
/// </summary>
public interface IBanner
{
    void disable();

    /// <summary>
    /// The refresh interval is given in whole seconds; position picks the top or bottom of the
    /// screen.
    /// </summary>
    bool enable(int                     refresh_frequency_in_sec,
                AdSystemBannerPosition  position,
                string                  params_in);

    void hide();

    void next();

    void show();
}
