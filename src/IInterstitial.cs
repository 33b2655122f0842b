/// <summary>
/// Interstitial contract that UpsightAdapter implements: cache and show by placement alias, plus
/// lifecycle hooks.
/// </summary>
public interface IInterstitial
{
    void cache(string placement_alias);

    void on_pause();

    void on_quit();

    void on_unpause();

    void show(string placement_alias);
}
