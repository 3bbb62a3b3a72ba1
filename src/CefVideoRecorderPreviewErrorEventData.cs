/*
 * Video recorder preview error from the browser; the implicit conversion copies only the message
 * into VideoRecorderPreviewErrorEventData.
 */
using Cyriren.Platform.ViewStates;

namespace Cyriren.Platform.Cef;

internal class CefVideoRecorderPreviewErrorEventData
{
    public string message { get; set; }

    public static implicit operator VideoRecorderPreviewErrorEventData(
        CefVideoRecorderPreviewErrorEventData @event
    ) => new()
    {
        Message = @event.message
    };
}
