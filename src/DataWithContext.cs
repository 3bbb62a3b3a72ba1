/*
 * Generic record that wraps a single payload value of any type.
 */
namespace Cyriren.Platform.Cef;

internal record DataWithContext<T>(T Payload);
