/// <summary>
/// Stages of a machine excitement animation. Invalid is the zero default.
/// </summary>
public enum MachineExcitementAnimationType  
{
    Invalid,
    ExcitementBuildUp,
    CelebrationStarting,
    CelebrationEnding,
    Celebration
}
