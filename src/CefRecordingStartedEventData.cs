/*
 * Recording-started event from the browser. The implicit conversion copies session id, MIME type,
 * the chunk interval in milliseconds and the maximum chunk size in bytes into
 * RecordingStartedEventData.
 */
using Cyriren.Platform.ViewStates;

namespace Cyriren.Platform.Cef;

internal class CefRecordingStartedEventData
{
    public string sessionId { get; set; }
    public string mimeType { get; set; }
    public double chunkIntervalMs { get; set; }
    public int maxChunkSizeBytes { get; set; }

    public static implicit operator RecordingStartedEventData(CefRecordingStartedEventData @event) => new()
    {
        SessionId = @event.sessionId,
        MimeType = @event.mimeType,
        ChunkIntervalMs = @event.chunkIntervalMs,
        MaxChunkSizeBytes = @event.maxChunkSizeBytes
    };
}
