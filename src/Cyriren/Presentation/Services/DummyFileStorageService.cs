using System.Collections.Concurrent;

namespace Cyriren.Presentation.Services;

/// <summary>
/// Keeps attachments in memory for as long as the process runs; an application registers its own
/// storage to keep them elsewhere.
/// </summary>
public class DummyFileStorageService : IFileStorageService
{
    private readonly ConcurrentDictionary<Guid, byte[]> _files = new();

    public Task<Guid> Upload(string fileName, byte[] buffer)
    {
        var id = Guid.NewGuid();
        _files[id] = buffer;

        return Task.FromResult(id);
    }

    public Task Delete(Guid id)
    {
        _files.TryRemove(id, out _);

        return Task.CompletedTask;
    }
}
