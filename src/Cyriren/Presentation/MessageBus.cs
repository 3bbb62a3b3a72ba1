namespace Cyriren.Presentation;

/// <summary>
/// Process-wide messages by type. Handlers run on the publishing thread, in subscription order.
/// </summary>
public static class MessageBus
{
    private static readonly object SyncRoot = new();

    public static void Subscribe<T>(Action<T> handler)
    {
        lock (SyncRoot)
        {
            Subscribers<T>.Handlers += handler;
        }
    }

    public static void Publish<T>(T message)
    {
        Subscribers<T>.Handlers?.Invoke(message);
    }

    private static class Subscribers<T>
    {
        public static Action<T> Handlers;
    }
}
