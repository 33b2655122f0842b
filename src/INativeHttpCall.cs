/// <summary>
/// HTTP backend contract: connect starts a call, complete or complete_with_error fills the
/// response, and remove_native_call releases it.
/// </summary>
public interface INativeHttpCall
{
    void complete(HttpCallResponse response);
    void complete_with_error(HttpCallResponse response);
    void connect(HttpCallRequest request, HttpCallResponse response);
    int default_timeout();
    void remove_native_call(HttpCallResponse response);
}
