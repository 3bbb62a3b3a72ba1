/*
 * Pairs the startup object, which may be null, with the delegate that adds services to a
 * collection and returns the resulting provider.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
namespace Cyriren.Platform.Cef;

internal class StartupMethods
{
    public StartupMethods(object instance, Func<IServiceCollection, IServiceProvider> configureServices)
    {
        StartupInstance = instance;
        ConfigureServicesDelegate = configureServices;
    }

    public object StartupInstance { get; }

    public Func<IServiceCollection, IServiceProvider> ConfigureServicesDelegate { get; }
}
