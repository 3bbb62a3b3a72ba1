namespace Cyriren.Presentation.Services;

/// <summary>
/// Keeps the files that the page attaches, under ids that the page later hands back.
/// </summary>
public interface IFileStorageService
{
    Task<Guid> Upload(string fileName, byte[] buffer);
    Task Delete(Guid id);
}
