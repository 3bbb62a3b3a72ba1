/*
 * Builds a host through ConfigureApplication with a startup class, an extra module and an options
 * callback. It then checks, both through Service<T> and through the host's own container, what the
 * composition registered: the startup's and module's services, the modules in order, the default
 * dispatcher, storage and close dialog, the options value, the WPF lifetime, and an HttpClient
 * aimed at the application's address.
 */
using Cyriren.Presentation;
using Cyriren.Presentation.Elements;
using Cyriren.Presentation.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;
using Xunit;

// Application.Current and the container behind Service<T> are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Cyriren.Platform.Cef.Tests;

public class HostCompositionTests
{
    public class GreetingStartup
    {
        public void ConfigureServices(IServiceCollection services)
        {
            // Registers the instance under the type string, which Service<string> resolves below.
            services.AddSingleton("hello");
        }
    }

    private class ClockModule : Module
    {
        public override void ConfigureServices(IServiceCollection services)
        {
            services.AddSingleton(TimeProvider.System);
        }
    }

    [Fact]
    public void ConfigureApplication_ComposesModulesStartupOptionsLifetimeAndHostClient()
    {
        var application = new Application { HostBaseAddress = new Uri("https://app.example/") };

        using var host = Host.CreateDefaultBuilder()
            .ConfigureApplication(application,
                builder => builder.UseStartup<GreetingStartup>().ConfigureServices(s => s.AddModule(new ClockModule())),
                options => options.MaxApplicationInstances = 1)
            .Build();

        // Service<T> reads the container that the provider factory kept, not the host object, so
        // this works without passing the host around.
        Assert.Equal("hello", Service<string>.GetInstance());
        Assert.Same(TimeProvider.System, Service<TimeProvider>.GetInstance());
        // The test expects the built-in PresentationModule and PlatformModule to be registered
        // before the module the startup adds.
        Assert.Equal(new[] { typeof(PresentationModule), typeof(PlatformModule), typeof(ClockModule) },
            host.Services.GetServices<Module>().Select(m => m.GetType()));
        Assert.IsType<MainThreadDispatcher>(Service<IMainThreadDispatcher>.GetInstance());
        Assert.IsType<DummyFileStorageService>(Service<IFileStorageService>.GetInstance());
        Assert.IsType<CefPageCloseDialog>(Service<IPageCloseDialog>.GetInstance());
        // The value 1 comes from the options callback given to ConfigureApplication.
        Assert.Equal(1, host.Services.GetRequiredService<IOptions<WpfHostOptions>>().Value.MaxApplicationInstances);
        Assert.IsType<WpfApplicationLifetime>(host.Services.GetRequiredService<IHostLifetime>());
        // The HttpClient's BaseAddress must equal the Application's HostBaseAddress.
        Assert.Equal(application.HostBaseAddress, Service<HttpClient>.GetInstance().BaseAddress);
    }
}
