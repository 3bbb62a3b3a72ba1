/*
 * Entry point: makes the Application and hands it, with the host address, to the platform to run.
 */
using Cyriren.Platform.Cef;
using Application = Cyriren.Presentation.Elements.Application;

namespace Example;

public static class Program
{
    /// <summary>
    /// WPF windows and the WinForms browser control both need the UI thread in a single-threaded
    /// apartment.
    /// </summary>
    [STAThread]
    public static void Main()
    {
        var application = new Application();

        Platform.StartApplication(application, "https://app.example/");
    }
}
