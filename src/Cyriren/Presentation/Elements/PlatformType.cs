namespace Cyriren.Presentation.Elements;

/// <summary>
/// Names the UI platforms the application can run on; Cef is the only member.
/// </summary>
public enum PlatformType
{
    Cef
}
