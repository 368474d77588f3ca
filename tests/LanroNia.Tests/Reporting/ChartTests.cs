using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using BriveTor.ASM;
using BriveTor.ASM.BusinessLogic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Charts.Appearance;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Controls;
using LanroNia.Tests.Server;
using Xunit;

namespace LanroNia.Tests.Reporting
{
    // The server draws the RAG charts the client shows: a pie of RAG counts (the complexity chart of AppComplexity,
    // through ChartFacade and ASMChart.GetRagChartImageBytesFromRags) and the issue distribution of a report, a bar
    // per group and RAG at the per cent of the portfolio it holds.
    [Collection("WebServicesBaseUrl")]
    public class ChartTests
    {
        /// <summary>
        /// Only exact ARGB matches are counted, so blended edge pixels are left out.
        /// </summary>
        static int Count(Bitmap image, Color colour, int x0, int x1)
        {
            int count = 0;
            for (int x = x0; x < x1; x++)
            {
                for (int y = 0; y < image.Height; y++)
                {
                    if (image.GetPixel(x, y).ToArgb() == colour.ToArgb())
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        // the tallest run of a colour in the columns x0..x1
        static int Height(Bitmap image, Color colour, int x0, int x1)
        {
            int height = 0;
            for (int x = x0; x < x1; x++)
            {
                // The height is the largest single-column count of the colour.
                height = System.Math.Max(height, Count(image, colour, x, x + 1));
            }
            return height;
        }

        [Fact]
        public void ComplexityPieFromTheServerGivesEachRagItsShare()
        {
            int port;
            // StartServer hosts the web services, and the finally block always stops the server.
            Process xsp = WebServicesTests.StartServer(out port);
            try
            {
                // The test shares the "WebServicesBaseUrl" collection with other classes that set
                // this static.
                WebServiceFactory.WebServicesBaseUrl = "http://127.0.0.1:" + port + "/";
                // 0 simple (green), 1 normal (amber), 3 complex (red) applications
                using (var panel = new GenericPieChartPanel(0, 1, 3))
                using (var image = new Bitmap(new MemoryStream(panel.ConvertImageToBytes())))
                {
                    int red = Count(image, BriveTorColours.RAGRed, 0, image.Width);
                    int amber = Count(image, BriveTorColours.RAGAmber, 0, image.Width);
                    Assert.Equal(0, Count(image, BriveTorColours.RAGGreen, 0, image.Width));
                    // One amber to three red makes red's area about three times amber's, allowing
                    // 10% either way.
                    Assert.InRange(red, amber * 2.7, amber * 3.3);
                    // The pie's area lies between 60% of a circle of radius 60 (about 6782 pixels)
                    // and a circle of radius 62 (about 12070 pixels).
                    Assert.InRange(red + amber, 0.6 * 3.14 * 60 * 60, 3.14 * 62 * 62);
                }
            }
            finally
            {
                WebServicesTests.StopServer(xsp);
            }
        }

        [Fact]
        public void IssueDistributionOfAQuickStartReportIsABarPerGroupAndRag()
        {
            // 4 applications: in Files, 1 and 2 red (2 amber too), 3 amber only; in Registry, 4 customised red
            string xml = "<report selected-analysed-apps-count='4'>" +
                "<group id='files' name='Files'><rule id='f1' rag='10'><app id='1'/><app id='2'/></rule>" +
                "<rule id='f2' rag='5'><app id='2'/><app id='3'/></rule></group>" +
                "<group id='reg' name='Registry'><rule id='r1' rag='5' cst_rule_rag='10'><app id='4'/></rule></group></report>";
            int tMax = 0, tPortfolio = 0;

            DataTable data = ReportExtractor.GetIssueDistributionData(xml, ref tMax, ref tPortfolio);
            var appearance = new ChartAppearance { Size = new Size(300, 200) };
            appearance.Labels.Visible = false;
            appearance.Legend.Visible = false;
            byte[] png = ASMChart.GetIssueDistributionBarChartBytes(data, appearance);

            Assert.Equal(4, tPortfolio);
            // Row order is name, red, amber, green, as a percentage of 4 applications. In Files, 2
            // red apps give 50, 1 amber-only app gives 25, and the untouched app gives 25. In
            // Registry, the customised rag of 10 counts app 4 as red.
            Assert.Equal(new object[] { "Files", 50, 25, 25 }, data.Rows[0].ItemArray);
            Assert.Equal(new object[] { "Registry", 25, 0, 75 }, data.Rows[1].ItemArray);
            using (var image = new Bitmap(new MemoryStream(png)))
            {
                // the plot is 200 - 8 - 16 (group names) = 176 pixels high
                Assert.Equal(88, Height(image, BriveTorColours.RAGRed, 0, 150));
                Assert.Equal(44, Height(image, BriveTorColours.RAGAmber, 0, 150));
                Assert.Equal(44, Height(image, BriveTorColours.RAGGreen, 0, 150));
                Assert.Equal(44, Height(image, BriveTorColours.RAGRed, 150, 300));
                Assert.Equal(0, Height(image, BriveTorColours.RAGAmber, 150, 300));
                Assert.Equal(132, Height(image, BriveTorColours.RAGGreen, 150, 300));
            }
        }
    }
}
