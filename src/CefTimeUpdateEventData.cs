/*
 * Playback time update from the browser; current time passes through, and duration stays null when
 * absent.
 */
using Cyriren.Platform.ViewStates;

namespace Cyriren.Platform.Cef;

internal class CefTimeUpdateEventData
{
    public double currentTime { get; set; }
    public double? duration { get; set; }

    public static implicit operator TimeUpdateEventData(CefTimeUpdateEventData @event) => new()
    {
        CurrentTime = @event.currentTime,
        Duration = @event.duration
    };
}
