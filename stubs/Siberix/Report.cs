// Stand-in for Siberix.Report.Report (Siberix Report Writer, a commercial library): loads the report
// markup that ReportExtractor writes (Style with Font and Brush, text, Image Source=, Link
// Reference=) and publishes it as a PDF with PDFsharp, laying the text out as flowing paragraphs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace Siberix.Report
{
    public enum FileFormat
    {
        PDF
    }

    public class Report
    {
        private const double Margin = 40;
        private XDocument document;

        public void Load(Stream stream)
        {
            document = XDocument.Load(stream);
        }

        public void Publish(Stream stream, FileFormat format)
        {
            if (GlobalFontSettings.FontResolver == null && Environment.OSVersion.Platform != PlatformID.Win32NT)
                GlobalFontSettings.FontResolver = new FileFontResolver();
            var writer = new Writer(document);
            // PDFsharp's deflate streams carry a wrong checksum under Mono: the PDF is written uncompressed.
            if (Type.GetType("Mono.Runtime") != null)
            {
                writer.Pdf.Options.NoCompression = true;
                writer.Pdf.Options.CompressContentStreams = false;
            }
            writer.Write(document.Root);
            writer.Flush();
            writer.Pdf.Save(stream, false);
        }

        private class Run
        {
            public string Text;
            public XFont Font;
            public XBrush Brush;
            public string Link;
        }

        private class Writer
        {
            public readonly PdfDocument Pdf = new PdfDocument();
            private readonly Dictionary<string, XElement> styles = new Dictionary<string, XElement>(StringComparer.OrdinalIgnoreCase);
            private readonly List<Run> runs = new List<Run>();
            private PdfPage page;
            private XGraphics gfx;
            private double y;

            public Writer(XDocument doc)
            {
                foreach (XElement style in doc.Descendants().Where(e => e.Name.LocalName == "Style" && e.Attribute("Id") != null))
                    styles[style.Attribute("Id").Value] = style;
            }

            public void Write(XElement element)
            {
                string name = element.Name.LocalName;
                if (name == "Style" || name == "Font" || name == "Brush")
                    return;
                if (name == "Image")
                {
                    Flush();
                    DrawImage((string)element.Attribute("Source"));
                    return;
                }
                bool inline = name == "Link";
                if (!inline)
                    Flush();
                foreach (XNode node in element.Nodes())
                {
                    var text = node as XText;
                    if (text != null)
                        AddText(text.Value, element);
                    else if (node is XElement)
                        Write((XElement)node);
                }
                if (!inline)
                    Flush();
            }

            private void AddText(string text, XElement owner)
            {
                XElement style = StyleOf(owner);
                XElement font = style?.Element(style.Name.Namespace + "Font");
                XElement brush = style?.Element(style.Name.Namespace + "Brush");
                var fontStyle = XFontStyleEx.Regular;
                if (IsTrue(font, "Bold"))
                    fontStyle |= XFontStyleEx.Bold;
                if (IsTrue(font, "Italic"))
                    fontStyle |= XFontStyleEx.Italic;
                if (IsTrue(font, "Underline"))
                    fontStyle |= XFontStyleEx.Underline;
                double size;
                if (font == null || !double.TryParse((string)font.Attribute("Size"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out size))
                    size = 10;
                var xfont = new XFont((string)font?.Attribute("Name") ?? "Arial", size, fontStyle);
                XBrush xbrush = XBrushes.Black;
                string color = (string)brush?.Attribute("Color");
                if (!string.IsNullOrEmpty(color) && color.StartsWith("#") && color.Length == 7)
                    xbrush = new XSolidBrush(XColor.FromArgb(Convert.ToInt32(color.Substring(1), 16) | unchecked((int)0xFF000000)));
                XElement link = owner.AncestorsAndSelf().FirstOrDefault(e => e.Name.LocalName == "Link");
                string[] lines = text.Replace("\r\n", "\n").Split('\n');
                for (int i = 0; i < lines.Length; i++)
                {
                    if (i > 0)
                        runs.Add(new Run { Text = "\n" });
                    foreach (string word in lines[i].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                        runs.Add(new Run { Text = word, Font = xfont, Brush = xbrush, Link = (string)link?.Attribute("Reference") });
                }
            }

            private XElement StyleOf(XElement owner)
            {
                foreach (XElement e in owner.AncestorsAndSelf())
                {
                    XElement style;
                    string id = (string)e.Attribute("Style");
                    if (id != null && styles.TryGetValue(id, out style))
                        return style;
                }
                return null;
            }

            private static bool IsTrue(XElement e, string attribute)
            {
                return string.Equals((string)e?.Attribute(attribute), "true", StringComparison.OrdinalIgnoreCase);
            }

            // Lays the collected words out in lines across the page width.
            public void Flush()
            {
                var line = new List<Run>();
                double width = 0;
                foreach (Run run in runs)
                {
                    if (run.Text == "\n")
                    {
                        DrawLine(line);
                        line.Clear();
                        width = 0;
                        continue;
                    }
                    Page();
                    double w = gfx.MeasureString(run.Text + " ", run.Font).Width;
                    if (line.Count > 0 && width + w > page.Width.Point - 2 * Margin)
                    {
                        DrawLine(line);
                        line.Clear();
                        width = 0;
                    }
                    line.Add(run);
                    width += w;
                }
                DrawLine(line);
                runs.Clear();
            }

            private void DrawLine(List<Run> line)
            {
                if (line.Count == 0)
                    return;
                double height = line.Max(r => r.Font.GetHeight());
                Space(height);
                double x = Margin;
                foreach (Run run in line)
                {
                    XSize size = gfx.MeasureString(run.Text + " ", run.Font);
                    gfx.DrawString(run.Text, run.Font, run.Brush, x, y + height, XStringFormats.BaseLineLeft);
                    if (!string.IsNullOrEmpty(run.Link))
                        page.AddWebLink(new PdfSharp.Pdf.PdfRectangle(gfx.Transformer.WorldToDefaultPage(new XRect(x, y, size.Width, height))), run.Link);
                    x += size.Width;
                }
                y += height * 1.2;
            }

            private void DrawImage(string source)
            {
                if (string.IsNullOrEmpty(source) || !File.Exists(Path.GetFullPath(source.Replace('\\', Path.DirectorySeparatorChar))))
                    return;
                using (XImage image = XImage.FromFile(Path.GetFullPath(source.Replace('\\', Path.DirectorySeparatorChar))))
                {
                    Page();
                    double width = Math.Min(image.PointWidth, page.Width.Point - 2 * Margin);
                    double height = image.PointHeight * width / image.PointWidth;
                    Space(Math.Min(height, page.Height.Point - 2 * Margin));
                    gfx.DrawImage(image, Margin, y, width, height);
                    y += height + 6;
                }
            }

            private void Page()
            {
                if (page != null)
                    return;
                page = Pdf.AddPage();
                gfx = XGraphics.FromPdfPage(page);
                y = Margin;
            }

            private void Space(double height)
            {
                Page();
                if (y + height > page.Height.Point - Margin && y > Margin)
                {
                    gfx.Dispose();
                    page = null;
                    Page();
                }
            }
        }

        // Finds a font family among the machine's font files (e.g. Arial as arial.ttf), else DejaVu Sans.
        private class FileFontResolver : IFontResolver
        {
            private static readonly string[] folders = { "/usr/share/fonts", "/usr/local/share/fonts", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".fonts") };

            public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
            {
                string suffix = bold && italic ? "-BoldOblique" : bold ? "-Bold" : italic ? "-Oblique" : "";
                string[] files = folders.Where(Directory.Exists).SelectMany(f => Directory.GetFiles(f, "*.ttf", SearchOption.AllDirectories)).ToArray();
                string family = familyName.Replace(" ", "");
                string file = files.FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), family + (bold ? "bd" : "") + (italic ? "i" : ""), StringComparison.OrdinalIgnoreCase))
                    ?? files.FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), family, StringComparison.OrdinalIgnoreCase))
                    ?? files.FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == "DejaVuSans" + suffix)
                    ?? files.FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == "DejaVuSans")
                    ?? files.FirstOrDefault();
                if (file == null)
                    return null;
                return new FontResolverInfo(file, bold && !file.Contains("Bold") && !file.EndsWith("bd.ttf"), italic && !file.Contains("Oblique") && !file.EndsWith("i.ttf"));
            }

            public byte[] GetFont(string faceName)
            {
                return File.ReadAllBytes(faceName);
            }
        }
    }
}
