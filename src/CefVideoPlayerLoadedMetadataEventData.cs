/*
 * Video player metadata event from the browser. The implicit conversion copies the nullable
 * duration and the integer video width and height into VideoPlayerLoadedMetadataEventData.
 */
using Cyriren.Platform.ViewStates;

namespace Cyriren.Platform.Cef;

internal class CefVideoPlayerLoadedMetadataEventData
{
    public double? duration { get; set; }
    public int videoWidth { get; set; }
    public int videoHeight { get; set; }

    public static implicit operator VideoPlayerLoadedMetadataEventData(CefVideoPlayerLoadedMetadataEventData @event) =>
        new()
        {
            Duration = @event.duration,
            VideoWidth = @event.videoWidth,
            VideoHeight = @event.videoHeight
        };
}
