using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Settings.Controls;
using TaskManager.Tasks;
using Xunit;

namespace LanroNia.Tests.Client
{
    // Settings > Virtual Machines: OK on VirtualMachineForm saves the VM configuration's XML (the provider plug-in and
    // its settings from the Provider Plugin tab, RTAConfig.xml from beside the program), which the form opens again as
    // it was saved and the VM execution task reads; its Replaceables tab lists the configuration's replaceables.
    public class VirtualMachineFormTests
    {
        static Control Find(Control form, string name)
        {
            // Searches nested controls too; a renamed control throws here, because no match means
            // an empty array.
            return form.Controls.Find(name, true)[0];
        }

        // Runs the job; any other window it brings up (an error box) is closed and its title returned.
        static List<string> WindowsShownBy(Action job)
        {
            // A Windows Forms timer ticks on this thread, only while messages are pumped, as a
            // message box does while it waits. It closes that box so the job can go on.
            var shown = new List<string>();
            var timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                // Copied to a list first, because closing a form changes Application.OpenForms
                // during the loop.
                foreach (Form other in Application.OpenForms.Cast<Form>().Where(f => !(f is VirtualMachineForm)).ToList())
                {
                    shown.Add(other.Text);
                    other.Close();
                }
            };
            timer.Start();
            try
            {
                job();
            }
            finally
            {
                // Disposed so it cannot close windows shown after this job.
                timer.Dispose();
            }
            return shown;
        }

