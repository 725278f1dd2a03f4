namespace ActionBar {
    /// <summary>
    /// Request data for requests that take none; it serializes as an empty object, {}.
    /// </summary>
    internal sealed class EmptyMarker {
    }
}
