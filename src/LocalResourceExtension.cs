/*
 * XAML markup extension that looks a key up first in this assembly's theme dictionary and falls
 * back to normal static resource lookup when the key is not there.
 */
using System.Windows;
using System.Windows.Markup;

namespace Cyriren.Platform.Cef;

public class LocalResourceExtension : StaticResourceExtension
{
    /// <summary>
    /// Loaded once, on the first ProvideValue, and merged into Application.Current resources at
    /// that moment, so a WPF Application must already exist by then.
    /// </summary>
    private static readonly Lazy<ResourceDictionary> LocalResources = new(() =>
    {
        var uri = new Uri("/Cyriren.Platform.Cef;component/Styles/Theme.xaml", UriKind.Relative);
        var dictionary = new ResourceDictionary { Source = uri };

        Application.Current.Resources.MergedDictionaries.Add(dictionary);

        return dictionary;
    });

    public LocalResourceExtension()
    {
    }

    public LocalResourceExtension(object resourceKey)
        : base(resourceKey)
    {
    }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        if (LocalResources.Value.Contains(ResourceKey))
        {
            return LocalResources.Value[ResourceKey];
        }

        return base.ProvideValue(serviceProvider);
    }
}
