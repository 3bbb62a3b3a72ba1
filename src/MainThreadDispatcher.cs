/*
 * Queues actions on the WPF dispatcher, and does nothing when no WPF Application exists.
 */
using System.Windows;
using Cyriren.Presentation;

namespace Cyriren.Platform.Cef;

internal class MainThreadDispatcher : IMainThreadDispatcher
{
    public void BeginInvoke(Action action)
    {
        Application.Current?.Dispatcher?.BeginInvoke(action);
    }
}
