using Microsoft.Extensions.DependencyInjection;

namespace Cyriren.Presentation;

/// <summary>
/// Builds the host's container and keeps it as the one that <see cref="Service{T}"/> reads. In
/// Development scopes and registrations are validated, as the host's default factory does.
/// </summary>
public class CyrirenServiceProviderFactory(bool isDevelopment) : IServiceProviderFactory<IServiceCollection>
{
    internal static IServiceProvider ServiceProvider { get; private set; }

    public IServiceCollection CreateBuilder(IServiceCollection services)
    {
        return services;
    }

    public IServiceProvider CreateServiceProvider(IServiceCollection containerBuilder)
    {
        ServiceProvider = containerBuilder.BuildServiceProvider(new ServiceProviderOptions
        {
            ValidateScopes = isDevelopment,
            ValidateOnBuild = isDevelopment
        });

        return ServiceProvider;
    }
}
