using Cyriren.Platform.ViewStates;

namespace Cyriren.Platform.Cef;

/// <summary>
/// Recording-stopped event from the browser; the implicit conversion copies session id, size and
/// MIME type into RecordingStoppedEventData.
/// </summary>
internal class CefRecordingStoppedEventData
{
    public string sessionId { get; set; }
    public int size { get; set; }
    public string mimeType { get; set; }

    public static implicit operator RecordingStoppedEventData(CefRecordingStoppedEventData @event) => new()
    {
        SessionId = @event.sessionId,
        Size = @event.size,
        MimeType = @event.mimeType
    };
}
