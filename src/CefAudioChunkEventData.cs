/*
 * Audio chunk event as bound from browser JSON; the implicit conversion copies session id and size
 * into AudioChunkEventData.
 */
using Cyriren.Platform.ViewStates;

namespace Cyriren.Platform.Cef;

internal class CefAudioChunkEventData
{
    public string sessionId { get; set; }
    public long size { get; set; }

    public static implicit operator AudioChunkEventData(CefAudioChunkEventData @event) => new()
    {
        SessionId = @event.sessionId,
        Size = @event.size
    };
}
