/*
 * Extends the generic host to run a Cyriren application. ConfigureApplication loads appsettings
 * JSON embedded in the entry assembly, builds the Cyriren host builder and registers
 * WpfHostOptions. It then picks a startup type: one set through UseStartup wins, otherwise one is
 * found by naming convention. The startup is resolved from a temporary provider built over a copy
 * of the collection and then adds its own services to the real collection. A debug build of the
 * entry assembly defaults the environment to Development unless an in-memory source already sets
 * it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.Json;
using Microsoft.Extensions.Configuration.Memory;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Cyriren.Presentation.Elements;

namespace Cyriren.Platform.Cef;
public static class HostBuilderExtensions
{
	/// <summary>
	/// Shallow copy: the same descriptor instances go into a new collection, and the original is
	/// left unchanged.
	/// </summary>
	public static IServiceCollection Clone(this IServiceCollection serviceCollection)
	{
		IServiceCollection clone = new ServiceCollection();

		foreach (var d in serviceCollection)
		{
			clone.Add(d);
		}

		return clone;
	}

	public static ICyrirenApplicationHostBuilder UseStartup(this ICyrirenApplicationHostBuilder hostBuilder, Type startupType)
	{
		if (startupType == null)
		{
			throw new ArgumentNullException(nameof(startupType));
		}

		return hostBuilder.ConfigureServices(services => ConfigureStartup(startupType, services));
	}

	public static ICyrirenApplicationHostBuilder UseStartup<TStartup>(this ICyrirenApplicationHostBuilder hostBuilder) where TStartup : class
	{
		return UseStartup(hostBuilder, typeof(TStartup));
	}

	static void ConfigureStartup(Type startupType, IServiceCollection services)
	{
		// Types implementing IStartup are registered directly. Any other type is wrapped in
		// ConventionBasedStartup, whose methods are loaded by name for the current environment
		// when the singleton is first resolved.
		if (typeof(IStartup).IsAssignableFrom(startupType))
		{
			services.AddSingleton(typeof(IStartup), startupType);
		}
		else
		{
			services.AddSingleton(typeof(IStartup), serviceProvider =>
			{
				var hostingEnvironment = serviceProvider.GetRequiredService<IHostEnvironment>();
				return new ConventionBasedStartup(StartupLoader.LoadMethods(serviceProvider, startupType, hostingEnvironment.EnvironmentName));
			});
		}
	}
	public static IHostBuilder ConfigureApplication
    (this IHostBuilder hostBuilder, Application application
        , Action<ICyrirenApplicationHostBuilder> cofigureCyrirenApplication = null, Action<WpfHostOptions> buildOptions = null)
	{
		   hostBuilder.ConfigureAppConfiguration(
			   (context, config) =>
			   {
				   var assembly = Assembly.GetEntryAssembly();
				   if (assembly == null)

					   return;
				   var env = context.HostingEnvironment;
				   var resourceNames = assembly.GetManifestResourceNames();
				   foreach (var resourceName in resourceNames)
				   {
					   // Only the first resource ending in appsettings.json is added. The
					   // environment-specific file is added after it, so its values override.
					   if (resourceName.EndsWith("appsettings.json"))
					   {
						   config.AddJsonStream(assembly.GetManifestResourceStream(resourceName));
						   break;
						}
				   }

				   foreach (var resourceName in resourceNames)
				   {
					   if (resourceName.EndsWith($"appsettings.{env.EnvironmentName}.json"))
					   {
						   config.AddJsonStream(assembly.GetManifestResourceStream(resourceName));
						   break;
					   }
				   }
			   }
		   );

		var builder = new CyrirenApplicationHostBuilder(hostBuilder, application);
		cofigureCyrirenApplication?.Invoke(builder);
		
		hostBuilder.ConfigureServices(services => services.Configure<WpfHostOptions>(buildOptions ?? (o => { })));

		hostBuilder.ConfigureServices(
							(context, services) =>
							{
							// Don't override an already-configured startup
							if (!services.Any(x => x.ServiceType == typeof(IStartup)))
								{
									var startupType = StartupLoader.FindStartupType(Assembly.GetEntryAssembly(), context.HostingEnvironment.EnvironmentName);

									if (startupType != null)
									{
										ConfigureStartup(startupType, services);
									}
								}

								// The startup is resolved from a separate provider over a copy, so
								// the services it then adds go into the real collection.
								IStartup startup = services.Clone().BuildServiceProvider().GetService<IStartup>();
								startup?.ConfigureServices(services);
							}
						);
		
		hostBuilder.ConfigureHostConfiguration(configuration =>
		{
			foreach (var memoryConfigurationSource in configuration.Sources.OfType<MemoryConfigurationSource>())
			{
				if (memoryConfigurationSource.InitialData is{ } configurationDictionary)
					foreach (var item in configurationDictionary)
					{
						// An in-memory source that already carries the environment key takes
						// precedence, and nothing is added.
						if (item.Key == "environment")
						{
							return;
						}
					}
			}

			// The entry assembly's Default debugging flag marks a debug build; only then is
			// Development added.
			if (Assembly.GetEntryAssembly()?.GetCustomAttribute<DebuggableAttribute>() is { DebuggingFlags: var flags } && (flags &
				                                                                                                             DebuggableAttribute.DebuggingModes.Default) ==
			    DebuggableAttribute.DebuggingModes.Default)
			{
				var developmentSettings = new MemoryConfigurationSource
				{
					InitialData = new Dictionary<string, string>
					{
						{ "environment", Environments.Development }
					}
				};

				configuration.Add(developmentSettings);
			}
		});
		return hostBuilder;
	}
}
