// Stand-in for CefSharp (Chromium for .NET), which is not served here. It holds only what the
// platform calls. No Chromium is embedded: nothing is rendered and no script runs; request and
// resource handlers are reached through the interfaces the browser would call.
using System.Runtime.CompilerServices;

namespace CefSharp;

public interface IWebBrowser
{
}

public interface IBrowser
{
}

public interface IFrame
{
}

public interface IRequest
{
    string Url { get; }
    IPostData PostData { get; }
}

public interface IPostData
{
    IList<IPostDataElement> Elements { get; }
}

public interface IPostDataElement
{
    PostDataElementType Type { get; }
    string File { get; }
    byte[] Bytes { get; }
}

public enum PostDataElementType
{
    Empty,
    Bytes,
    File
}

public interface ICallback
{
    void Continue();
    void Cancel();
}

public enum CefReturnValue
{
    Cancel,
    Continue,
    ContinueAsync
}

public enum CefErrorCode
{
    None = 0,
    Failed = -2
}

/// <summary>
/// The browser asks a handler to process the request; it answers at once (Continue or Cancel) or
/// later through the callback (ContinueAsync).
/// </summary>
public interface IResourceHandler
{
    CefReturnValue ProcessRequestAsync(IRequest request, ICallback callback);
}

public interface IResourceRequestHandler
{
    IResourceHandler GetResourceHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request);
}

public interface IRequestHandler
{
    IResourceRequestHandler GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame,
        IRequest request, bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling);
}

public interface ISchemeHandlerFactory
{
    IResourceHandler Create(IBrowser browser, IFrame frame, string schemeName, IRequest request);
}

/// <summary>
/// A response: status, mime type and body stream, set before the callback continues.
/// </summary>
public class ResourceHandler : IResourceHandler
{
    public string MimeType { get; set; } = "text/html";
    public Stream Stream { get; set; }
    public int StatusCode { get; set; } = 200;
    public CefErrorCode ErrorCode { get; set; }

    /// <summary>
    /// With no browser to release it, the handler keeps the stream whatever autoDisposeStream says.
    /// </summary>
    public static ResourceHandler FromStream(Stream stream, string mimeType, bool autoDisposeStream)
    {
        return new ResourceHandler { Stream = stream, MimeType = mimeType };
    }

    /// <summary>
    /// The response set so far is complete, so the request continues at once.
    /// </summary>
    public virtual CefReturnValue ProcessRequestAsync(IRequest request, ICallback callback)
    {
        return CefReturnValue.Continue;
    }
}

public class CefCustomScheme
{
    public string SchemeName { get; set; }
    public string DomainName { get; set; }
    public ISchemeHandlerFactory SchemeHandlerFactory { get; set; }
}

public abstract class CefSettingsBase
{
    private readonly List<CefCustomScheme> _schemes = new();

    public string Locale { get; set; }

    public void RegisterScheme(CefCustomScheme scheme)
    {
        _schemes.Add(scheme);
    }
}

public static class Cef
{
    /// <summary>
    /// There is no Chromium to start: the settings are accepted as they are.
    /// </summary>
    public static bool Initialize(CefSettingsBase settings, bool performDependencyCheck)
    {
        return settings is not null;
    }
}

public class JavascriptResponse
{
    public bool Success { get; set; }
    public object Result { get; set; }
    public string Message { get; set; }
}

public static class WebBrowserExtensions
{
    private static readonly ConditionalWeakTable<IWebBrowser, Dictionary<string, ResourceHandler>> ResourceHandlers = new();

    /// <summary>
    /// Keeps the handler that would answer the url; with no page loading, nothing asks for it.
    /// </summary>
    public static void RegisterResourceHandler(this IWebBrowser browser, string url, Stream stream, string mimeType,
        bool oneTimeUse = false)
    {
        ResourceHandlers.GetOrCreateValue(browser)[url] = ResourceHandler.FromStream(stream, mimeType, true);
    }

    /// <summary>
    /// No script engine is embedded, so every evaluation is unsuccessful.
    /// </summary>
    public static Task<JavascriptResponse> EvaluateScriptAsync(this IWebBrowser browser, string script)
    {
        return Task.FromResult(new JavascriptResponse
        {
            Success = false,
            Message = "The CefSharp stand-in runs no script: " + script
        });
    }
}
