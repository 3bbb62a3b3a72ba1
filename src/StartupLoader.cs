/*
 * Finds a startup type and its ConfigureServices method by naming convention and turns them into a
 * delegate that yields the application's service provider. FindStartupType prefers Startup
 * followed by the environment name over plain Startup. FindMethod applies the same preference to
 * Configure{Env}Services and ConfigureServices, matching names without regard to case. LoadMethods
 * creates the startup instance only for a non-static method and wraps the method in a delegate.
 * When the method returns nothing, that delegate builds a provider from the collection instead.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Cyriren.Platform.Cef;
internal class StartupLoader
{
    /// <summary>
    /// Locates the ConfigureServices method on the Startup class and returns a delegate that when called invokes it
    /// </summary>
    public static StartupMethods LoadMethods(IServiceProvider hostingServiceProvider, Type startupType, string environmentName, object instance = null)
    {
        var configureServicesBuilder = FindConfigureServicesDelegate(startupType, environmentName);
        // An instance supplied by the caller is reused. Otherwise one is created with constructor
        // arguments from the hosting provider, and only for an instance method, so static or
        // absent methods leave it null.
        if (instance == null)
        {
            if (configureServicesBuilder?.MethodInfo is { IsStatic: false })
            {
                instance = ActivatorUtilities.GetServiceOrCreateInstance(hostingServiceProvider, startupType);
            }
        }

        // The builder is created by reflection over the generic type closed on object; Build then
        // wires the filter pipeline and the fallback provider.
        var configureServices = (ConfigureServicesDelegateBuilder)Activator.CreateInstance(typeof(ConfigureServicesDelegateBuilder<>).MakeGenericType(typeof(object)), hostingServiceProvider,
	        configureServicesBuilder, instance);

        return new StartupMethods(instance, configureServices.Build());
    }

    public static Type FindStartupType(Assembly assembly, string environmentName)
    {
        if (assembly is null)
        {
            return null;
        }

        // Check if Startup{EnvironmentName} exists, that takes priority
        var startupNameWithEnv = "Startup" + environmentName;

        // Check if Startup exists
        var startupNameWithoutEnv = "Startup";

        // GetType matches full names, so this finds only global-namespace types with exact case;
        // the scan below also covers namespaced types and ignores case.
        var startupType = assembly.GetType(startupNameWithEnv) ?? assembly.GetType(startupNameWithoutEnv);
        
        // Only do this if the type couldn't be found, to prevent allocations originating from building a list all type info and filtering from that.
        if (startupType == null)
        {
            var typeInfos = assembly.DefinedTypes.ToList();

            // For environment Development this matches a type named StartupDevelopment in any
            // namespace and any letter case.
            var typesWithEnv = typeInfos.Where(info => info.Name.Equals(startupNameWithEnv, StringComparison.OrdinalIgnoreCase));
            var typesWithoutEnv = typeInfos.Where(info => info.Name.Equals(startupNameWithoutEnv, StringComparison.OrdinalIgnoreCase));

            // Favor Startup{EnvironmentName} over Startup
            var type = typesWithEnv.Concat(typesWithoutEnv).FirstOrDefault();
            // If several types share the name across namespaces, the first in DefinedTypes order
            // is used.
            if (type is not null)
            {
                startupType = type.AsType();
            }
        }

        return startupType;
    }

    /// <summary>
    /// True only when a matching method exists and returns IServiceProvider; any other return type
    /// gives false.
    /// </summary>
    internal static bool HasConfigureServicesIServiceProviderDelegate(
        Type startupType,
        string environmentName)
    {
        return FindMethod(
            startupType,
            "Configure{0}Services",
            environmentName,
            typeof(IServiceProvider),
            required: false) != null;
    }

    internal static ConfigureServicesBuilder FindConfigureServicesDelegate(
        Type startupType,
        string environmentName)
    {
        // A method returning IServiceProvider is tried first, then one returning void. If neither
        // matches, the builder holds a null method and its invocation returns null.
        return
            new ConfigureServicesBuilder(
                FindMethod(
                    startupType,
                    "Configure{0}Services",
                    environmentName,
                    typeof(IServiceProvider),
                    required: false)
                ?? FindMethod(startupType, "Configure{0}Services", environmentName, typeof(void), required: false));
    }

    private static MethodInfo FindMethod(Type startupType, string methodName, string environmentName, Type returnType = null, bool required = true)
    {
        // With environment Staging this gives ConfigureStagingServices and ConfigureServices.
        var methodNameWithEnv = string.Format(CultureInfo.InvariantCulture, methodName, environmentName);
        var methodNameWithNoEnv = string.Format(CultureInfo.InvariantCulture, methodName, "");

        // Only public methods, instance or static, are searched.
        var methods = startupType.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
        var selectedMethods = methods.Where(method => method.Name.Equals(methodNameWithEnv, StringComparison.OrdinalIgnoreCase))
            .ToList();
        // Overloads are rejected, not chosen between; the plain name is tried only when the
        // environment-specific name has no match at all.
        if (selectedMethods.Count > 1)
        {
            throw new InvalidOperationException("Having multiple overloads of method '" + methodNameWithEnv + "' is not supported.");
        }

        if (selectedMethods.Count == 0)
        {
            selectedMethods = methods.Where(method => method.Name.Equals(methodNameWithNoEnv, StringComparison.OrdinalIgnoreCase))
	            .ToList();
            if (selectedMethods.Count > 1)
            {
                throw new InvalidOperationException("Having multiple overloads of method '" + methodNameWithNoEnv + "' is not supported.");
            }
        }

        var methodInfo = selectedMethods.FirstOrDefault();
        if (methodInfo == null)
        {
            if (required)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture,
                    "A public method named '{0}' or '{1}' could not be found in the '{2}' type.",
                    methodNameWithEnv,
                    methodNameWithNoEnv,
                    startupType.FullName));
            }

            return null;
        }

        // A name match with the wrong return type counts as not found when not required, and the
        // other name is not tried.
        if (returnType != null && methodInfo.ReturnType != returnType)
        {
            if (required)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture,
                    "The '{0}' method in the type '{1}' must have a return type of '{2}'.",
                    methodInfo.Name,
                    startupType.FullName,
                    returnType.Name));
            }

            return null;
        }

        return methodInfo;
    }

    /// <summary>
    /// The non-generic base lets LoadMethods call Build on an instance created through reflection
    /// without naming its type argument.
    /// </summary>
    private abstract class ConfigureServicesDelegateBuilder
    {
	    public abstract Func<IServiceCollection, IServiceProvider> Build();
    }

    private class ConfigureServicesDelegateBuilder<TContainerBuilder> : ConfigureServicesDelegateBuilder
    {
        public ConfigureServicesDelegateBuilder(
            IServiceProvider hostingServiceProvider,
            ConfigureServicesBuilder configureServicesBuilder,
            object instance)
        {
            HostingServiceProvider = hostingServiceProvider;
            ConfigureServicesBuilder = configureServicesBuilder;
            Instance = instance;
        }

        public IServiceProvider HostingServiceProvider { get; }

        public ConfigureServicesBuilder ConfigureServicesBuilder { get; }

        public object Instance { get; }


        public override Func<IServiceCollection, IServiceProvider> Build()
        {
            // Installs a pass-through filter, so the startup method runs unchanged.
            ConfigureServicesBuilder.StartupServiceFilters = BuildStartupServicesFilterPipeline;

            var configureServicesCallback = ConfigureServicesBuilder.Build(Instance);
            return ConfigureServices(configureServicesCallback);
        }

        private Func<IServiceCollection, IServiceProvider> ConfigureServices(Func<IServiceCollection, IServiceProvider> configureServicesCallback)
        {
            return services =>
            {
	            // A method that returns a provider supplies it directly; a void method or a null
	            // result leads to a default provider built from the same collection.
	            if (configureServicesCallback.Invoke(services) is { } applicationServiceProvider)
	            {
		            return applicationServiceProvider;
	            }

	            return services.BuildServiceProvider();
            };
        }

        private Func<IServiceCollection, IServiceProvider> BuildStartupServicesFilterPipeline(Func<IServiceCollection, IServiceProvider> startup)
        {
            return services => startup(services);
        }
    }
}
