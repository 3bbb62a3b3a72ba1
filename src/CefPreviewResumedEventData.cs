/*
 * Preview-resumed event; the implicit conversion copies the session id into
 * PhotoCameraPreviewResumedEventData.
 */
using Cyriren.Platform.ViewStates;

namespace Cyriren.Platform.Cef;

internal class CefPreviewResumedEventData
{
    public string sessionId { get; set; }

    public static implicit operator PhotoCameraPreviewResumedEventData(CefPreviewResumedEventData @event) =>
        new()
        {
            SessionId = @event.sessionId
        };
}
