/*
 * Prepares a generic host for a Cyriren application. It stores the command-line arguments on the
 * application and registers the application together with the presentation and platform modules.
 * It replaces any registered host lifetime with WpfApplicationLifetime. It also installs a Cyriren
 * service provider factory whose flag follows whether the environment is Development.
 * ConfigureServices forwards further registrations to the same host builder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.
	Hosting;
using Microsoft.Extensions.DependencyInjection;
using Cyriren.Presentation;
using Cyriren.Presentation.Elements;
using MemoryConfigurationSource = Microsoft.Extensions.Configuration.Memory.MemoryConfigurationSource;

namespace Cyriren.Platform.Cef;

internal class CyrirenApplicationHostBuilder:ICyrirenApplicationHostBuilder
{
    private readonly IHostBuilder _hostBuilder;

    public CyrirenApplicationHostBuilder(IHostBuilder hostBuilder, Application application)
    {
	    var arguments = Environment.GetCommandLineArgs();
	    // The first entry is the executable path, so it is skipped; with no further arguments,
	    // Arguments is left untouched.
	    if (arguments.Length > 1)
	    {
		    application.Arguments = arguments.Skip(1).ToArray();
	    }
	    
        _hostBuilder = hostBuilder;
        var modules = new List<Module>().PrependItem(new PlatformModule()).PrependItem(new PresentationModule()).ToArray();
        _hostBuilder.ConfigureServices(
	        (services) =>
	        {
		        services.AddSingleton(application);
		        foreach (var module in modules)
		        {
			        services.AddModule(module);
		        }
		        // SingleOrDefault throws if more than one IHostLifetime is already registered.
		        var applicationLifetime = services.SingleOrDefault(x => x.ServiceType == typeof(IHostLifetime));
		        if (applicationLifetime is { })
		        {
			        services.Remove(applicationLifetime);
		        }
		        services.AddSingleton<IHostLifetime, WpfApplicationLifetime>();
	        }
        ).UseServiceProviderFactory((context) =>
        {
	        return new CyrirenServiceProviderFactory(context.HostingEnvironment.IsDevelopment());
        });
    }

    public ICyrirenApplicationHostBuilder ConfigureServices(Action<IServiceCollection> configureServices)
    {
	    _hostBuilder.ConfigureServices(configureServices);
		return this;
    }

}
