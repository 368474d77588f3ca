using System;
using System.IO;
using System.Windows.Forms;
using LanroNiaAutomation;
using Xunit;

namespace LanroNia.Tests.Client
{
    // The client started with an automation file imports the MSI files it lists: each listed file is checked (it
    // exists, it is an .msi) and the import starts with those that pass; the automation window logs each step.
    public class AutomationTests : IDisposable
    {
        /// <summary>
        /// xUnit makes one instance per test, so each test gets its own folder, removed in Dispose.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "AutomationTests-" + Guid.NewGuid().ToString("N"));

        public AutomationTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ImportsOnlyTheListedMsiFilesThatExist()
        {
            string notes = Path.Combine(dir, "notes.txt");
            File.WriteAllText(notes, "not a package");
            string xml = Path.Combine(dir, "automation.xml");
            // One listed file is missing and the other isn't an .msi, so neither passes the
            // checks, yet the import step is still logged.
            File.WriteAllText(xml,
                "<lanroniaautomation lanroniausername='admin' lanroniapassword='secret' GenerateReport='false'>" +
                "<reportoutputpath>" + dir + "</reportoutputpath>" +
                "<import><applicationpath>" + Path.Combine(dir, "missing.msi") + "</applicationpath></import>" +
                "<import><applicationpath>" + notes + "</applicationpath></import></lanroniaautomation>");

            new Automation().Automate(xml, null, null);

            // The logging window stays open after Automate returns; it is found by name and closed
            // in finally.
            Form window = Application.OpenForms["LoggingWindow"];
            try
            {
                string log = window.Controls["txtOutput"].Text;
                // The log's text has two spaces before the dash.
                Assert.Contains("Reporting output path is:  - " + dir, log);
                Assert.Contains(Path.Combine(dir, "missing.msi") + " does not exist or is not accessible.", log);
                Assert.Contains("error - You cannot import a non .msi file", log);
                Assert.Contains("Importing - Starting the MSI imports...", log);
            }
            finally
            {
                window.Close();
            }
        }
    }
}
