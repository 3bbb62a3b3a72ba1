/*
 * Drives the attachment handling the way the browser would. Each test builds a request with post
 * data, asks CyrirenRequestHandler for a resource handler, runs ProcessRequestAsync with a
 * callback, and then reads the ResourceHandler's status, mime type and body. The host is built
 * with a startup that registers RecordingStorage as IFileStorageService, and the tests expect the
 * handler's uploads and deletes to arrive there. xUnit makes a new instance of the class for each
 * test, so each test gets its own host, storage and temp file.
 */
using System.Net;
using System.Text;
using System.Text.Json;
using CefSharp;
using Cyriren.Presentation.Elements;
using Cyriren.Presentation.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Xunit;

namespace Cyriren.Platform.Cef.Tests;

public class AttachmentTests : IDisposable
{
    private record Request(string Url, IPostData PostData) : IRequest;

    private record PostData(IList<IPostDataElement> Elements) : IPostData;

    private record Element(PostDataElementType Type, string File, byte[] Bytes) : IPostDataElement;

    /// <summary>
    /// Continued becomes true on Continue and false on Cancel. SetResult throws if it is called a
    /// second time, so a handler that both continued and cancelled would make the test fail.
    /// </summary>
    private class Callback : ICallback
    {
        public TaskCompletionSource<bool> Continued { get; } = new();

        public void Continue() => Continued.SetResult(true);

        public void Cancel() => Continued.SetResult(false);
    }

    /// <summary>
    /// The application's own storage: keeps what it is handed.
    /// </summary>
    public class RecordingStorage : IFileStorageService
    {
        /// <summary>
        /// Every upload gets this one id back, so the JSON answer can be compared against it.
        /// </summary>
        public Guid Id { get; } = Guid.NewGuid();
        public List<(string FileName, byte[] Buffer)> Uploads { get; } = new();
        public List<Guid> Deletes { get; } = new();

        public Task<Guid> Upload(string fileName, byte[] buffer)
        {
            Uploads.Add((fileName, buffer));
            return Task.FromResult(Id);
        }

        public Task Delete(Guid id)
        {
            Deletes.Add(id);
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// IFileStorageService is mapped through a factory to the one RecordingStorage singleton, so
    /// Storage sees the same instance the handler used. Registering RecordingStorage directly as
    /// the interface's implementation would create a second, separate instance.
    /// </summary>
    public class StorageStartup
    {
        public void ConfigureServices(IServiceCollection services)
        {
            services.AddSingleton<RecordingStorage>();
            services.AddSingleton<IFileStorageService>(sp => sp.GetRequiredService<RecordingStorage>());
        }
    }

    private readonly IHost _host = Host.CreateDefaultBuilder()
        .ConfigureApplication(new Application { HostBaseAddress = new Uri("https://app.example/") },
            builder => builder.UseStartup<StorageStartup>())
        .Build();

    /// <summary>
    /// GetTempFileName creates an empty file on disk; Dispose deletes it again.
    /// </summary>
    private readonly string _file = Path.GetTempFileName();

    private RecordingStorage Storage => _host.Services.GetRequiredService<RecordingStorage>();

    public void Dispose()
    {
        _host.Dispose();
        File.Delete(_file);
    }

    /// <summary>
    /// The cast is needed because the base class implements GetResourceRequestHandler explicitly
    /// and its virtual overload is protected. Browser, frame and initiator are passed as null.
    /// </summary>
    private static IResourceHandler GetHandler(IRequest request)
    {
        var disableDefaultHandling = false;
        var resourceRequestHandler = ((IRequestHandler)new CyrirenRequestHandler()).GetResourceRequestHandler(
            null, null, null, request, false, false, null, ref disableDefaultHandling);

        // When no resource request handler is returned for the url, the result is null;
        // OtherUrl_GetsNoHandler relies on this.
        return resourceRequestHandler?.GetResourceHandler(null, null, null, request);
    }

    /// <summary>
    /// Expects the answer to come later through the callback, so ContinueAsync must be returned
    /// first, and then Continue must follow within ten seconds. The cast exposes the response's
    /// status, mime type and stream.
    /// </summary>
    private static async Task<ResourceHandler> Process(string url, Element element)
    {
        var request = new Request(url, new PostData([element]));
        var handler = GetHandler(request);
        var callback = new Callback();

        Assert.Equal(CefReturnValue.ContinueAsync, handler.ProcessRequestAsync(request, callback));
        Assert.True(await callback.Continued.Task.WaitAsync(TimeSpan.FromSeconds(10)));

        return (ResourceHandler)handler;
    }

    [Fact]
    public async Task Upload_StoresFile_AndAnswersItsId()
    {
        // The test expects the upload to carry only the file's name, not its full path, together
        // with these three bytes.
        File.WriteAllBytes(_file, [1, 2, 3]);

        var response = await Process("https://app.example/attachments/upload",
            new Element(PostDataElementType.File, _file, null));

        var upload = Assert.Single(Storage.Uploads);
        Assert.Equal(Path.GetFileName(_file), upload.FileName);
        Assert.Equal(new byte[] { 1, 2, 3 }, upload.Buffer);
        Assert.Equal((int)HttpStatusCode.OK, response.StatusCode);
        Assert.Equal("application/json", response.MimeType);
        using var json = JsonDocument.Parse(response.Stream);
        // The body must be JSON shaped like {"id": "..."}, holding the id that the storage
        // returned.
        Assert.Equal(Storage.Id, json.RootElement.GetProperty("id").GetGuid());
    }

    [Fact]
    public async Task Upload_OfUnreadableFile_AnswersServerError()
    {
        // A path with ".missing" added does not exist. Reading it must give status 500 with
        // CefErrorCode.Failed, still through the asynchronous path, and nothing may be stored.
        var response = await Process("https://app.example/attachments/upload",
            new Element(PostDataElementType.File, _file + ".missing", null));

        Assert.Empty(Storage.Uploads);
        Assert.Equal((int)HttpStatusCode.InternalServerError, response.StatusCode);
        Assert.Equal(CefErrorCode.Failed, response.ErrorCode);
    }

    [Fact]
    public void Upload_WithoutFileElement_IsCancelled()
    {
        // The post data has only a Bytes element and no File element, so the request is expected
        // to be cancelled at once, and the callback is never called.
        var request = new Request("https://app.example/attachments/upload",
            new PostData([new Element(PostDataElementType.Bytes, null, [1])]));

        Assert.Equal(CefReturnValue.Cancel, GetHandler(request).ProcessRequestAsync(request, new Callback()));
    }

    [Fact]
    public async Task Remove_DeletesTheGivenId()
    {
        var id = Guid.NewGuid();

        // The body is the UTF-8 JSON {"id": "<guid>"}, and exactly that Guid must be passed to
        // Delete.
        var response = await Process("https://app.example/attachments/remove",
            new Element(PostDataElementType.Bytes, null, Encoding.UTF8.GetBytes($"{{\"id\": \"{id}\"}}")));

        Assert.Equal(id, Assert.Single(Storage.Deletes));
        Assert.Equal((int)HttpStatusCode.OK, response.StatusCode);
    }

    [Fact]
    public void OtherUrl_GetsNoHandler()
    {
        // The bare /attachments url matches neither upload nor remove.
        Assert.Null(GetHandler(new Request("https://app.example/attachments", new PostData([]))));
    }
}
