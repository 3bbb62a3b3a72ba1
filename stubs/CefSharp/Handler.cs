// Part of the CefSharp stand-in (see CefSharp.cs): the handler base classes the platform overrides.
namespace CefSharp.Handler;

/// <summary>
/// Returns no resource request handler unless overridden, so requests get default handling.
/// </summary>
public class RequestHandler : IRequestHandler
{
    IResourceRequestHandler IRequestHandler.GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser,
        IFrame frame, IRequest request, bool isNavigation, bool isDownload, string requestInitiator,
        ref bool disableDefaultHandling)
    {
        return GetResourceRequestHandler(chromiumWebBrowser, browser, frame, request, isNavigation, isDownload,
            requestInitiator, ref disableDefaultHandling);
    }

    protected virtual IResourceRequestHandler GetResourceRequestHandler(IWebBrowser chromiumWebBrowser,
        IBrowser browser, IFrame frame, IRequest request, bool isNavigation, bool isDownload, string requestInitiator,
        ref bool disableDefaultHandling)
    {
        return null;
    }
}

/// <summary>
/// Returns no resource handler unless overridden, so the request goes to the network.
/// </summary>
public class ResourceRequestHandler : IResourceRequestHandler
{
    IResourceHandler IResourceRequestHandler.GetResourceHandler(IWebBrowser chromiumWebBrowser, IBrowser browser,
        IFrame frame, IRequest request)
    {
        return GetResourceHandler(chromiumWebBrowser, browser, frame, request);
    }

    protected virtual IResourceHandler GetResourceHandler(IWebBrowser chromiumWebBrowser, IBrowser browser,
        IFrame frame, IRequest request)
    {
        return null;
    }
}
