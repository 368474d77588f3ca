using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Properties;

namespace BriveTor.ASM.Import
{
    // The handlers importform.designer.cs wires to the toolbar buttons, the warning panels and the install capture grid.
    internal partial class ImportForm
    {
        private void btnMSISelectFolders_Click(object sender, EventArgs e)
        {
            var fbd = new FolderBrowserDialog();

            if (fbd.ShowDialog() == DialogResult.OK)
            {
                LoadImportGridsWithFiles(new[] { fbd.SelectedPath });
            }
        }

        private void btnImportList_Click(object sender, EventArgs e)
        {
            var importList = new ImportApplicationList(ImportApplicationList.IMPORT_TYPE.PACKAGE);

            if (importList.ShowDialog() == DialogResult.OK && importList.Status == ImportApplicationList.IMPORT_LIST_STATUS.SUCCESS)
            {
                FilterValidFiles(importList.GetImportListFiles(null), directImportGroupSelection.SelectedGroupIds, importList.IncludeMSTFiles);
            }
        }

        private void btnRestore_Click(object sender, EventArgs e)
        {
            var frm = new ImportRestore();

            if (frm.ShowDialog() == DialogResult.OK)
            {
                ReadRestartDetails(frm.Filepath);
            }
        }

        /// <summary>
        /// Unwraps the checked install captures into a temp folder and moves the MSIs found there to direct import.
        /// </summary>
        private void btnFindMSIWrappers_Click(object sender, EventArgs e)
        {
            // Only rows whose Selected cell is checked are unwrapped. With none checked a message
            // box is shown and nothing is imported.
            List<ProcessingFile> files = GetCheckedRows(TableInstallCapture);
            if (files.Count == 0)
            {
                new ThemedMessageBox(Resources.ImportForm_btnFindMSIWrappers_Click_Error, btnFindMSIWrappers.Text, Resources.ImportForm_btnFindMSIWrappers_Click_None_Selected).ShowDialog();
                return;
            }

            var msis = new List<FileInfoEx>();
            foreach (ProcessingFile file in files)
            {
                // The temp folder is named after the capture's file name without its extension, so
                // two captures with the same base name share one folder.
                var msiWrapper = new MSIWrapper { temp_path = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(file.FileName)) };
                Directory.CreateDirectory(msiWrapper.temp_path);
                using (msiWrapper.wrapper = new BriveTor.MSI.EXEUnwrapper())
                {
                    msiWrapper.wrapper.Unwrap();
                }

                // This takes every .msi at the top level of that folder, including any already
                // there before this run.
                msiWrapper.msis.AddRange(Directory.GetFiles(msiWrapper.temp_path, "*.msi"));
                msis.AddRange(msiWrapper.msis.Select(msi => new FileInfoEx(new FileInfo(msi))));
            }

            // Passing true matches the IncludeMSTFiles flag that btnImportList_Click passes from
            // the import list dialog.
            FilterValidFiles(msis, directImportGroupSelection.SelectedGroupIds, true);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            pnlWarning.Hide();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            pnlConfigWarning.Hide();
            // The warning is hidden first, then install capture configuration opens just as its
            // own button would.
            btnInstallCaptureConfiguration_Click(sender, e);
        }

        private void gridInstallCapture_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            // gridInstallCapture_ClickCell sets the Selected value itself: drop the check box editor's own change
            if (gridInstallCapture.ActiveCell != null && gridInstallCapture.ActiveCell.Column.Key == selectedToken)
            {
                gridInstallCapture.ActiveCell.CancelUpdate();
            }
        }
    }
}
