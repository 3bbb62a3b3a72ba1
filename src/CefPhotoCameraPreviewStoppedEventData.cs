/*
 * Camera preview-stopped event from the browser; the implicit conversion copies only the session
 * id into PhotoCameraPreviewStoppedEventData.
 */
using Cyriren.Platform.ViewStates;

namespace Cyriren.Platform.Cef;

internal class CefPhotoCameraPreviewStoppedEventData
{
    public string sessionId { get; set; }

    public static implicit operator PhotoCameraPreviewStoppedEventData(CefPhotoCameraPreviewStoppedEventData @event) => new()
    {
        SessionId = @event.sessionId
    };
}
