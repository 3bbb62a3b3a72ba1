/*
 * Generic browser module event envelope; the untyped payload is bound later according to type.
 */
namespace Cyriren.Platform.Cef;

internal class CefModuleEvent
{
    public string moduleId { get; set; } = "";
    public string type { get; set; } = "";
    public object payload { get; set; }
}
