using System;
using System.IO;
using System.Xml.Serialization;
using BriveTor.ASM.Common;
using TaskManager.Tasks;
using Xunit;

namespace LanroNia.Tests.TaskManager
{
    // The VM capture task reads its configuration as the client writes it: the VM settings' provider and clean-up
    // names, and for each imported file the execution profile and install command of its FileCommand.
    public class VMExecutionTaskTests
    {
        private static string TaskConfig()
        {
            var profile = new VMExecutionProfile { Name = "Snapshot" };
            profile.Commands.Add(new VMExecutionProfile.Command("Launch"));
            var writer = new StringWriter();
            new XmlSerializer(typeof(VMExecutionProfile)).Serialize(writer, profile);
            // The XML declaration is cut off at the element's start, so the profile can sit inside
            // ExecutionProfile.
            string profileXml = writer.ToString().Substring(writer.ToString().IndexOf("<VMExecutionProfile", StringComparison.Ordinal));
            return "<VMExecutionTask VMCleanupAction=\"Suspend\"><VMProvider>VMWare_Workstation</VMProvider>" +
                   "<BaseVMName>XP</BaseVMName><VMMachineName>xp-vm</VMMachineName>" +
                   "<FileCommands><FileCommand file=\"setup.msi\" InstallCommand=\"msiexec /i setup.msi\"><ExecutionProfile>" +
                   profileXml + "</ExecutionProfile></FileCommand></FileCommands></VMExecutionTask>";
        }

        [Fact]
        public void TheClientsVMSettingsAndTheFilesProfileAreRead()
        {
            var cfg = new VMExecutionTask.Config(TaskConfig(), "setup.msi");

            // "VMWare_Workstation" in the config reads as WKS.
            Assert.Equal(VMProviders.WKS, cfg.VMProvider);
            // VMCleanupAction="Suspend" reads as SaveState.
            Assert.Equal(VMWorkCompleteActionEnum.SaveState, cfg.VMCleanupAction);
            Assert.Equal("msiexec /i setup.msi", cfg.FileOptions["setup.msi"].install_command);
            Assert.Equal("Launch", cfg.FileOptions["setup.msi"].execution_profile.Commands[0].Name);
        }

        // the SDK's import writes HideUserInterface as "1" or "0"
        [Fact]
        public void AFlagWrittenAsZeroIsRead()
        {
            // The attribute is added by inserting it right after the root element's name.
            var cfg = new VMExecutionTask.Config(TaskConfig().Replace("<VMExecutionTask ", "<VMExecutionTask HideUserInterface=\"0\" "), "setup.msi");

            Assert.False(cfg.HideUserInterface);
        }
    }
}
