/*
 * Exposes the application's accent color as a WPF brush, building a new SolidColorBrush on every
 * read.
 */
using System.Windows.Media;
using Cyriren.Presentation.Elements;
using Application = Cyriren.Presentation.Elements.Application;

namespace Cyriren.Platform.Cef;

internal static class Theme
{
    internal static class Brushes
    {
        public static SolidColorBrush Accent => new(Application.Current.AccentColor.ToPlatformColor());
    }
}
