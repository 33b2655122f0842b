/// <summary>
/// A single hook, apply_mission_source_type, that takes no arguments and returns nothing.
/// </summary>
public interface IMissionSource
{
    void apply_mission_source_type();
}
