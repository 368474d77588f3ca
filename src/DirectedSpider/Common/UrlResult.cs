namespace DirectedSpider.Common
{
    /// <summary>
    /// The outcome of visiting one url (a page, script, style sheet or object) during a spidering session.
    /// </summary>
    public static class UrlResult
    {
        public enum CaptureResult
        {
            /// <summary>
            /// Unvisited is the zero value; PageResult also sets it explicitly.
            /// </summary>
            Unvisited,
            Successful,
            Skipped,
            Error,
            Timeout
        }
    }
}
