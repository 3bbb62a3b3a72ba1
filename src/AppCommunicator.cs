using System.IO.Pipes;

namespace Cyriren.Platform.Cef;

/// <summary>
/// Carries messages between copies of the application over a named pipe: the running copy listens,
/// a later copy sends. Each connection carries one message.
/// </summary>
internal class AppCommunicator(string name)
{
    public event Action<string> OnMessage;

    /// <summary>
    /// Listens in the background for as long as the process runs.
    /// </summary>
    public void Start()
    {
        Task.Run(async () =>
        {
            while (true)
            {
                await using var server = new NamedPipeServerStream(name, PipeDirection.In,
                    NamedPipeServerStream.MaxAllowedServerInstances);
                await server.WaitForConnectionAsync();

                using var reader = new StreamReader(server);
                OnMessage?.Invoke(await reader.ReadToEndAsync());
            }
        });
    }

    /// <summary>
    /// Throws TimeoutException when no copy listens within five seconds.
    /// </summary>
    public void Send(string message)
    {
        using var client = new NamedPipeClientStream(".", name, PipeDirection.Out);
        client.Connect(5000);

        using var writer = new StreamWriter(client);
        writer.Write(message);
    }
}
