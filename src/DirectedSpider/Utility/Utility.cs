using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;
using Microsoft.Win32;
using BriveTor.ASM.Common;
using BriveTor.ASM.Spider.Common;
using DirectedSpider.Common;

namespace DirectedSpider.Utility
{
    public static class Utility
    {
        /// <summary>
        /// Where each capture's output folder is recorded, under the hash of its site's url; the client's web
        /// application import reads it from there once the spider has finished.
        /// </summary>
        public const string WebCaptureSessionsKey = @"SOFTWARE\LowRegistry\BriveTor\lanroNiaWebCapture\Sessions";

        public static bool IsValidUrl(string url)
        {
            Uri uri;
            return Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        public static void PauseForMilliSeconds(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }

        /// <summary>
        /// The folder of this site's capture: a folder named after its host (and the time of capture) in the output directory
        /// </summary>
        public static string ConstructOutputDirectory(string url, ProgramSettings settings)
        {
            return Path.Combine(settings.captureOutputDirectory, new Uri(url).Host + DateTime.Now.ToString("_yyyyMMdd_HHmmss"));
        }

        /// <summary>
        /// Moves the content store (pages, scripts, style sheets, objects, sitemap) into the site's output folder and
        /// records that folder for the site's url
        /// </summary>
        public static void MoveContentStoreToOutputFolder(ProgramSettings settings, SpiderResult result)
        {
            // The parent must exist before Directory.Move can put the store beneath it.
            Directory.CreateDirectory(settings.captureOutputDirectory);
            if (Directory.Exists(settings.ContentStoreRoot))
            {
                // Directory.Move fails when the destination already exists or lies on another
                // volume.
                Directory.Move(settings.ContentStoreRoot, result.OutputLocation);
            }
            else
            {
                // Without a content store the folder is still created, so the recorded location
                // exists.
                Directory.CreateDirectory(result.OutputLocation);
            }

            // Creates the key on first use. The value name is the MD5 hash string of the url, so a
            // site captured again overwrites its earlier entry.
            using (RegistryKey sessions = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(WebCaptureSessionsKey))
            {
                sessions.SetValue(MD5Utility.GetHashString(result.Url), result.OutputLocation);
            }
        }

        /// <summary>
        /// The sitemap: each page reached from the root, nested as it was found, with the result of its capture
        /// </summary>
        public static XmlDocument ExportToXml(UrlNode root, ProgramSettings settings)
        {
            var sitemap = new XmlDocument();
            var rootElement = (XmlElement)sitemap.AppendChild(sitemap.CreateElement("Sitemap"));
            rootElement.SetAttribute("Url", root.Url);
            // The root url gets its own Page under Sitemap, and every child is nested under the
            // page it was found from.
            AppendPage(rootElement, root);
            return sitemap;
        }

        private static void AppendPage(XmlElement parent, UrlNode node)
        {
            var page = (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement("Page"));
            page.SetAttribute("Url", node.Url);
            page.SetAttribute("Title", node.Title ?? "");
            page.SetAttribute("Level", node.Level.ToString());
            page.SetAttribute("Result", node.PageResult.UrlResult.ToString());
            page.SetAttribute("Reason", node.PageResult.Reason);
            page.SetAttribute("HasForm", node.HasForm.ToString());
            foreach (UrlNode child in node.Children)
            {
                AppendPage(page, child);
            }
        }

        /// <summary>
        /// What tells one form from another: its action and the names of its text fields
        /// </summary>
        public static string GetFormFingerPrint(WatiN.Core.Form form)
        {
            // Example: action /login with text fields user and pass gives "/login;user;pass"
            // before hashing. Field order counts, and a missing action or name leaves an empty
            // part.
            var fingerPrint = new StringBuilder(form.GetAttributeValue("action"));
            foreach (WatiN.Core.TextField field in form.TextFields)
            {
                fingerPrint.Append(';').Append(field.GetAttributeValue("name"));
            }
            return MD5Utility.GetHashString(fingerPrint.ToString());
        }
    }
}
