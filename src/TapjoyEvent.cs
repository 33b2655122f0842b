/// <summary>
/// A Tapjoy event's content, handed to ITapjoyEvent's callbacks.
/// </summary>
public class TapjoyEvent
{
}
