using System;
using BriveTor.ASM.Spider.Common;

namespace DirectedSpider.Utility
{
    /// <summary>
    /// How the spider names urls and decides which belong to the web application it captures.
    /// </summary>
    public static class WebUtility
    {
        /// <summary>
        /// The url as the spider keeps it: with its scheme (http when none is given) and without a trailing slash
        /// </summary>
        public static string SanitiseUrl(string url)
        {
            url = (url ?? "").Trim();
            if (!url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                url = "http://" + url;
            }
            return url.TrimEnd('/');
        }

        public static bool IsSameDomain(string url, string otherUrl)
        {
            // Hosts are compared apart from case. Ports and paths do not matter, and a subdomain
            // is a different host.
            return string.Equals(HostOf(url), HostOf(otherUrl), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Whether the url is part of the web application at the root url: on its host (or a subdomain of it, when
        /// subdomains are included) and, when restricted to the last virtual directory, beneath the root's folder
        /// </summary>
        public static bool IsWithinWebApp(string url, string rootUrl, ProgramSettings settings)
        {
            string host = HostOf(url);
            string rootHost = HostOf(rootUrl);
            if (host == null || rootHost == null)
            {
                return false;
            }
            // The leading dot keeps notexample.com from matching example.com.
            bool sameHost = string.Equals(host, rootHost, StringComparison.OrdinalIgnoreCase)
                            || (settings.includeSubdomains && host.EndsWith("." + rootHost, StringComparison.OrdinalIgnoreCase));
            if (!sameHost || !settings.restrictToLastVirtualDirectory)
            {
                return sameHost;
            }
            string rootPath = new Uri(rootUrl).AbsolutePath;
            // The folder is the root path up to its last slash: /app/login.aspx gives /app/, while
            // /app gives /, which is the whole host.
            string folder = rootPath.Substring(0, rootPath.LastIndexOf('/') + 1);
            return new Uri(url).AbsolutePath.StartsWith(folder, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Whether the url is on one of the domains the user added to the inclusion list
        /// </summary>
        public static bool IsWithinInclusionList(string url, ProgramSettings settings)
        {
            string host = HostOf(url);
            if (host == null || settings.inclusionDomains == null)
            {
                return false;
            }
            foreach (string domain in settings.inclusionDomains)
            {
                // Entries are trimmed and blank ones skipped; an entry covers its own host and
                // every subdomain.
                string included = domain.Trim();
                if (included.Length > 0 && (string.Equals(host, included, StringComparison.OrdinalIgnoreCase)
                                            || host.EndsWith("." + included, StringComparison.OrdinalIgnoreCase)))
                {
                    return true;
                }
            }
            return false;
        }

        private static string HostOf(string url)
        {
            Uri uri;
            // Sanitised first, so a url without a scheme still yields its host; null when it
            // cannot be parsed.
            return Uri.TryCreate(SanitiseUrl(url), UriKind.Absolute, out uri) ? uri.Host : null;
        }
    }
}
