using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using BriveTor.ASM.Controls;
using TaskManager.Tasks;
using Xunit;

namespace LanroNia.Tests.Client
{
    // The self provisioning grid's install capture cells hold the file's install capture settings; the column's editor
    // shows them with the editor control, whose InstallCaptureChild the grid sets to the cell's value.
    public class SelfProvEditorCtlTests
    {
        static readonly Assembly LanroNia = typeof(QueueTaskDisplay).Assembly;

        [Fact]
        public void ClearingTheEditorsSettingsLeavesItWithoutThem()
        {
            const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            object file = Activator.CreateInstance(LanroNia.GetType("BriveTor.ASM.Import.ProcessingFile"), any, null, new object[] { 1, "setup.msi" }, null);
            VMExecutionProfile profile = (VMExecutionProfile)file.GetType().GetProperty("ExecutionProfile").GetValue(file);
            object child = Activator.CreateInstance(LanroNia.GetType("BriveTor.ASM.Import.Controls.EditorControls.EditorClasses.InstallCaptureChild"), any, null, new object[] { file, new List<VMExecutionProfile> { profile } }, null);

            using (var form = new Form())
            {
                var editor = (Control)Activator.CreateInstance(LanroNia.GetType("BriveTor.ASM.Import.Controls.EditorControls.SelfProvEditorCtl"), true);
                form.Controls.Add(editor);
                form.Show();
                PropertyInfo installCaptureChild = editor.GetType().GetProperty("InstallCaptureChild");
                installCaptureChild.SetValue(editor, child);

                installCaptureChild.SetValue(editor, null);

                Assert.Null(installCaptureChild.GetValue(editor));
            }
        }
    }
}
