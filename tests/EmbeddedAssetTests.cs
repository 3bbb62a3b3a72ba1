/*
 * Checks that the embedded-asset factory returns no handler for another origin, or for a
 * same-origin path that has no embedded resource.
 */
using CefSharp;
using Xunit;

namespace Cyriren.Platform.Cef.Tests;

public class EmbeddedAssetTests
{
    private record Request(string Url, IPostData PostData) : IRequest;

    [Theory]
    [InlineData("https://other.example/app/main.js")]
    [InlineData("https://app.example/app/main.js")]
    public void RequestOutsideOriginOrForMissingResource_GetsNoHandler(string url)
    {
        ISchemeHandlerFactory factory = new EmbeddedAssetSchemeHandlerFactory(new Uri("https://app.example/index.html"));

        Assert.Null(factory.Create(null, null, "https", new Request(url, null)));
    }
}
