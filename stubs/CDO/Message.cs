// Stand-in for CDO.Message (CDO for Windows 2000, a COM library): builds an MHTML (MIME
// multipart/related) message from a web page and the images, scripts and style sheets it names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace CDO
{
    public enum CdoMHTMLFlags
    {
        cdoSuppressNone = 0
    }

    public class BodyPart
    {
        public string ContentTransferEncoding = "quoted-printable";
    }

    public class Message
    {
        private static readonly Regex resourceRx = new Regex(
            @"<(?:img|script|input|embed|body|table|td|th)\b[^>]*?\b(?:src|background)\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+))" +
            @"|<link\b[^>]*?\bhref\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+))",
            RegexOptions.IgnoreCase);

        private Uri pageUri;
        private string html;
        private readonly List<KeyValuePair<Uri, byte[]>> parts = new List<KeyValuePair<Uri, byte[]>>();

        public bool MimeFormatted { get; set; }

        public BodyPart HTMLBodyPart { get; } = new BodyPart();

        // Reads the page at URL (a path, a file:// or an http(s):// address) and every resource it names;
        // a resource that can't be read is left out, the page itself must be there.
        public void CreateMHTMLBody(string URL, CdoMHTMLFlags Flags, string UserName, string Password)
        {
            if (Path.IsPathRooted(URL) || !Uri.TryCreate(URL, UriKind.Absolute, out pageUri))
                pageUri = new Uri(Path.GetFullPath(URL));
            html = Encoding.UTF8.GetString(Fetch(pageUri, UserName, Password));
            parts.Clear();
            var seen = new HashSet<string>();
            foreach (Match m in resourceRx.Matches(html))
            {
                string link = null;
                for (int g = 1; g <= 6 && string.IsNullOrEmpty(link); g++)
                    link = m.Groups[g].Value;
                if (string.IsNullOrEmpty(link) || link.StartsWith("data:", StringComparison.OrdinalIgnoreCase) || link.StartsWith("#"))
                    continue;
                Uri uri;
                if (!Uri.TryCreate(pageUri, WebUtility.HtmlDecode(link), out uri) || !seen.Add(uri.AbsoluteUri))
                    continue;
                try
                {
                    parts.Add(new KeyValuePair<Uri, byte[]>(uri, Fetch(uri, UserName, Password)));
                }
                catch (Exception)
                {
                }
            }
        }

        public ADODB.Stream GetStream()
        {
            string boundary = "----=_NextPart_000_0000_" + Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant();
            var sb = new StringBuilder();
            sb.Append("MIME-Version: 1.0\r\n");
            sb.Append("Date: ").Append(DateTime.UtcNow.ToString("r")).Append("\r\n");
            sb.Append("Content-Type: multipart/related;\r\n\ttype=\"text/html\";\r\n\tboundary=\"").Append(boundary).Append("\"\r\n\r\n");
            sb.Append("This is a multi-part message in MIME format.\r\n\r\n");

            sb.Append("--").Append(boundary).Append("\r\n");
            sb.Append("Content-Type: text/html;\r\n\tcharset=\"utf-8\"\r\n");
            sb.Append("Content-Transfer-Encoding: ").Append(HTMLBodyPart.ContentTransferEncoding).Append("\r\n");
            sb.Append("Content-Location: ").Append(pageUri.AbsoluteUri).Append("\r\n\r\n");
            byte[] body = Encoding.UTF8.GetBytes(html);
            if (string.Equals(HTMLBodyPart.ContentTransferEncoding, "quoted-printable", StringComparison.OrdinalIgnoreCase))
                sb.Append(QuotedPrintable(body));
            else if (string.Equals(HTMLBodyPart.ContentTransferEncoding, "base64", StringComparison.OrdinalIgnoreCase))
                sb.Append(Convert.ToBase64String(body, Base64FormattingOptions.InsertLineBreaks));
            else
                sb.Append(html);
            sb.Append("\r\n\r\n");

            foreach (var part in parts)
            {
                sb.Append("--").Append(boundary).Append("\r\n");
                sb.Append("Content-Type: ").Append(ContentType(part.Key)).Append("\r\n");
                sb.Append("Content-Transfer-Encoding: base64\r\n");
                sb.Append("Content-Location: ").Append(part.Key.AbsoluteUri).Append("\r\n\r\n");
                sb.Append(Convert.ToBase64String(part.Value, Base64FormattingOptions.InsertLineBreaks)).Append("\r\n\r\n");
            }
            sb.Append("--").Append(boundary).Append("--\r\n");
            return new ADODB.Stream(Encoding.UTF8.GetBytes(sb.ToString()));
        }

        private static byte[] Fetch(Uri uri, string userName, string password)
        {
            if (uri.IsFile)
                return File.ReadAllBytes(uri.LocalPath);
            using (var client = new WebClient())
            {
                if (!string.IsNullOrEmpty(userName))
                    client.Credentials = new NetworkCredential(userName, password);
                else
                    client.UseDefaultCredentials = true;
                return client.DownloadData(uri);
            }
        }

        private static string ContentType(Uri uri)
        {
            switch (Path.GetExtension(uri.AbsolutePath).ToLowerInvariant())
            {
                case ".png": return "image/png";
                case ".gif": return "image/gif";
                case ".jpg":
                case ".jpeg": return "image/jpeg";
                case ".bmp": return "image/bmp";
                case ".ico": return "image/x-icon";
                case ".svg": return "image/svg+xml";
                case ".css": return "text/css";
                case ".js": return "application/x-javascript";
                case ".htm":
                case ".html": return "text/html";
                default: return "application/octet-stream";
            }
        }

        // Quoted-printable (RFC 2045): line breaks kept, lines folded at 76 with soft breaks.
        private static string QuotedPrintable(byte[] bytes)
        {
            var sb = new StringBuilder();
            int lineLength = 0;
            for (int i = 0; i < bytes.Length; i++)
            {
                byte b = bytes[i];
                if (b == '\r' && i + 1 < bytes.Length && bytes[i + 1] == '\n')
                {
                    sb.Append("\r\n");
                    lineLength = 0;
                    i++;
                    continue;
                }
                if (b == '\n')
                {
                    sb.Append("\r\n");
                    lineLength = 0;
                    continue;
                }
                bool atLineEnd = i + 1 == bytes.Length || bytes[i + 1] == '\r' || bytes[i + 1] == '\n';
                string token = (b >= 33 && b <= 126 && b != '=') || ((b == ' ' || b == '\t') && !atLineEnd)
                    ? ((char)b).ToString()
                    : "=" + b.ToString("X2");
                if (lineLength + token.Length > 75)
                {
                    sb.Append("=\r\n");
                    lineLength = 0;
                }
                sb.Append(token);
                lineLength += token.Length;
            }
            return sb.ToString();
        }
    }
}
