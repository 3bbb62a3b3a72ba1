/*
 * Video chunk event from the browser; the implicit conversion copies session id and size into
 * VideoChunkEventData.
 */
using Cyriren.Platform.ViewStates;

namespace Cyriren.Platform.Cef;

internal class CefVideoChunkEventData
{
    public string sessionId { get; set; }
    public int size { get; set; }

    public static implicit operator VideoChunkEventData(CefVideoChunkEventData @event) => new()
    {
        SessionId = @event.sessionId,
        Size = @event.size
    };
}
