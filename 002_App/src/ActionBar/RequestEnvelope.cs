namespace ActionBar {
    /// <summary>
    /// The body of a request frame, {requestType, requestId, requestData}; the names are the wire
    /// names, written as they are by JavaScriptSerializer.
    /// </summary>
    internal sealed class RequestEnvelope<T1, T2, T3> {
        public T1 requestType { get; }
        public T2 requestId { get; }
        public T3 requestData { get; }
        public RequestEnvelope(T1 requestType, T2 requestId, T3 requestData) { this.requestType = requestType; this.requestId = requestId; this.requestData = requestData; }
    }
}