        // The form reads RTAConfig.xml beside the program (the entry assembly), which the test host lacks: the job runs in a
        // domain whose entry is a program of no work beside LanroNia.exe; the job's results come back as the domain's data.
        static AppDomain RunBesideTheProgram(CrossAppDomainDelegate job)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "program.exe");
            // A Main that returns at once: the program only has to exist beside the test's
            // binaries.
            new CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters { GenerateExecutable = true, OutputAssembly = exe }, "class Program { static void Main() { } }");
            // The domain takes the test domain's setup, so it resolves the same assemblies from
            // the same base directory.
            AppDomain domain = AppDomain.CreateDomain("client", null, AppDomain.CurrentDomain.SetupInformation);
            // Executing the program makes it the domain's entry assembly, so the form finds
            // RTAConfig.xml in that program's folder; it must come before the job.
            domain.ExecuteAssembly(exe);
            domain.DoCallBack(job);
            return domain;
        }

        // OK on a new configuration for a provider plug-in, then the configuration saved opened again (and what it saves)
        static void SaveAndReopenAPluginConfiguration()
        {
            string saved = null;
            List<string> shown = WindowsShownBy(() =>
            {
                using (var form = new VirtualMachineForm("Capture", new string[0], string.Empty))
                {
                    // The SaveConfig handler is the only way to get the XML that OK saves.
                    form.SaveConfig += (name, xml) => saved = xml;
                    form.Show();
                    // the provider picked as in the list (which shows the Provider Plugin tab)
                    var provider = (ComboBox)Find(form, "cboProvider");
                    provider.SelectedItem = "VM Provider Plugin";
                    // Setting SelectedItem in code does not raise SelectionChangeCommitted, which
                    // only a user's choice raises. It is raised here so the form reacts as it
                    // would to a user and shows the Provider Plugin tab.
                    typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(provider, new object[] { EventArgs.Empty });
                    Find(form, "tbProviderAssembly").Text = Plugin;
                    Find(form, "tbProviderCodeType").Text = "VSphereVMPlugin.VSphereManagement";
                    ((KeyValuesEditor)Find(form, "keyValuesEditor1")).KeyValues["hostname"] = "vmhost.example";
                    ((Button)Find(form, "btnOK")).PerformClick();
                }
            });
            shown.AddRange(WindowsShownBy(() =>
            {
                // The saved XML as third argument opens the configuration as it was saved.
                using (var form = new VirtualMachineForm("Capture", new string[0], saved))
                {
                    // Read back unchanged; the test compares it with the saved XML.
                    AppDomain.CurrentDomain.SetData("again", form.GetConfigurationXml());
                }
            }));
            // Strings and string arrays cross into the test domain by value through GetData.
            AppDomain.CurrentDomain.SetData("saved", saved);
            AppDomain.CurrentDomain.SetData("shown", shown.ToArray());
        }

        /// <summary>
        /// The static initializer runs in each domain; both share one base directory, so the path
        /// the form saves equals the one the test expects.
        /// </summary>
        static readonly string Plugin = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VMPlugins", "VSphereVMPlugin.dll");

        [Fact]
        public void OkSavesAPluginConfigurationThatOpensAgainAndTheTaskReads()
        {
            AppDomain client = RunBesideTheProgram(SaveAndReopenAPluginConfiguration);
            string saved = (string)client.GetData("saved");
            string again = (string)client.GetData("again");
            var shown = (string[])client.GetData("shown");
            // Unloaded only after all data is read; it cannot be read afterwards.
            AppDomain.Unload(client);

            // No error box came up during either save or reopen.
            Assert.Empty(shown);
            var doc = new XmlDocument();
            doc.LoadXml(saved);
            Assert.NotNull(doc.SelectSingleNode("/VMExecutionTask/VMRTAConfig/RTAConfig"));
            var task = new VMExecutionTask.Config(saved, null);
            Assert.Equal(VMProviders.plugin, task.VMProvider);
            Assert.Equal(Plugin, task.VMProviderAssemblyPath);
            Assert.Equal("vmhost.example", task.VMProviderConfig["hostname"]);
            // Equal text proves that reopening and saving again changes nothing.
            Assert.Equal(saved, again);
        }

        // a saved configuration whose replaceables begin with UseAutoClick, opened on its Replaceables tab: the names the
        // grid lists, whether Delete is enabled on the row selected, and what the form's events threw
        static void OpenTheReplaceablesTab()
        {
            var thrown = new List<string>();
            // Exceptions thrown from the form's handlers while messages are pumped are collected,
            // so the test can require that there were none.
            Application.ThreadException += (sender, e) => thrown.Add(e.Exception.Message);
            List<string> shown = WindowsShownBy(() =>
            {
                string saved;
                using (var form = new VirtualMachineForm("Capture", new string[0], string.Empty))
                {
                    // The UseAutoClick pair goes in right before the AppToolsFolder pair, which
                    // makes it the first replaceable. If a new configuration's XML stops holding
                    // that exact text, nothing is inserted.
                    saved = form.GetConfigurationXml().Replace("<NamedValuePairOfStringString><Key>AppToolsFolder",
                        "<NamedValuePairOfStringString><Key>UseAutoClick</Key><Value>True</Value></NamedValuePairOfStringString><NamedValuePairOfStringString><Key>AppToolsFolder");
                }
                using (var form = new VirtualMachineForm("Capture", new string[0], saved))
                {
                    form.Show();
                    ((TabControl)Find(form, "tcOptional")).SelectedTab = (TabPage)Find(form, "tpReplaceables");
                    // Lets the tab change's handlers run and fill the grid before it is read.
                    Application.DoEvents();
                    var grid = (DataGridView)Find(form, "gridReplaceables");
                    AppDomain.CurrentDomain.SetData("listed", grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).ToArray());
                    // Delete is read for the selected row, which here is UseAutoClick, the first
                    // row.
                    AppDomain.CurrentDomain.SetData("deletable", ((GALNORIOCrudToolStrip)Find(form, "galnorioGridCrud1")).EnableDelete);
                }
            });
            AppDomain.CurrentDomain.SetData("shown", shown.ToArray());
            AppDomain.CurrentDomain.SetData("thrown", thrown.ToArray());
        }

        [Fact]
        public void TheReplaceablesTabListsEveryReplaceableAndUseAutoClickCannotBeDeleted()
        {
            AppDomain client = RunBesideTheProgram(OpenTheReplaceablesTab);
            var listed = (string[])client.GetData("listed");
            var deletable = (bool)client.GetData("deletable");
            var shown = (string[])client.GetData("shown");
            var thrown = (string[])client.GetData("thrown");
            AppDomain.Unload(client);

            Assert.Empty(shown);
            Assert.Empty(thrown);
            // The grid keeps the configuration's order, with the inserted pair first.
            Assert.Equal(new[] { "UseAutoClick", "AppToolsFolder", "InstallPackageScript" }, listed);
            Assert.False(deletable);
        }
    }
}
