/*
 * Stream error event from the browser; the implicit conversion copies session id and message into
 * StreamErrorEventData.
 */
using Cyriren.Platform.ViewStates;

namespace Cyriren.Platform.Cef;

internal class CefStreamErrorEventData
{
    public string sessionId { get; set; }
    public string message { get; set; }

    public static implicit operator StreamErrorEventData(CefStreamErrorEventData @event) => new()
    {
        SessionId = @event.sessionId,
        Message = @event.message
    };
}
