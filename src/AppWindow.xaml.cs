using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Cyriren.Platform.Cef;

/// <summary>
/// The application's window: a strip in the accent colour above the browser, which opens the
/// application's address and answers attachment requests locally.
/// </summary>
public partial class AppWindow : Window
{
    /// <summary>
    /// The window's content is shown on the monitor only; captures get none of it.
    /// </summary>
    private const uint WDA_MONITOR = 0x1;

    public AppWindow()
    {
        InitializeComponent();

        Browser.Address = Presentation.Elements.Application.Current.HostBaseAddress.ToString();
        Browser.RequestHandler = new CyrirenRequestHandler();
    }

    /// <summary>
    /// The window handle exists from here on, so the capture restriction is applied here.
    /// </summary>
    protected override void OnSourceInitialized(EventArgs e)
    {
        base.OnSourceInitialized(e);

        if (Platform.IsPrintScreenRestricted)
        {
            SetWindowDisplayAffinity(new WindowInteropHelper(this).Handle, WDA_MONITOR);
        }
    }

    [DllImport("user32.dll")]
    private static extern bool SetWindowDisplayAffinity(IntPtr hWnd, uint dwAffinity);
}
