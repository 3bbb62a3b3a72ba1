/*
 * Adapts startup methods found by convention to IStartup by delegating ConfigureServices to the
 * loaded delegate.
 */
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Microsoft.Extensions.DependencyInjection;
namespace Cyriren.Platform.Cef;

internal class ConventionBasedStartup:IStartup
{
	private readonly StartupMethods _methods;

	public ConventionBasedStartup(StartupMethods methods)
	{
		_methods = methods;
	}

	public IServiceProvider ConfigureServices(IServiceCollection services)
	{
		try
		{
			return _methods.ConfigureServicesDelegate.Invoke(services);
		}
		catch(Exception ex)
		{
			// Reflection wraps the startup method's own exception; rethrowing the inner one keeps
			// its original stack trace.
			if (ex is TargetInvocationException)
			{
				ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
			}

			throw;
		}
	}
}
