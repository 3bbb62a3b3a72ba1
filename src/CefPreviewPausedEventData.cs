/*
 * Preview-paused event; the implicit conversion copies the session id into
 * PhotoCameraPreviewPausedEventData.
 */
using Cyriren.Platform.ViewStates;

namespace Cyriren.Platform.Cef;

internal class CefPreviewPausedEventData
{
    public string sessionId { get; set; }

    public static implicit operator PhotoCameraPreviewPausedEventData(CefPreviewPausedEventData @event) => new()
    {
        SessionId = @event.sessionId
    };
}
