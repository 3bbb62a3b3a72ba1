/*
 * Upload-completed event; the implicit conversion copies the session id into
 * UploadCompletedEventData.
 */
using Cyriren.Platform.ViewStates;

namespace Cyriren.Platform.Cef;

internal class CefUploadCompletedEventData
{
    public string sessionId { get; set; }

    public static implicit operator UploadCompletedEventData(CefUploadCompletedEventData @event) =>
        new()
        {
            SessionId = @event.sessionId
        };
}
