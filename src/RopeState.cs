/// <summary>
/// Rope movement and waiting states. Idle is explicitly 0, so it is the default.
/// </summary>
public enum RopeState
{
    Idle = 0,
    Entering,
    Exiting,
    Raising,
    Lowering,
    Moving,
    ReturningToBin,
    ResolvingMovement,
    WaitingAtBottom,
    WaitingAtTop,
    WaitingAtBin,
    Wiggling,
    CenteringOnObject
}
