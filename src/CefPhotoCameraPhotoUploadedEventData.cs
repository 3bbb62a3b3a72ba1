/*
 * Photo-uploaded event from the browser camera. The implicit conversion copies session id, width,
 * height, size, MIME type and file id, one to one, into PhotoCameraPhotoUploadedEventData.
 */
using Cyriren.Platform.ViewStates;

namespace Cyriren.Platform.Cef;

internal class CefPhotoCameraPhotoUploadedEventData
{
    public string sessionId { get; set; }
    public int width { get; set; }
    public int height { get; set; }
    public int size { get; set; }
    public string mimeType { get; set; }
    public string fileId { get; set; }

    public static implicit operator PhotoCameraPhotoUploadedEventData(CefPhotoCameraPhotoUploadedEventData @event) =>
        new()
        {
            SessionId = @event.sessionId,
            Width = @event.width,
            Height = @event.height,
            Size = @event.size,
            MimeType = @event.mimeType,
            FileId = @event.fileId
        };
}
