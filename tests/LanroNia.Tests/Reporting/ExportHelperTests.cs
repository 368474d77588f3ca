using System;
using System.IO;
using BriveTor.ASM.Common.Reporting;
using Xunit;

namespace LanroNia.Tests.Reporting
{
    // A report page is exported as one .mht file that carries the page and the images it shows.
    public class ExportHelperTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own folder under the temp path, so parallel runs share no
        /// files; Dispose removes it with everything in it.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "ExportHelperTests-" + Guid.NewGuid().ToString("N"));

        public ExportHelperTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void WritesThePageAndItsImagesToAnMht()
        {
            byte[] chart = { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 };
            File.WriteAllBytes(Path.Combine(dir, "chart.png"), chart);
            string mht = Path.Combine(dir, "report.mht");
            // ExportToMHT works through this file, and the test expects it gone once the export is
            // written.
            string temp = Path.Combine(dir, "report.tmp");

            ExportHelper.ExportToMHT("<html><body><p>Compatibility report</p><img src=\"chart.png\"></body></html>",
                new Uri(Path.Combine(dir, "report.htm")), mht, temp);

            string written = File.ReadAllText(mht);
            Assert.Contains("Content-Type: multipart/related", written);
            Assert.Contains("Compatibility report", written);
            // The relative "chart.png" resolves against the page URI given to ExportToMHT, so its
            // part is located by that absolute file URI.
            Assert.Contains("Content-Location: " + new Uri(Path.Combine(dir, "chart.png")).AbsoluteUri, written);
            Assert.Contains(Convert.ToBase64String(chart), written);
            Assert.False(File.Exists(temp));
        }

        // The background image a report's style sheet gives a cell (its RAG, by the cell's id) is that cell's image in the export.
        [Fact]
        public void AStyledCellsBackgroundImageBecomesItsImage()
        {
            string html = ExportHelper.PrepareToMht("<html><head><style>#RagRed { background: url('images/red.png') }</style></head>"
                + "<body><table><tr><td id=\"RagRed\"></td></tr></table></body></html>", new Uri("http://127.0.0.1:8199/Reporting/EstateViewReport.aspx"));

            // The style sheet's relative URL resolves against the page's folder: "images/red.png"
            // under .../Reporting/EstateViewReport.aspx gives .../Reporting/images/red.png.
            Assert.Contains("src=\"http://127.0.0.1:8199/Reporting/images/red.png\"", html);
        }
    }
}
