/*
 * Wraps a reflected ConfigureServices method so it can run against a service collection. Build
 * captures the startup instance in a delegate. Invoking that delegate passes the core call through
 * StartupServiceFilters, which may wrap it. The core call checks the signature, passes the
 * collection when a parameter is declared, and returns whatever IServiceProvider the method
 * returns.
 */
using System;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;

namespace Cyriren.Platform.Cef;

internal class ConfigureServicesBuilder
{
	public ConfigureServicesBuilder(MethodInfo configureServices)
	{
		MethodInfo = configureServices;
	}

	public MethodInfo MethodInfo { get; }

	/// <summary>
	/// Defaults to identity, so without a filter the core invocation runs unchanged.
	/// </summary>
	public Func<Func<IServiceCollection, IServiceProvider>, Func<IServiceCollection, IServiceProvider>> StartupServiceFilters { get; set; } = f => f;

	public Func<IServiceCollection, IServiceProvider> Build(object instance)
	{
		return services => Invoke(instance, services);
	}

	private IServiceProvider Invoke(object instance, IServiceCollection services)
	{
		return StartupServiceFilters.Invoke(serviceCollection => InvokeCore(instance, serviceCollection)).Invoke(services);
	}

	private IServiceProvider InvokeCore(object instance, IServiceCollection services)
	{
		if (MethodInfo == null)
		{
			return null;
		}

		ParameterInfo[] parameters = MethodInfo.GetParameters();
		if (parameters.Length > 1 || parameters.Any(p => p.ParameterType != typeof(IServiceCollection)))
		{
			throw new InvalidOperationException("The ConfigureServices method must either be parameterless or take only one parameter of type IServiceCollection.");
		}

		object[] parameterValues = new object[MethodInfo.GetParameters().Length];

		if (parameters.Length != 0)
		{
			parameterValues[0] = services;
		}

		return MethodInfo.Invoke(instance, parameterValues) as IServiceProvider;
	}

}
