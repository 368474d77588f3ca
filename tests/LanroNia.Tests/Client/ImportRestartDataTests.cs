using System;
using System.IO;
using System.Reflection;
using System.Xml;
using BriveTor.ASM.Controls;
using Xunit;

namespace LanroNia.Tests.Client
{
    // The import form keeps its list in a restart file and journals each file's later changes beside it (the status,
    // the log's path, ...); restoring the list merges the journal back into the file's records.
    public class ImportRestartDataTests
    {
        /// <summary>
        /// The restart types aren't reachable by name, so they are fetched from the assembly of a
        /// public type.
        /// </summary>
        static readonly Assembly LanroNia = typeof(QueueTaskDisplay).Assembly;

        static object Call(object target, string name, params object[] args)
        {
            return target.GetType().GetMethod(name).Invoke(target, args);
        }

        [Fact]
        public void RestoringMergesTheJournalledLogPathAsItWasWritten()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ImportRestartDataTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string restartFile = Path.Combine(folder, "restart.xml");
                string logPath = @"C:\logs\new\run.log";

                Type fileType = LanroNia.GetType("BriveTor.ASM.Import.ProcessingFile");
                // ProcessingFile's constructor isn't public.
                object file = Activator.CreateInstance(fileType, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { 1, "setup.msi" }, null);
                fileType.GetProperty("SelectedGroupText").SetValue(file, "");

                Type restartType = LanroNia.GetType("BriveTor.ASM.Profiles.RestartData");
                object writer = Activator.CreateInstance(restartType, restartFile);
                Assert.True((bool)Call(writer, "CreateRestartFile", restartFile));
                Assert.True((bool)Call(writer, "InsertRecord", file, "MsiRow"));
                Assert.True((bool)Call(writer, "Save"));
                // The log path is written after Save, so it exists only in the journal until the
                // file is read back.
                Assert.True((bool)Call(writer, "WriteJournalRecord", file, "Full_log", logPath));

                XmlDocument restored = new XmlDocument();
                restored.LoadXml((string)Call(writer, "ReadRestartFile", restartFile));

                // The journal's backslashed path comes back exactly as it was written.
                Assert.Equal(logPath, restored.SelectSingleNode("//Application/Full_log").InnerText);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
