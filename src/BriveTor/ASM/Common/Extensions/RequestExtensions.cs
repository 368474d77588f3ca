/*
 * Tells whether an HTTP request was sent as an XMLHttpRequest, by checking its X-Requested-With
 * header.
 */
using System.Runtime.CompilerServices;
using System.Web;
using System.Xml.Linq;

namespace BriveTor.ASM.Common.Extensions
{
    public static class RequestExtensions
    {
        public static bool IsAjax(this HttpRequest request) {
            // The comparison is exact and case-sensitive; a missing header reads as null and gives
            // false.
            return request.Headers["X-Requested-With"] == "XMLHttpRequest";
        }
    }
}
