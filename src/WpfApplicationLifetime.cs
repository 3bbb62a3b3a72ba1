/*
 * Host lifetime that runs the WPF and CEF application once the generic host reports it has
 * started. WaitForStartAsync only registers callbacks. When ApplicationStarted fires,
 * OnApplicationStarted enforces the instance limit, starts the modules, sets the debug flag,
 * queues creation of the CEF window, and runs the WPF message loop on that thread until the
 * application exits. On exit the host is stopped and the token registrations are disposed. An
 * instance over the limit forwards its command line to a running one instead of starting.
 */
using CefSharp;
using CefSharp.WinForms;
using Cyriren.Presentation;
using Cyriren.Presentation.Elements;
using System.Diagnostics;
using System.IO.IsolatedStorage;
using System.Reflection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace Cyriren.Platform.Cef;

public class WpfApplicationLifetime : IHostLifetime, IDisposable
{
    private readonly ManualResetEvent _shutdownBlock = new(false);
    private CancellationTokenRegistration _applicationStartedRegistration;
    private CancellationTokenRegistration _applicationStoppingRegistration;
    private readonly Cyriren.Presentation.Elements.Application _application;
    private AppCommunicator _communicator;

    public WpfApplicationLifetime(IHostEnvironment environment, IHostApplicationLifetime applicationLifetime,
        IOptions<HostOptions> hostOptions, IOptions<WpfHostOptions> wpfHostOptions, Cyriren.Presentation.Elements.Application application, IEnumerable<Module> modules)
        : this(environment, applicationLifetime, hostOptions, wpfHostOptions, application, modules, NullLoggerFactory.Instance)
    {
    }

    public WpfApplicationLifetime(IHostEnvironment environment, IHostApplicationLifetime applicationLifetime,
        IOptions<HostOptions> hostOptions, IOptions<WpfHostOptions> wpfHostOptions, Cyriren.Presentation.Elements.Application application, IEnumerable<Module> modules, ILoggerFactory loggerFactory)
    {
        // Environment, lifetime and host options are required; missing WPF options fall back to
        // defaults, under which instance limiting is off.
        Environment = environment ?? throw new ArgumentNullException(nameof(environment));
        ApplicationLifetime = applicationLifetime ?? throw new ArgumentNullException(nameof(applicationLifetime));
        HostOptions = hostOptions?.Value ?? throw new ArgumentNullException(nameof(hostOptions));
        WpfHostOptions = wpfHostOptions?.Value ?? new WpfHostOptions();
        Logger = loggerFactory.CreateLogger("Cyriren.Application.Lifetime");
        // Copied once, so later changes to the injected sequence are not seen.
        Modules = modules.ToArray();
        _application = application;
    }

    private IHostEnvironment Environment { get; }
    private IHostApplicationLifetime ApplicationLifetime { get; }
    private HostOptions HostOptions { get; }
    private WpfHostOptions WpfHostOptions { get; }
    private ILogger Logger { get; }
    private Module[] Modules { get; }

    public Task WaitForStartAsync(CancellationToken cancellationToken)
    {
        // Passing this as state avoids a closure; each callback runs when the host cancels the
        // matching token.
        _applicationStartedRegistration = ApplicationLifetime.ApplicationStarted.Register(state =>
        {
            ((WpfApplicationLifetime)state!).OnApplicationStarted();
        }, this);

        _applicationStoppingRegistration = ApplicationLifetime.ApplicationStopping.Register(state =>
        {
            ((WpfApplicationLifetime)state!).OnApplicationStopping();
        }, this);

        // Returns at once so host startup goes on to signal ApplicationStarted.
        return Task.CompletedTask;
    }

    private void OnApplicationStarted()
    {
        Logger.LogInformation("Старт приложения.", Environment.EnvironmentName);
        Logger.LogInformation("Environment: {envName}", Environment.EnvironmentName);
        Logger.LogInformation("Content root path: {contentRoot}", Environment.ContentRootPath);

        SubscribeOrCallCommunicator(out var canStart);
        // Stops here, without creating a WPF Application, when this instance forwarded its
        // arguments.
        if (!canStart)
        {
            return;
        }

        // Created before StartApplicationView so that Application.Current exists and the
        // dispatcher call can queue its work.
        var winApp = new System.Windows.Application();
        winApp.DispatcherUnhandledException += OnUnhandledException;

        // Инициируем встроенные модули системы.

        foreach (var module in Modules)
        {
            module.Start();
        }

        var debugAttribute = Assembly.GetEntryAssembly()?.GetCustomAttribute<DebuggableAttribute>();

        if (debugAttribute is not null)
        {
            // True when the entry assembly's DebuggableAttribute has the Default flag; without the
            // attribute the value is left unchanged.
            _application.IsDebugMode = (debugAttribute.DebuggingFlags & DebuggableAttribute.DebuggingModes.Default) == DebuggableAttribute.DebuggingModes.Default;
        }

        StartApplicationView();

        void OnExit(object sender, ExitEventArgs e)
        {
            // The handler removes itself, stops the host, drops the exception handler and disposes
            // the registrations, in that order.
            winApp.Exit -= OnExit;
            ApplicationLifetime.StopApplication();

            //  Приложение закончило свою работу.

            winApp.DispatcherUnhandledException -= OnUnhandledException;

            Dispose();
        }

        winApp.Exit += OnExit;

        // Blocks this thread in the WPF message loop until the application exits; the queued
        // window creation runs inside this loop.
        winApp.Run();
    }

