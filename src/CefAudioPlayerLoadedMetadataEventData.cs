/*
 * Audio player metadata event from the browser; the implicit conversion passes duration through,
 * keeping it null when absent.
 */
using Cyriren.Platform.ViewStates;

namespace Cyriren.Platform.Cef;

internal class CefAudioPlayerLoadedMetadataEventData
{
    public double? duration { get; set; }

    public static implicit operator AudioPlayerLoadedMetadataEventData(CefAudioPlayerLoadedMetadataEventData @event) =>
        new()
        {
            Duration = @event.duration
        };
}
