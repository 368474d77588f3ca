/*
 * Holds a capture status and a reason text for one crawled resource; a new result starts as
 * Unvisited, with that status's name as its reason.
 */
using CaptureResult = DirectedSpider.Common.UrlResult.CaptureResult;

namespace DirectedSpider
{
    public class PageResult
    {
        public PageResult()
        {
            UrlResult = CaptureResult.Unvisited;
            Reason = UrlResult.ToString();
        }

        public CaptureResult UrlResult { get; set; }
        public string Reason { get; set; }

        public PageResult DeepClone()
        {
            return (PageResult)(MemberwiseClone());
        }
    }
}
