/*
 * Declares asynchronous file operations: open and save dialogs that return a chosen path,
 * byte-level read and write, and opening a file externally.
 */
namespace Cyriren.Presentation.Services;

public interface IFileSystemService
{
    Task<string> ShowOpenFileDialog(string defaultPath, string defaultFileName, string filter);
    Task<string> ShowSaveFileDialog(string defaultPath, string defaultFileName, string filter);
    Task WriteFile(string filePath, byte[] buffer);
    Task<byte[]> ReadFile(string filePath);
    Task OpenFileInExternalProcess(string filePath);
}
