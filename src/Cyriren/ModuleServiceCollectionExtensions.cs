using Microsoft.Extensions.DependencyInjection;

namespace Cyriren;

public static class ModuleServiceCollectionExtensions
{
    /// <summary>
    /// Runs the module's registrations and registers the module itself, so that the application
    /// lifetime receives every module and starts it.
    /// </summary>
    public static IServiceCollection AddModule(this IServiceCollection services, Module module)
    {
        module.ConfigureServices(services);
        services.AddSingleton(module);

        return services;
    }
}
