using Microsoft.Extensions.DependencyInjection;

namespace Cyriren.Platform.Cef;

/// <summary>
/// A program initialization abstraction.
/// </summary>
public interface ICyrirenApplicationHostBuilder
{
    /// <summary>
    /// Adds a delegate for configuring the provided <see cref="IServiceCollection"/>. This may be called multiple times.
    /// </summary>
    /// <param name="configureServices">The delegate for configuring the <see cref="IServiceCollection"/>.</param>
    /// <returns>The same instance of the <see cref="ICyrirenApplicationHostBuilder"/> for chaining.</returns>
    ICyrirenApplicationHostBuilder ConfigureServices(Action<IServiceCollection> configureServices);
}
