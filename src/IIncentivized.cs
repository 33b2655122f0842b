/// <summary>
/// Caches and shows content by placement alias, with pause, unpause and quit hooks.
/// </summary>
public interface IIncentivized
{
    void cache(string placement_alias);

    void on_pause();

    void on_quit();

    void on_unpause();

    void show(string placement_alias);
}
