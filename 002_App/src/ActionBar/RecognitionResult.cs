namespace ActionBar
{
    /// <summary>
    /// What a recognised phrase means to the listening session.
    /// </summary>
    public enum RecognitionResult
    {
        None,
        Wake,
        Google,
        Command,
        Cancel,
        Open,
        Search
    }
}
