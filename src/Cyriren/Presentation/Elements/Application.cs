namespace Cyriren.Presentation.Elements;

/// <summary>
/// The running application; the one made last is <see cref="Current"/>.
/// </summary>
public class Application
{
    public Application()
    {
        Current = this;
    }

    public static Application Current { get; private set; }

    public static PlatformType PlatformType { get; set; }

    /// <summary>
    /// Command-line arguments after the program's own name.
    /// </summary>
    public string[] Arguments { get; set; } = [];

    public Uri HostBaseAddress { get; set; }

    public System.Drawing.Color AccentColor { get; set; } = System.Drawing.Color.SteelBlue;

    public bool IsDebugMode { get; set; }

    /// <summary>
    /// True when the application has dealt with the exception; none is handled by default.
    /// </summary>
    public virtual bool HandleUnhandledException(Exception exception)
    {
        return false;
    }
}
