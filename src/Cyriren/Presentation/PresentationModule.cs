namespace Cyriren.Presentation;

/// <summary>
/// The presentation layer's module; no service of this version registers through it.
/// </summary>
public class PresentationModule : Module
{
}
