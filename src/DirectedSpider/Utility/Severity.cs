namespace DirectedSpider.Utility
{
    /// <summary>
    /// Written by name into each log line.
    /// </summary>
    public enum Severity
    {
        Debug,
        Info,
        Warn,
        Error
    }
}
