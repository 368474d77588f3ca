using System.Xml;

namespace DirectedSpider.Common
{
    /// <summary>
    /// The outcome of spidering one site: how it ended, its page counts, its sitemap and where its capture was put.
    /// </summary>
    public class SpiderResult
    {
        /// <summary>
        /// Everything is left null, and Type is Succeeded because that is the enum's zero value.
        /// </summary>
        public SpiderResult()
        {
        }

        /// <summary>
        /// Url, SiteMap and OutputLocation stay null here.
        /// </summary>
        public SpiderResult(string message, string reason, SpiderResultType type, UrlNode.CounterStats stats)
        {
            Message = message;
            Reason = reason;
            Type = type;
            Stats = stats;
        }

        public string Url { get; set; }
        public string Message { get; set; }
        public string Reason { get; set; }
        public SpiderResultType Type { get; set; }
        public UrlNode.CounterStats Stats { get; set; }
        public XmlDocument SiteMap { get; set; }
        public string OutputLocation { get; set; }
    }
}
