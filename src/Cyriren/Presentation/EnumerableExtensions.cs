namespace Cyriren.Presentation;

public static class EnumerableExtensions
{
    /// <summary>
    /// The sequence with the item in front of it.
    /// </summary>
    public static IEnumerable<T> PrependItem<T>(this IEnumerable<T> source, T item)
    {
        return source.Prepend(item);
    }
}
