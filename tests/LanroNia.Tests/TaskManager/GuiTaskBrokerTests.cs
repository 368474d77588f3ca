using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using BriveTor.MSI;
using TaskManager;
using Xunit;
using Record = BriveTor.MSI.Record;

namespace LanroNia.Tests.TaskManager
{
    // The client's task manager: GuiTaskBroker hands each file to the TaskController, whose worker threads run the
    // tasks named in the task config (created by reflection) and write each file's results to the batch results log.
    public class GuiTaskBrokerTests : IDisposable
    {
        /// <summary>
        /// A unique folder per test instance, so tests run side by side never share results or
        /// output.
        /// </summary>
        private readonly string _name = "lanronia_tm_" + Guid.NewGuid().ToString("N");
        private readonly string _dir;

        public GuiTaskBrokerTests()
        {
            _dir = Path.Combine(Path.GetTempPath(), _name);
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            // Recursive, because the batch leaves its results log and the file's output folder
            // inside the directory.
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Holds the last TaskStatusChanged the broker raised; the tests read its Status and
        /// LogFile once the batch is over.
        /// </summary>
        private GuiTaskBroker.TaskStatus _lastStatus;

        /// <summary>
        /// Runs one file through a broker made for the given task config and waits for Finished;
        /// the broker is returned for the caller to dispose.
        /// </summary>
        private GuiTaskBroker.FileTasks Run(string taskConfigXml, out GuiTaskBroker broker)
        {
            string input = Path.Combine(_dir, "site");
            // A placeholder file is written only when no folder "site" is there, so a test that
            // built the site folder keeps it as the input.
            if (!Directory.Exists(input)) File.WriteAllText(input, "content");
            broker = new GuiTaskBroker((SynchronizationContext)null, "Tests", "Tests", "http://localhost/", taskConfigXml, 1) { ResultsDir = _dir };
            broker.Configuration.OutputLocation = Config.OutputLocationEnum.ExplicitInNamedVar; // as the client's import sets it
            var finished = new ManualResetEvent(false);
            var file = new GuiTaskBroker.FileTasks(input);
            // Subscribed before Start so that no status change of the run is missed.
            broker.TaskStatusChanged += s => _lastStatus = s;
            broker.Start(new List<GuiTaskBroker.FileTasks> { file });
            broker.Finished += (s, e) => finished.Set();
            // A bounded wait, so a batch that never finishes fails the test after 60 s instead of
            // hanging it.
            Assert.True(finished.WaitOne(TimeSpan.FromSeconds(60)), "the broker never reported the batch finished");
            return file;
        }

        [Fact]
        public void ATaskTheConfigNamesRunsOnTheFileAndItsResultIsLogged()
        {
            GuiTaskBroker broker;
            GuiTaskBroker.FileTasks file = Run("<TaskConfig><ASMFileSystemToMSITask/></TaskConfig>", out broker);
            using (broker)
            {
                Assert.Equal(1, file.CompletedTaskCount);
                Assert.False(broker.TasksRunning());

                // The log is disposed before it is read, so the file is opened only after the
                // broker is done with it.
                broker.ResultsLog.Dispose();
                var log = new XmlDocument();
                using (Stream results = File.OpenRead(broker.ResultsLog.OutFile))
                {
                    log.Load(results);
                }
                Assert.NotNull(log.SelectSingleNode("/TaskResults/File[@target='" + file.FileName + "']"));
                Assert.True(Directory.Exists(Path.Combine(_dir, "Tests"))); // the file's output folder, beside it
            }
        }

        [Fact]
        public void AFolderIsMadeIntoAnMsiThroughWiX()
        {
            // {0} is the site folder, {1} the output folder and {2} the WiX folder; the braces are
            // filled by string.Format.
            const string config = "<TaskConfig><ASMFileSystemToMSITask WIXPath='{2}' SFTToMSIOutputFolder='{1}'><FileCommands><FileCommand file='{0}'>" +
                                  "<ProductInfo><ProductInfo><ProductName>Site</ProductName><CompanyName>Tests</CompanyName><ProductVersion>2.0.0.0</ProductVersion></ProductInfo></ProductInfo>" +
                                  "</FileCommand></FileCommands></ASMFileSystemToMSITask></TaskConfig>";
            string site = Path.Combine(_dir, "site");
            Directory.CreateDirectory(Path.Combine(site, "scripts"));
            File.WriteAllText(Path.Combine(site, "index.html"), "<html/>");
            File.WriteAllText(Path.Combine(site, "scripts", "app.js"), "run();");
            GuiTaskBroker broker;
            // WiX is looked for in the test's own base directory.
            GuiTaskBroker.FileTasks file = Run(string.Format(config, site, _dir, AppDomain.CurrentDomain.BaseDirectory), out broker);
            using (broker)
            {
                // When the task didn't complete, the failure message carries the task's log.
                Assert.True(1 == file.CompletedTaskCount, _lastStatus.LogFile == null ? "" : File.ReadAllText(_lastStatus.LogFile));
                // Single also asserts that the batch made exactly one MSI anywhere under the
                // folder.
                string msi = Directory.GetFiles(_dir, "*.msi", SearchOption.AllDirectories).Single();
                using (var db = new Database(msi, Database.PersistModeEnum.ReadOnly))
                using (View view = db.OpenView("SELECT `FileName` FROM `File`"))
                using (View product = db.OpenView("SELECT `Value` FROM `Property` WHERE `Property` = 'ProductName'"))
                {
                    view.Execute();
                    var files = new List<string>();
                    // Fetch returns null after the last row; each record is disposed as it is
                    // read.
                    for (Record row = view.Fetch(); row != null; row = view.Fetch())
                        using (row) files.Add(row.GetString(0));
                    // Sorted, since the File table's row order is not what is asserted.
                    Assert.Equal(new[] { "app.js", "index.html" }, files.OrderBy(f => f));
                    product.Execute();
                    using (Record row = product.Fetch()) Assert.Equal("Site", row.GetString(0));
                }
            }
        }

        [Fact]
        public void ATaskThatThrowsFailsTheFileWithTheReasonInItsLog()
        {
            // WIXPath names a folder that isn't there, so the task throws and the file fails.
            const string config = "<TaskConfig><ASMFileSystemToMSITask WIXPath='/nonexistent' SFTToMSIOutputFolder='{1}'><FileCommands><FileCommand file='{0}'>" +
                                  "<ProductInfo><ProductInfo><ProductName>Site</ProductName></ProductInfo></ProductInfo></FileCommand></FileCommands>" +
                                  "</ASMFileSystemToMSITask></TaskConfig>";
            GuiTaskBroker broker;
            GuiTaskBroker.FileTasks file = Run(string.Format(config, Path.Combine(_dir, "site"), _dir), out broker);
            using (broker)
            {
                Assert.Equal(TaskStatus.FAILED, _lastStatus.Status);
                Assert.Equal("Failed. View the log for more details", _lastStatus.StatusLineOne);
                Assert.Equal(0, file.CompletedTaskCount);
                Assert.False(file.Running);
                Assert.Contains("Failed to perform task ASMFileSystemToMSITask on file: " + file.FileName, File.ReadAllText(_lastStatus.LogFile));
            }
        }
    }
}
