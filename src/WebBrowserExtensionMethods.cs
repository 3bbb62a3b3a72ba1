/*
 * Serves files embedded under the assembly's wwwroot folder to a CEF browser, at the host plus the
 * same relative URL.
 */
using System.IO;
using System.Reflection;
using CefSharp;

namespace Cyriren.Platform.Cef;

internal static class WebBrowserExtensionMethods
{
    public static void RegisterEmbeddedResourceHandler(this IWebBrowser browser, string host, string url,
        string mimeType)
    {
        browser.RegisterResourceHandler(host + url, GetStreamResource(url), mimeType,
            true);
    }

    private static Stream GetStreamResource(string name)
    {
        // Slashes become dots to match manifest names; "/js/app.js" yields
        // "Cyriren.Platform.Cef.wwwroot.js.app.js".
        name = name.TrimStart('/').Replace("/", ".");

        // GetManifestResourceStream returns null when no resource has that name, and that null is
        // passed on to RegisterResourceHandler.
        return Assembly.GetExecutingAssembly()
            .GetManifestResourceStream($"Cyriren.Platform.Cef.wwwroot.{name}");
    }
}
