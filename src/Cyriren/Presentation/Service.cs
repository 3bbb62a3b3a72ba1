using Microsoft.Extensions.DependencyInjection;

namespace Cyriren.Presentation;

/// <summary>
/// Reaches a service of the application's root container from code that the container does not
/// create.
/// </summary>
public static class Service<T>
{
    public static T GetInstance()
    {
        return CyrirenServiceProviderFactory.ServiceProvider.GetRequiredService<T>();
    }
}
