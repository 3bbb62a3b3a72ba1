/*
 * Registers the CEF platform's services and HTTP clients, and routes attachment requests made
 * inside the embedded browser to local handlers. The request handler picks a resource request
 * handler by URL prefix. The upload path reads the posted file from disk, stores it through
 * IFileStorageService and answers with its id as JSON. The remove path reads that JSON back and
 * deletes by id. Both answer asynchronously: ProcessRequestAsync returns ContinueAsync, and a task
 * continuation sets the response fields before calling callback.Continue.
 */
using System.Net;
using CefSharp;
using CefSharp.Handler;
using Microsoft.Extensions.DependencyInjection;
using Cyriren.Presentation;
using Cyriren.Presentation.Services;

namespace Cyriren.Platform.Cef;

internal class PlatformModule : Module
{
    /// <summary>
    /// Static, so every handler built for the Host client shares one cookie jar, and cookies
    /// outlive the factory's handler rotation.
    /// </summary>
    private static readonly CookieContainer _cookieContainer = new();

    public override void ConfigureServices(IServiceCollection services)
    {
        services.AddSingleton<IMainThreadDispatcher, MainThreadDispatcher>();
        services.AddSingleton<IFileStorageService, DummyFileStorageService>();
        services.AddSingleton<IPageCloseDialog, CefPageCloseDialog>();

        // Registers IHttpClientFactory, which the transient HttpClient registration below
        // resolves.
        services.AddHttpClient();

        // The base address is read each time a Host client is created, so
        // Application.Current.HostBaseAddress must be set before the first one.
        services
            .AddHttpClient("Host", x => { x.BaseAddress = Presentation.Elements.Application.Current.HostBaseAddress; })
            .ConfigurePrimaryHttpMessageHandler(() => new HttpClientHandler
            {
                UseDefaultCredentials = true,
                UseCookies = true,
                CookieContainer = _cookieContainer,
            });

        services.AddTransient(sp => sp.GetService<IHttpClientFactory>().CreateClient("Host"));
    }
}

internal class CyrirenRequestHandler : RequestHandler
{
    protected override IResourceRequestHandler GetResourceRequestHandler(IWebBrowser chromiumWebBrowser,
        IBrowser browser, IFrame frame, IRequest request, bool isNavigation, bool isDownload, string requestInitiator,
        ref bool disableDefaultHandling)
    {
        // These are prefix matches, so query strings or extra path segments after either prefix
        // still reach these handlers; every other request gets default handling.
        if (request.Url.StartsWith("https://app.example/attachments/upload"))
        {
            return new AttachmentUploadHandler();
        }
        else if (request.Url.StartsWith("https://app.example/attachments/remove"))
        {
            return new AttachmentRemoveHandler();
        }

        return base.GetResourceRequestHandler(chromiumWebBrowser, browser, frame, request, isNavigation, isDownload,
            requestInitiator, ref disableDefaultHandling);
    }

    private class AttachmentUploadHandler : ResourceRequestHandler
    {
        protected override IResourceHandler GetResourceHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame,
            IRequest request)
        {
            return new AttachmentUploadResourceHandler();
        }

        private class AttachmentUploadResourceHandler : ResourceHandler
        {
            public override CefReturnValue ProcessRequestAsync(IRequest request, ICallback callback)
            {
                // Only the first file-type post element is used; any others are ignored.
                var postData = request.PostData.Elements
                    .FirstOrDefault(x => x.Type == PostDataElementType.File);

                if (postData is null || postData.File.IsNullOrEmpty())
                {
                    // Cancel aborts the request at once rather than answering with an error
                    // status.
                    return CefReturnValue.Cancel;
                }

                // The continuation fills StatusCode, MimeType and Stream before calling
                // callback.Continue, because CEF reads the response only after that call.
                CopyFile(postData.File).ContinueWith(x =>
                {
                    if (x.IsCanceled)
                    {
                        callback.Cancel();
                    }
                    else if (x.IsFaulted)
                    {
                        // A fault while reading or uploading becomes a 500 with
                        // CefErrorCode.Failed.
                        StatusCode = (int)HttpStatusCode.InternalServerError;
                        ErrorCode = CefErrorCode.Failed;

                        callback.Continue();
                    }
                    else
                    {
                        MimeType = "application/json";
                        StatusCode = (int)HttpStatusCode.OK;

                        var stream = new MemoryStream();
                        // The lowercase property gives a body of the form {"id": <guid>}, which is
                        // the key the remove handler expects back.
                        System.Text.Json.JsonSerializer.Serialize(stream, x.Result);
                        // Rewind so the response is read from the start.
                        stream.Position = 0;

                        Stream = stream;

                        callback.Continue();
                    }
                });

                return CefReturnValue.ContinueAsync;
            }

            private async Task<FileAttachment> CopyFile(string file)
            {
                var fileStorage = Service<IFileStorageService>.GetInstance();

                // The file is read whole into memory and stored under its bare name, without the
                // directory.
                var fileName = Path.GetFileName(file);
                var buffer = await File.ReadAllBytesAsync(file);
                var id = await fileStorage.Upload(fileName, buffer);

                return new FileAttachment { id = id };
            }

            public AttachmentUploadResourceHandler()
                : base()
            {
            }
        }

        private class FileAttachment
        {
            public Guid id { get; set; }
        }
    }

    private class AttachmentRemoveHandler : ResourceRequestHandler
    {
        protected override IResourceHandler GetResourceHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame,
            IRequest request)
        {
            return new AttachmentRemoveResourceHandler();
        }

        private class AttachmentRemoveResourceHandler : ResourceHandler
        {
            public override CefReturnValue ProcessRequestAsync(IRequest request, ICallback callback)
            {
                // Expects the first post element to hold the JSON body that upload produced; the
                // continuation answers 200 on any outcome of RemoveFile.
                RemoveFile(request.PostData.Elements[0].Bytes).ContinueWith(_ =>
                {
                    StatusCode = (int)HttpStatusCode.OK;
                    callback.Continue();
                });

                return CefReturnValue.ContinueAsync;
            }

            private Task RemoveFile(byte[] bytes)
            {
                using var stream = new MemoryStream(bytes);
                stream.Position = 0;

                var model = System.Text.Json.JsonSerializer.Deserialize<FileAttachment>(stream);

                return Service<IFileStorageService>.GetInstance().Delete(model.id);
            }

            public AttachmentRemoveResourceHandler()
                : base()
            {
            }
        }

        private class FileAttachment
        {
            public Guid id { get; set; }
        }
    }
}