    private void SubscribeOrCallCommunicator(out bool canStart)
    {
        canStart = true;
        // The screenshot flag applies whatever the limit; a restriction set through
        // Platform.RestrictPrintScreen stays.
        Platform.IsPrintScreenRestricted |= WpfHostOptions.IsPrintScreenRestricted;

        // A limit above 1000, including the int.MaxValue default, skips instance counting and link
        // forwarding.
        if (
            WpfHostOptions.MaxApplicationInstances > 1000)
        {
            return;
        }

        // Counts every process on this machine with the same name, this one included.
        var instanceIndex = GetInstanceIndex();
        var processName = Process.GetCurrentProcess().ProcessName;

        // Example: with a limit of 1 and one copy already running, the count is 2, so this copy
        // forwards and quits; with a limit of 2 it would start.
        if (instanceIndex > WpfHostOptions.MaxApplicationInstances)
        {
            var args = System.Environment.GetCommandLineArgs();
            if (args.Length != 0)
            {
                var communicatorOut = new AppCommunicator(processName);

                // The message is the process name followed by the arguments after the executable
                // path, joined by spaces.
                communicatorOut.Send(string.Join(' ',
                    args.Skip(1).Prepend(processName)));
            }

            canStart = false;

            return;
        }

        _communicator = new AppCommunicator(processName);
        _communicator.OnMessage += message =>
        {
            var arguments = message
                .Split(' ', StringSplitOptions.RemoveEmptyEntries);

            // The first token is the process name, so a message with no further tokens publishes
            // nothing.
            if (arguments.Length > 1)
            {
                MessageBus.Publish(new DeepLinkReceivedMessage
                {
                    Arguments = arguments.Skip(1).ToArray()
                });
            }
        };
        _communicator.Start();
    }

    private int GetInstanceIndex()
    {
        // Limits below 1, such as 0 or negative values, are raised to 1 in the options object
        // itself.
        if (WpfHostOptions.MaxApplicationInstances < 1)
            WpfHostOptions.MaxApplicationInstances = 1;

        var processName = Process.GetCurrentProcess().ProcessName;

        return
            Process.GetProcesses(Process.GetCurrentProcess().MachineName)
                .Count(x => x.ProcessName == processName);
    }

    private void StartApplicationView()
    {
        Service<IMainThreadDispatcher>.GetInstance().BeginInvoke(() =>
        {
            // The settings, including the custom https scheme, must be complete before
            // Cef.Initialize, and initialization must come before any browser is created.
            var settings = new CefSettings
            {
                Locale = "ru-RU"
            };
            // Requests to https on the host base address's domain are handed to
            // EmbeddedAssetSchemeHandlerFactory instead of the network.
            settings.RegisterScheme(new CefCustomScheme
            {
                SchemeName = "https",
                DomainName = _application.HostBaseAddress.Host,
                SchemeHandlerFactory = new EmbeddedAssetSchemeHandlerFactory(_application.HostBaseAddress)
            });
            CefSharp.Cef.Initialize(settings, false);

            var mainApp = System.Windows.Application.Current;

            var win = new AppWindow();
            win.Bar.Background = new SolidColorBrush(_application.AccentColor.ToPlatformColor());

            mainApp.MainWindow = win;
            mainApp.MainWindow.Show();
        });
    }

    private void OnApplicationStopping()
    {
        Logger.LogInformation("Выключение приложения...");
    }

    private void OnProcessExit(object? sender, EventArgs e)
    {
        ApplicationLifetime.StopApplication();

        if (!_shutdownBlock.WaitOne(HostOptions.ShutdownTimeout))
        {
            Logger.LogInformation("Waiting for the host to be disposed. Ensure all 'IHost' instances are wrapped in 'using' blocks.");
        }
    }

    private void OnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
    {
        var exception = e.Exception;

        // CyrirenException is unwrapped to its inner exception before handling; if that is null,
        // null is passed on.
        if (e.Exception is CyrirenException sEx)
        {
            exception = sEx.InnerException;
        }

        // The application's handler decides; a true result stops WPF from treating the exception
        // as fatal.
        e.Handled = _application.HandleUnhandledException(exception);

        if (!e.Handled)
        {
            Logger.LogError(exception, "Unhandled exception");
        }
    }

    /// <inheritdoc />
    public Task StopAsync(CancellationToken cancellationToken)
    {
        // Nothing to stop here; shutdown is driven by the WPF Exit handler.
        return Task.CompletedTask;
    }

    /// <inheritdoc />
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Disposing a default registration, when WaitForStartAsync never ran, does nothing.
            _applicationStartedRegistration.Dispose();
            _applicationStoppingRegistration.Dispose();
        }
    }
}
