namespace Cyriren;

/// <summary>
/// Asks the user whether the page may be closed.
/// </summary>
public interface IPageCloseDialog
{
    Task<bool> ConfirmAsync(string message);
}
