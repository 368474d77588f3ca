/*
 * Extends Uri to append query pairs, using UrlHelper.Combine on its string form.
 */
using System;
namespace BriveTor.ASM.Common
{
    public static class UriExtensions {
        public static Uri AddQueryParameters(this Uri uri, params QueryPair[] queryPairs) {
            return new Uri(UrlHelper.Combine(uri.ToString(), queryPairs));
        }
    }
}
