/// <summary>
/// Holds the four assistance counters and stores each one as an int under the caller's key joined
/// to a fixed suffix. For a key K, the grab count is stored at K + "::GrabCount".
/// </summary>
public class MissionAssistanceData
{
    private const string GRAB_COUNT_SAVE_KEY = "::GrabCount";
    private const string GRAB_THRESHOLD_SAVE_KEY = "::GrabThreshold";
    private const string SPAWN_COUNT_SAVE_KEY = "::SpawnCount";
    private const string SPAWN_MAX_SAVE_KEY = "::SpawnMax";
    public int GrabThreshold;
    public int GrabCount;
    public int SpawnCount;
    public int SpawnMax;

    public void load(string save_key)
    {
        // Keys that are missing load as 0. With SpawnMax at 0, MissionAssistance.on_setup
        // subscribes to nothing.
        GrabThreshold = SaveSystem.get_int(save_key + GRAB_THRESHOLD_SAVE_KEY, 0);
        GrabCount = SaveSystem.get_int(save_key + GRAB_COUNT_SAVE_KEY, 0);
        SpawnCount = SaveSystem.get_int(save_key + SPAWN_COUNT_SAVE_KEY, 0);
        SpawnMax = SaveSystem.get_int(save_key + SPAWN_MAX_SAVE_KEY, 0);
    }

    public void save(string save_key)
    {
        SaveSystem.set_int(save_key + GRAB_THRESHOLD_SAVE_KEY, GrabThreshold);
        SaveSystem.set_int(save_key + GRAB_COUNT_SAVE_KEY, GrabCount);
        SaveSystem.set_int(save_key + SPAWN_COUNT_SAVE_KEY, SpawnCount);
        SaveSystem.set_int(save_key + SPAWN_MAX_SAVE_KEY, SpawnMax);
    }
}
