namespace Cyriren.Presentation;

/// <summary>
/// Wraps an exception raised inside the application; the real one is the InnerException.
/// </summary>
public class CyrirenException(Exception innerException) : Exception(innerException.Message, innerException);
