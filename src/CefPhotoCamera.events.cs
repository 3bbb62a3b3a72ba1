/*
 * Holds a photo-capture event payload with lowercase property names and converts it implicitly
 * into PhotoCameraCapturedEventData by copying each of the five fields one-to-one.
 */
using CefSharp;
using Cyriren.Platform.ViewStates;

namespace Cyriren.Platform.Cef
{
    internal class CefPhotoCameraCapturedEventData
    {
        public string sessionId { get; set; }
        public int width { get; set; }
        public int height { get; set; }
        public int size { get; set; }
        public string mimeType { get; set; }

        public static implicit operator PhotoCameraCapturedEventData(CefPhotoCameraCapturedEventData @event) =>
            new PhotoCameraCapturedEventData
            {
                SessionId = @event.sessionId,
                Width = @event.width,
                Height = @event.height,
                Size = @event.size,
                MimeType = @event.mimeType,
            };
    }
}
