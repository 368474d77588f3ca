namespace DirectedSpider.Common
{
    public enum SpiderResultType
    {
        /// <summary>
        /// Succeeded is the zero value. Program returns exit code 0 only when every site ends with
        /// this value.
        /// </summary>
        Succeeded,
        Failed,
        Skipped,
        Cancelled
    }
}
