// Part of the CefSharp stand-in (see CefSharp.cs): the WinForms browser control and its settings.
using System.ComponentModel;
using System.Windows.Forms;

namespace CefSharp.WinForms;

public class CefSettings : CefSettingsBase
{
}

/// <summary>
/// Holds the address and request handler the page would use; it draws nothing.
/// </summary>
public class ChromiumWebBrowser : Control, IWebBrowser
{
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string Address { get; set; }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IRequestHandler RequestHandler { get; set; }
}
