using Microsoft.Extensions.DependencyInjection;

namespace Cyriren.Platform.Cef;

/// <summary>
/// Represents the application's startup methods.
/// </summary>
public interface IStartup
{
    /// <summary>
    /// Configures the services to add to the ioc container.
    /// </summary>
    /// <param name="services">The <see cref="IServiceCollection"/> for registering services.</param>
    /// <returns>A <see cref="IServiceProvider"/>.</returns>
    IServiceProvider ConfigureServices(IServiceCollection services);
}
