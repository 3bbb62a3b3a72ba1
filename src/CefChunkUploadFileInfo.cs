/*
 * Binds one chunk-upload file record from browser JSON and converts it implicitly into the
 * ChunkUploadFileInfo model used by the upload module.
 */
using Cyriren.Presentation.Platform.Modules.ChunkUploads;

namespace Cyriren.Platform.Cef;

internal class CefChunkUploadFileInfo
{
    public string id { get; set; } = "";
    public string status { get; set; } = "";
    public double createdAt { get; set; }
    public double updatedAt { get; set; }
    public object? sealedAt { get; set; } // double? nie serializuje sie
    public object? completedAt { get; set; } // double? nie serializuje sie
    public int chunkCount { get; set; }
    public int uploadedChunkCount { get; set; }
    public int pendingChunkCount { get; set; }
    public double progress { get; set; }
    public string targetUrl { get; set; } = "";
    public string? lastError { get; set; }
    public object? meta { get; set; }

    public static implicit operator ChunkUploadFileInfo(CefChunkUploadFileInfo cef) =>
        new(
            cef.id,
            Enum.Parse<ChunkUploadFileStatus>(cef.status, ignoreCase: true),
            (long)cef.createdAt,
            (long)cef.updatedAt,
            cef.sealedAt == null ? null : (long)Convert.ToDouble(cef.sealedAt),
            cef.completedAt == null ? null : (long)Convert.ToDouble(cef.completedAt),
            cef.chunkCount,
            cef.uploadedChunkCount,
            cef.pendingChunkCount,
            cef.progress,
            cef.targetUrl,
            cef.lastError,
            null
        );
}
