using System.Windows;

namespace Cyriren.Platform.Cef;

/// <summary>
/// The application's window: a strip in the accent colour above the browser.
/// </summary>
public partial class AppWindow : Window
{
    public AppWindow()
    {
        InitializeComponent();
    }
}
