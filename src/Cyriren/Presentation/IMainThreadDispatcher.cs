namespace Cyriren.Presentation;

/// <summary>
/// Queues work on the UI thread.
/// </summary>
public interface IMainThreadDispatcher
{
    void BeginInvoke(Action action);
}
