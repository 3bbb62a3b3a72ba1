/*
 * Recording error event from the browser; the implicit conversion copies session id and message
 * into RecordingErrorEventData.
 */
using Cyriren.Platform.ViewStates;

namespace Cyriren.Platform.Cef;

internal class CefRecordingErrorEventData
{
    public string sessionId { get; set; }
    public string message { get; set; }

    public static implicit operator RecordingErrorEventData(CefRecordingErrorEventData @event) => new()
    {
        SessionId = @event.sessionId,
        Message = @event.message
    };
}
