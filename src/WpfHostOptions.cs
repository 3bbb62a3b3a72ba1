/*
 * Options read by the lifetime: screenshot restriction and instance limit.
 */
namespace Cyriren.Platform.Cef;

public class WpfHostOptions
{
    public bool IsPrintScreenRestricted { get; set; }

    public int MaxApplicationInstances { get; set; } = int.MaxValue;
}
