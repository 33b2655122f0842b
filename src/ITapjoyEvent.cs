/// <summary>
/// Callbacks over a TapjoyEvent's lifecycle: send success or failure, content readiness with an
/// integer status, appearing, disappearing and requested actions.
/// </summary>
public interface ITapjoyEvent
{
    void ContentDidAppear(TapjoyEvent tapjoyEvent);
    void ContentDidDisappear(TapjoyEvent tapjoyEvent);
    void ContentIsReady(TapjoyEvent tapjoyEvent, int status);
    void DidRequestAction(TapjoyEvent tapjoyEvent, TapjoyEventRequest tapjoyEventRequest);
    void SendEventFailed(TapjoyEvent tapjoyEvent, string error);
    void SendEventSucceeded(TapjoyEvent tapjoyEvent, bool contentIsAvailable);
}
