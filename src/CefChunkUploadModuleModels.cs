/*
 * Turns chunk-upload module events from the browser into calls on an IChunkUploadEventSink. The
 * DTOs mirror the JSON shapes. Nested object fields are bound in a second step with the shared
 * binder from ComponentEventParser, because they arrive untyped. Handle dispatches on the event
 * type string. File records go through CefChunkUploadFileInfo's implicit operator and then ToModel
 * or ToModelList before they reach the sink.
 */
using System.Collections.Generic;
using Cyriren.Presentation.Elements;
using Cyriren.Presentation.Platform.Modules.ChunkUploads;
using CefSharp.ModelBinding;

namespace Cyriren.Platform.Cef;

/// <summary>
/// Mapowanie JSON → C# modele
/// </summary>
internal class CefChunkUploadsFileChangedPayload
{
    /// <summary>
    /// Untyped; Handle binds it to CefChunkUploadFileInfo.
    /// </summary>
    public object? file { get; set; }
}

internal class CefChunkUploadsFileRemovedPayload
{
    public string fileId { get; set; } = "";
}

internal class CefChunkUploadsSnapshotData
{
    /// <summary>
    /// Untyped; bound to a CefChunkUploadFileInfo array.
    /// </summary>
    public object? files { get; set; }
}

internal class CefChunkUploadsResponsePayload
{
    public string requestId { get; set; } = "";
    public string requestType { get; set; } = "";
    public object? data { get; set; }
}

internal class CefChunkUploadsErrorDetail
{
    public string code { get; set; } = "";
    public string? message { get; set; }
}

internal class CefChunkUploadsErrorPayload
{
    public string? requestId { get; set; }
    public string? requestType { get; set; }
    public string? fileId { get; set; }
    /// <summary>
    /// Bound to CefChunkUploadsErrorDetail when present.
    /// </summary>
    public object? error { get; set; }
}

/// <summary>
/// Parser: CefModuleEvent → wywołanie IChunkUploadEventSink 
/// </summary>
internal static class CefChunkUploadModuleEventParser
{
    private static readonly IBinder Binder = ComponentEventParser.Binder;

    public static void Handle(CefModuleEvent ev, IChunkUploadEventSink service)
    {
        // Events without a payload are dropped before any binding.
        if (ev.payload == null) return;

        // Type strings not listed here fall through and are ignored.
        switch (ev.type)
        {
            case "Response":
            {
                var resp = (CefChunkUploadsResponsePayload)Binder.Bind(ev.payload, typeof(CefChunkUploadsResponsePayload));
                // Stays null when the response carries no data, so the sink receives null rather
                // than an empty list.
                List<ChunkUploadFileInfo>? dataCef = null;
                if (resp.data != null)
                {
                    var snap = (CefChunkUploadsSnapshotData)Binder.Bind(resp.data, typeof(CefChunkUploadsSnapshotData));
                    // Two binding levels: data becomes the snapshot, then files becomes the array,
                    // and each element converts through the implicit operator.
                    dataCef = [.. ((CefChunkUploadFileInfo[])Binder.Bind(snap.files, typeof(CefChunkUploadFileInfo[])))
                        .Select(f => (ChunkUploadFileInfo)f)];
                }
                service.HandleResponse(resp.requestType, dataCef?.ToModelList());
                break;
            }
            case "FileChanged":
            {
                var payload = (CefChunkUploadsFileChangedPayload)Binder.Bind(ev.payload, typeof(CefChunkUploadsFileChangedPayload));
                var fileInfoDto = (CefChunkUploadFileInfo)Binder.Bind(payload.file, typeof(CefChunkUploadFileInfo));
                ChunkUploadFileInfo fileInfo = fileInfoDto;
                service.HandleFileChanged(fileInfo.ToModel());
                break;
            }
            case "FileRemoved":
            {
                var payload = (CefChunkUploadsFileRemovedPayload)Binder.Bind(ev.payload, typeof(CefChunkUploadsFileRemovedPayload));
                service.HandleFileRemoved(payload.fileId);
                break;
            }
            case "Error":
            {
                var errPayload = (CefChunkUploadsErrorPayload)Binder.Bind(ev.payload, typeof(CefChunkUploadsErrorPayload));
                // A missing error object yields code "Unknown" with a null message, so the sink is
                // still notified.
                var err = errPayload.error != null
                    ? (CefChunkUploadsErrorDetail)Binder.Bind(errPayload.error, typeof(CefChunkUploadsErrorDetail))
                    : new CefChunkUploadsErrorDetail { code = "Unknown" };

                // fileId may be null for errors not tied to a file.
                service.HandleError(new ChunkUploadError(err.code, err.message, errPayload.fileId));
                break;
            }
        }
    }
}
