using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml.Serialization;
using AppCapture;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WMIWrapper;
using BriveTor.ASM.Import.Controls;
using TaskManager.Tasks;
using Xunit;

namespace LanroNia.Tests.Tools
{
    // Self-provisioning: the client's editor publishes a package (the capture manifest and its execution profile),
    // AppCapture runs the profile's commands on the end user's machine and writes its CaptureResult, and the client
    // reads that result back into the package's status.
    public class AppCaptureTests : IDisposable
    {
        /// <summary>
        /// Reaches the package type's non-public constructors and methods as well as public ones.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// The package type is reached by name through reflection.
        /// </summary>
        private static readonly Type Package = typeof(SelfProvisioning).Assembly.GetType("BriveTor.ASM.Import.Controls.SelfProvPackage");
        private readonly string _root = Path.Combine(Path.GetTempPath(), "lanronia_appcapture_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Stands in for the client's grid row: Publish writes the manifest path to PublishedFile
        /// and RefreshStatus writes Status.
        /// </summary>
        private readonly DataRow _row;

        public AppCaptureTests()
        {
            Directory.CreateDirectory(_root);
            var table = new DataTable();
            table.Columns.Add("PublishedFile");
            table.Columns.Add("Status");
            _row = table.NewRow();
        }

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        /// <summary>
        /// Publishes one package whose profile holds a single Install command, and returns the
        /// published manifest's path.
        /// </summary>
        private string Publish(string install_command_line)
        {
            string input = Path.Combine(_root, "setup.bin");
            File.WriteAllText(input, "payload");
            var profile = new VMExecutionProfile { Name = "Capture" };
            VMExecutionProfile.Command install = VMExecutionProfile.CanonicalBuildCommand("Install", install_command_line, "$(App:InstallWrkDir)",
                VMExecutionProfile.Command.WaitTypeEnum.WaitForProcess, ShowWindowFlags.SW_HIDE, true, 0);
            install.ShowPage = true;
            install.CaptureOutput = true;
            profile.Commands.Add(install);
            // The arguments must match a constructor's order: the input file, the row, the profile
            // and false.
            object package = Activator.CreateInstance(Package, Any, null, new object[] { new FileInfoEx(new FileInfo(input)), _row, profile, false }, null);
            Package.GetMethod("Publish", Any).Invoke(package, new object[] { new SelfProvisioning.Config { OutputRoot = _root, CompletionText = "Done", ErrorText = "Failed" } });
            return (string)_row["PublishedFile"];
        }

        // AppCapture.exe runs the manifest, as the end user starts it, until its result is final; its window stays
        // open on the completion or error text, so it is then ended
        private static CaptureResult Capture(string manifest_path, string result_file)
        {
            // AppCapture runs under the same runtime executable as the tests, its assembly given
            // as the first argument; both paths are quoted for blanks.
            string runtime = Process.GetCurrentProcess().MainModule.FileName;
            using (Process app_capture = Process.Start(new ProcessStartInfo(runtime, "\"" + typeof(AppCapture.Program).Assembly.Location + "\" \"" + manifest_path + "\"") { UseShellExecute = false }))
            {
                var result = new CaptureResult();
                // Polls every 200 ms for up to 60 s until the result is neither Pending nor
                // Running; a result still pending at the end is returned as is.
                for (DateTime end = DateTime.Now.AddSeconds(60); DateTime.Now < end && (result.Status == CaptureResult.StatusEnum.Pending || result.Status == CaptureResult.StatusEnum.Running); Thread.Sleep(200))
                {
                    try
                    {
                        // FileShare.ReadWrite lets the result be read while AppCapture still holds
                        // it open for writing.
                        using (var fs = new FileStream(result_file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                            result = (CaptureResult)new XmlSerializer(typeof(CaptureResult)).Deserialize(fs);
                    }
                    catch (Exception)
                    {
                        // not written yet, or being written
                    }
                }
                app_capture.Kill();
                return result;
            }
        }

        /// <summary>
        /// Reopens the package from its manifest path and reads the status back into the row, as
        /// the client does.
        /// </summary>
        private string ClientStatus(string manifest_path)
        {
            object package = Activator.CreateInstance(Package, Any, null, new object[] { manifest_path, _row }, null);
            Package.GetMethod("RefreshStatus", Any).Invoke(package, new object[] { _root });
            return (string)_row["Status"];
        }

        // the profile as the client's editor makes it: the application's install command, in its working folder
        [SkippableFact]
        public void ThePublishedProfileRunsToACompleteResult()
        {
            // Skipped off Unix, since /bin/sh runs the command.
            Skip.If(Environment.OSVersion.Platform != PlatformID.Unix, "the profile's command is a shell command");
            // $(App:InstallCommand) becomes the input's path (setup.bin under the root) and
            // $(Capture:OutputDirectory) the manifest's folder, as the asserts below check.
            string manifest_path = Publish("/bin/sh -c 'echo installing $(App:InstallCommand); cp $(App:InstallCommand) \"$(Capture:OutputDirectory)/installed.bin\"'");
            string output_folder = Path.GetDirectoryName(manifest_path);
            Assert.True(File.Exists(Path.Combine(output_folder, "appcapture.profile")));

            CaptureResult result = Capture(manifest_path, Path.Combine(output_folder, "appcapture.result"));
            Assert.Equal(CaptureResult.StatusEnum.Complete, result.Status);
            Assert.Equal(manifest_path, result.CaptureManifestPath);
            Assert.Equal("payload", File.ReadAllText(Path.Combine(output_folder, "installed.bin")));
            Assert.Contains("installing " + Path.Combine(_root, "setup.bin"), File.ReadAllText(Path.Combine(output_folder, "appcapture.log")));
            Assert.Equal("Complete", ClientStatus(manifest_path));
        }

        // a command line that starts with blanks runs the program with its own arguments
        [SkippableFact]
        public void ACommandLineStartingWithBlanksRunsWithItsArguments()
        {
            Skip.If(Environment.OSVersion.Platform != PlatformID.Unix, "the profile's command is a shell command");
            // Two leading blanks before the program's path.
            string manifest_path = Publish("  /bin/sh -c 'cp $(App:InstallCommand) \"$(Capture:OutputDirectory)/installed.bin\"'");
            string output_folder = Path.GetDirectoryName(manifest_path);

            Assert.Equal(CaptureResult.StatusEnum.Complete, Capture(manifest_path, Path.Combine(output_folder, "appcapture.result")).Status);
            Assert.Equal("payload", File.ReadAllText(Path.Combine(output_folder, "installed.bin")));
        }

        // a command that fails, or a profile that can't be read, ends the capture in error with the reason in the log
        [SkippableFact]
        public void AFailingCaptureEndsInError()
        {
            Skip.If(Environment.OSVersion.Platform != PlatformID.Unix, "the profile's command is a shell command");
            string manifest_path = Publish("/bin/sh -c \"exit 3\"");
            // A second package whose execution profile is then deleted, so AppCapture cannot open
            // it.
            string unreadable = Publish("/bin/true");
            // The manifest is read to find where its profile was written.
            using (var fs = File.OpenRead(unreadable))
                File.Delete(((CaptureManifest)new XmlSerializer(typeof(CaptureManifest)).Deserialize(fs)).ExecutionProfilePath);

            foreach (string manifest in new[] { manifest_path, unreadable })
                Assert.Equal(CaptureResult.StatusEnum.Error, Capture(manifest, Path.Combine(Path.GetDirectoryName(manifest), "appcapture.result")).Status);
            Assert.Contains("unexpected exit code: 3", File.ReadAllText(Path.Combine(Path.GetDirectoryName(manifest_path), "appcapture.log")));
            Assert.Contains("Failed to open the execution profile file", File.ReadAllText(Path.Combine(Path.GetDirectoryName(unreadable), "appcapture.log")));
            Assert.Equal("Error", ClientStatus(manifest_path));
        }
    }
}
