/// <summary>
/// Values rise from LogVerbose (0) to LogNone (4). UnitTestManager selects LogVerbose.
/// </summary>
public enum LogLevel
{
    LogVerbose,
    LogDebug,
    LogWarning,
    LogError,
    LogNone,
}
