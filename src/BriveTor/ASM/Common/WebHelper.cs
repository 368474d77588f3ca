/*
 * Reads one query value from a URL through UriExt. The Uri overload URL-decodes the value; the
 * string overload returns it raw.
 */
using System.Web;

namespace BriveTor.ASM.Common
{
    public class WebHelper
    {
        public static string GetDataFromUrl(string url, string key)
        {
            return new UriExt(url).Query[key];
        }

        public static string GetDataFromUrl(System.Uri url, string key)
        {
            return HttpUtility.UrlDecode(new UriExt(url).Query[key]);
        }
    }
}
