/*
 * Recording-paused event; the implicit conversion copies the session id into
 * RecordingPausedEventData.
 */
using Cyriren.Platform.ViewStates;

namespace Cyriren.Platform.Cef;

internal class CefRecordingPausedEventData
{
    public string sessionId { get; set; }

    public static implicit operator RecordingPausedEventData(CefRecordingPausedEventData @event) => new()
    {
        SessionId = @event.sessionId
    };
}
