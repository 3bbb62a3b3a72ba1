/*
 * Converts a System.Drawing colour to the WPF media colour, copying alpha, red, green and blue
 * unchanged.
 */
namespace Cyriren.Platform.Cef;

internal static class ColorExtensions
{
    public static System.Windows.Media.Color ToPlatformColor(this System.Drawing.Color color)
    {
        return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
    }
}
