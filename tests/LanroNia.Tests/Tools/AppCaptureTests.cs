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
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        private static readonly Type Package = typeof(SelfProvisioning).Assembly.GetType("BriveTor.ASM.Import.Controls.SelfProvPackage");
        private readonly string _root = Path.Combine(Path.GetTempPath(), "lanronia_appcapture_" + Guid.NewGuid().ToString("N"));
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

        private string Publish(string install_command_line)
        {
            string input = Path.Combine(_root, "setup.bin");
            File.WriteAllText(input, "payload");
            var profile = new VMExecutionProfile { Name = "Capture" };
            VMExecutionProfile.Command install = VMExecutionProfile.CanonicalBuildCommand("Install", install_command_line, null,
                VMExecutionProfile.Command.WaitTypeEnum.WaitForProcess, ShowWindowFlags.SW_HIDE, true, 0);
            install.ShowPage = true;
            install.CaptureOutput = true;
            profile.Commands.Add(install);
            object package = Activator.CreateInstance(Package, Any, null, new object[] { new FileInfoEx(new FileInfo(input)), _row, profile, false }, null);
            Package.GetMethod("Publish", Any).Invoke(package, new object[] { new SelfProvisioning.Config { OutputRoot = _root, CompletionText = "Done", ErrorText = "Failed" } });
            return (string)_row["PublishedFile"];
        }

        // AppCapture.exe runs the manifest, as the end user starts it, until its result is final; its window stays
        // open on the completion or error text, so it is then ended
        private static CaptureResult.StatusEnum Capture(string manifest_path, string result_file)
        {
            string runtime = Process.GetCurrentProcess().MainModule.FileName;
            using (Process app_capture = Process.Start(new ProcessStartInfo(runtime, "\"" + typeof(AppCapture.Program).Assembly.Location + "\" \"" + manifest_path + "\"") { UseShellExecute = false }))
            {
                CaptureResult.StatusEnum status = CaptureResult.StatusEnum.Pending;
                for (DateTime end = DateTime.Now.AddSeconds(60); DateTime.Now < end && (status == CaptureResult.StatusEnum.Pending || status == CaptureResult.StatusEnum.Running); Thread.Sleep(200))
                {
                    try
                    {
                        using (var fs = new FileStream(result_file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                            status = ((CaptureResult)new XmlSerializer(typeof(CaptureResult)).Deserialize(fs)).Status;
                    }
                    catch (Exception)
                    {
                        // not written yet, or being written
                    }
                }
                app_capture.Kill();
                return status;
            }
        }

        private string ClientStatus(string manifest_path)
        {
            object package = Activator.CreateInstance(Package, Any, null, new object[] { manifest_path, _row }, null);
            Package.GetMethod("RefreshStatus", Any).Invoke(package, new object[] { _root });
            return (string)_row["Status"];
        }

        [SkippableFact]
        public void ThePublishedProfileRunsToACompleteResult()
        {
            Skip.If(Environment.OSVersion.Platform != PlatformID.Unix, "the profile's command is a shell command");
            string manifest_path = Publish("/bin/sh -c \"echo installing $(Capture:InputFile); cp '$(Capture:InputFile)' '$(Capture:OutputDirectory)/installed.bin'\"");
            string output_folder = Path.GetDirectoryName(manifest_path);

            Assert.Equal(CaptureResult.StatusEnum.Complete, Capture(manifest_path, Path.Combine(output_folder, "appcapture.result")));
            Assert.Equal("payload", File.ReadAllText(Path.Combine(output_folder, "installed.bin")));
            Assert.Contains("installing " + Path.Combine(_root, "setup.bin"), File.ReadAllText(Path.Combine(output_folder, "appcapture.log")));
            Assert.Equal("Complete", ClientStatus(manifest_path));
        }

        [SkippableFact]
        public void AnUnexpectedExitCodeEndsTheCaptureInError()
        {
            Skip.If(Environment.OSVersion.Platform != PlatformID.Unix, "the profile's command is a shell command");
            string manifest_path = Publish("/bin/sh -c \"exit 3\"");

            Assert.Equal(CaptureResult.StatusEnum.Error, Capture(manifest_path, Path.Combine(Path.GetDirectoryName(manifest_path), "appcapture.result")));
            Assert.Contains("unexpected exit code: 3", File.ReadAllText(Path.Combine(Path.GetDirectoryName(manifest_path), "appcapture.log")));
            Assert.Equal("Error", ClientStatus(manifest_path));
        }
    }
}
