namespace Cyriren.Presentation;

/// <summary>
/// Arguments that another copy of the application handed to the running one.
/// </summary>
public class DeepLinkReceivedMessage
{
    public string[] Arguments { get; set; }
}
