/*
 * Answers CefSharp scheme requests with files embedded in this assembly. Create maps the request
 * path to a manifest resource name and picks a MIME type from its extension.
 */
using CefSharp;

namespace Cyriren.Platform.Cef;

internal sealed class EmbeddedAssetSchemeHandlerFactory(Uri host) : ISchemeHandlerFactory
{
    private readonly Uri _origin = new(host, "/");

    public IResourceHandler? Create(
        IBrowser? browser, 
        IFrame? frame, 
        string? schemeName, 
        IRequest? request
    ) {
        Uri url = new(request.Url);
        if (!_origin.IsBaseOf(url))
        {
            return null;
        }

        // The path is decoded and prefixed, so /js/app.js becomes "static/js/app.js".
        var name = "static" + Uri.UnescapeDataString(url.AbsolutePath);
        var stream = typeof(EmbeddedAssetSchemeHandlerFactory).Assembly.GetManifestResourceStream(name);
        if (stream == null)
        {
            return null;
        }

        // Unlisted extensions fall back to application/octet-stream.
        var mimeType = Path.GetExtension(name) switch
        {
            ".mjs" or ".js" => "text/javascript",
            ".css" => "text/css",
            ".wasm" => "application/wasm",
            ".ttf" => "font/ttf",
            ".icc" => "application/vnd.iccprofile",
            _ => "application/octet-stream"
        };
        
        // true hands ownership of the stream to the handler, which disposes it.
        return ResourceHandler.FromStream(stream, mimeType, true);
    }
}
