/*
 * Checks that a message sent through one communicator reaches another one that is already
 * listening under the same pipe name.
 */
using Xunit;

namespace Cyriren.Platform.Cef.Tests;

public class AppCommunicatorTests
{
    [Fact]
    public async Task Send_ReachesRunningCopyWithTheSameName()
    {
        // A fresh name for each run keeps this pipe apart from any other listener on the machine.
        var name = "cyriren-test-" + Guid.NewGuid().ToString("N");
        var received = new TaskCompletionSource<string>();
        var running = new AppCommunicator(name);
        // OnMessage fires on the listener's background task, so the result is handed back through
        // a completion source.
        running.OnMessage += message => received.TrySetResult(message);
        running.Start();

        // Send may run before the listener's pipe exists, because Connect waits up to five seconds
        // for a server.
        new AppCommunicator(name).Send("app cyriren://open/42");

        // The timeout makes a lost message fail the test instead of hanging it.
        Assert.Equal("app cyriren://open/42", await received.Task.WaitAsync(TimeSpan.FromSeconds(10)));
    }
}
