namespace ActionBar {
    /// <summary>
    /// One outgoing relay frame, {op, d}. JavaScriptSerializer writes public properties under their
    /// own names, so these lower-case names are the wire names.
    /// </summary>
    internal sealed class OperationPair<T1, T2> {
        public T1 op { get; }
        public T2 d { get; }
        public OperationPair(T1 op, T2 d) { this.op = op; this.d = d; }
    }
}
