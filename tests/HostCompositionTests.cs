using Cyriren.Presentation;
using Cyriren.Presentation.Elements;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Cyriren.Platform.Cef.Tests;

public class HostCompositionTests
{
    public class GreetingStartup
    {
        public void ConfigureServices(IServiceCollection services)
        {
            services.AddSingleton("hello");
        }
    }

    [Fact]
    public void ConfigureApplication_ComposesStartupLifetimeAndHostClient()
    {
        var application = new Application { HostBaseAddress = new Uri("https://app.example/") };

        using var host = Host.CreateDefaultBuilder()
            .ConfigureApplication(application, builder => builder.UseStartup<GreetingStartup>())
            .Build();

        Assert.Equal("hello", Service<string>.GetInstance());
        Assert.IsType<WpfApplicationLifetime>(host.Services.GetRequiredService<IHostLifetime>());
        Assert.Equal(application.HostBaseAddress, Service<HttpClient>.GetInstance().BaseAddress);
    }
}
