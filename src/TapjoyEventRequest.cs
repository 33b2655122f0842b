/// <summary>
/// An action that Tapjoy event content asks for, handed to ITapjoyEvent.DidRequestAction.
/// </summary>
public class TapjoyEventRequest
{
}
