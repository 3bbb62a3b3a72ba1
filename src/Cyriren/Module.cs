using Microsoft.Extensions.DependencyInjection;

namespace Cyriren;

/// <summary>
/// A part of the application: registers its services when the host is built and starts with the
/// application.
/// </summary>
public abstract class Module
{
    public virtual void ConfigureServices(IServiceCollection services)
    {
    }

    /// <summary>
    /// Called once the host has started, before the application window is shown.
    /// </summary>
    public virtual void Start()
    {
    }
}
