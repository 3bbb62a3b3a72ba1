/*
 * Static entry point that marks the platform as CEF, keeps startup settings in static properties,
 * and builds and starts a generic host with the given modules. RestrictPrintScreen and
 * MaxApplicationInstances are copied into the host options inside StartApplication, so they must
 * be set before calling it.
 */
using Microsoft.Extensions.Hosting;

namespace Cyriren.Platform.Cef;

/// <summary>
/// WPF-специфичный класс для старта приложения.
/// </summary>
public static class Platform
{
    static Platform()
    {
        Cyriren.Presentation.Elements.Application.PlatformType = Cyriren.Presentation.Elements.PlatformType.Cef;
    }

    /// <summary>
    /// Маскимальное кол-во запущенных окон.
    /// </summary>
    public static int MaxApplicationInstances { get; set; } = int.MaxValue;

    /// <summary>
    /// Запуск приложения.
    /// </summary>
    public static void StartApplication(Cyriren.Presentation.Elements.Application application, string hostBaseAddress, params Module[] modules)
    {
        // Needs an absolute address; later code reads HostBaseAddress for the named HTTP client
        // and for the CEF scheme.
        application.HostBaseAddress = new Uri(hostBaseAddress);

        Host.CreateDefaultBuilder()
            .ConfigureApplication(application, builder =>
            {
                builder.ConfigureServices(services =>
                {
                    foreach (var module in modules)
                    {
                        services.AddModule(module);
                    }
                });
            }, options =>
            {
                options.IsPrintScreenRestricted = IsPrintScreenRestricted;
                options.MaxApplicationInstances = MaxApplicationInstances;
            })
            .Build()
            .Start();
    }

    /// <summary>
    /// Запрещение снимка экрана.
    /// </summary>
    public static void RestrictPrintScreen()
    {
        IsPrintScreenRestricted = true;
    }

    /// <summary>
    /// Nothing here clears it; RestrictPrintScreen and the lifetime's OR can only raise it to true.
    /// </summary>
    internal static bool IsPrintScreenRestricted { get; set; }
}
