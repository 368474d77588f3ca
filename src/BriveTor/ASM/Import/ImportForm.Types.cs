/*
 * Declares the ImportForm helper types plus several standalone types used alongside the form. They
 * are small value holders for wrapped MSI packages and package import tasks, enums labelling
 * status, command-parse phases, grid kinds and msiexec operations, EventArgs classes that carry an
 * import parent, a processing file or an index to handlers, and two comparers. None of them share
 * state. Apart from the comparers, each only carries values set through its constructor or public
 * fields. Both comparers sort ascending by an integer key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using BriveTor.ASM.Analysis;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Client;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.DataSets;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.Import.Controls.EditorControls.EditorClasses;
using BriveTor.ASM.Profiles;
using static TaskManager.Tasks.ASMFileSystemToMSITask;
using static TaskManager.Tasks.ASMFileSystemToMSITask.Config;
using BriveTor.MSI;

namespace BriveTor.ASM.Import
{
    internal partial class ImportForm : BaseForm
        , ISelection
        , Controls.ISelfProvImport
        , IAnalysisContext
        , ICheckable
    {

        #region MSIWrapper
        /// <summary>
        /// Groups everything gathered for one wrapped package: the MSI paths, the transforms, a
        /// temp path and the EXEUnwrapper.
        /// </summary>
        private class MSIWrapper
        {
            /// <summary>
            /// Both lists start empty rather than null, so callers can add to them without a check.
            /// The readonly modifier only fixes the list reference, not its contents.
            /// </summary>
            public readonly List<string> msis = new List<string>();
            public string temp_path;
            public BriveTor.MSI.EXEUnwrapper wrapper;
            public List<string> transforms = new List<string>();

        }

        #endregion

        #region ComboItem
        private class ComboItem
        {
            /// <summary>
            /// Both properties are private and are set only by the constructor.
            /// </summary>
            private string Display { get; set; }
            private string Value { get; set; }

            public ComboItem(string display, string value)
            {
                Display = display;
                Value = value;
            }

        }

        #endregion

        #region PackageImportTask
        /// <summary>
        /// Values are fixed at construction because every setter is private.
        /// </summary>
        public class PackageImportTask
        {
            public long InstallationID { get; private set; }
            public ProductInfo ProductInfo { get; private set; }
            public string Command { get; private set; }
            public string Path { get; private set; }
            /// <summary>
            /// Null means no drive letter was given.
            /// </summary>
            public char? DriveLetter { get; private set; }
            public PackageImportTask(long installation_id, string command, string path, char? drive_letter, ProductInfo product_info)
            {
                InstallationID = installation_id;
                ProductInfo = product_info;
                Command = command;
                Path = path;
                DriveLetter = drive_letter;
            }
        }

        #endregion


        #region STATUS
        /// <summary>
        /// Underlying values follow declaration order, from 0 for STATUS_NOTSTARTED to 3 for
        /// STATUS_WARNING.
        /// </summary>
        enum STATUS
        {
            STATUS_NOTSTARTED,
            STATUS_SUCCESS,
            STATUS_FAILURE,
            STATUS_WARNING
        }

        #endregion

        #region CmdParsePhase
        private enum CmdParsePhase
        {
            Filename,
            MsiExec,
            Msi,
            Transforms,
            Ignore,
        }
        #endregion

        #region GridType
        /// <summary>
        /// Because DirectImport is declared first, default(GridType) is DirectImport, not Unknown.
        /// </summary>
        private enum GridType
        {
            DirectImport,
            InstallCapture,
            Unknown
        }
        #endregion

        #region MsiOp
        private enum MsiOp
        {
            /// <summary>
            /// NonMsi is declared first, so an unassigned MsiOp field reads as NonMsi.
            /// </summary>
            NonMsi,
            Install,
            AdminInstall,
            Uninstall,
            Advertise,
            Repair,
        }
        #endregion

    }

    #region SrtComparer
    /// <summary>
    /// Non-generic comparer, so both arguments arrive as object and must be UltraGridCell.
    /// </summary>
    public class SrtComparer : System.Collections.IComparer
    {
        // Orders grid cells by the StatusId of their rows.
        public int Compare(Object x, Object y)
        {
            // A cast throws InvalidCastException if a non-cell is passed.
            var cell1 = (UltraGridCell)x;
            var cell2 = (UltraGridCell)y;

            // The unboxing cast needs StatusId to hold a boxed int. A null value or any other
            // numeric type throws.
            var xint32 = (int)cell1.Row.Cells["StatusId"].Value;
            var yint32 = (int)cell2.Row.Cells["StatusId"].Value;

            // For example, StatusId 2 against 5 returns -1, which puts lower status ids first.
            if (xint32 > yint32)
                return 1;
            if (xint32 < yint32)
                return -1;
            return 0;
        }
    }


    #endregion


    #region MSTSelectionEventArgs
    /// <summary>
    /// Carries only the index of the selected item to the handler.
    /// </summary>
    class MSTSelectionEventArgs : EventArgs
    {
        public int Index { get; private set; }

        public MSTSelectionEventArgs(int index)
        {
            this.Index = index;
        }
    }
    #endregion

    #region LogFileEventArgs
    class LogFileEventArgs : EventArgs
    {
        public ImportParent ImportParent { get; private set; }

        public LogFileEventArgs(ImportParent importParent)
        {
            this.ImportParent = importParent;
        }
    }

    #endregion

    #region VMStateEventArgs
    class VMStateEventArgs : EventArgs
    {
        public ImportParent ImportParent { get; private set; }

        public VMStateEventArgs(ImportParent importParent)
        {
            this.ImportParent = importParent;
        }
    }

    #endregion

    #region GroupEventArgs
    /// <summary>
    /// Pairs a processing file with an index so a handler gets both in one argument.
    /// </summary>
    class GroupEventArgs : EventArgs
    {
        public ProcessingFile ProcessingFile { get; private set; }
        public Int32 Index { get; private set; }

        public GroupEventArgs(ProcessingFile processingFile, Int32 index)
        {
            this.ProcessingFile = processingFile;
            this.Index = index;
        }
    }

    #endregion

    #region UpdateProfileEventArgs
    class UpdateProfileEventArgs : EventArgs
    {
        public ProcessingFile ProcessingFile { get; private set; }

        public UpdateProfileEventArgs(ProcessingFile processingFile)
        {
            this.ProcessingFile = processingFile;
        }
    }

    #endregion

    #region DiComparer
    /// <summary>
    /// Generic comparer for DirectImportChild, usable with List.Sort.
    /// </summary>
    internal class DiComparer : System.Collections.Generic.IComparer<DirectImportChild>
    {
        // Orders direct import children by their SortID.
        public int Compare(DirectImportChild x, DirectImportChild y)
        {

            // There is no null check, so a null child throws NullReferenceException.
            var xint32 = x.SortID;
            var yint32 = y.SortID;

            // Explicit comparisons return only -1, 0 or 1 and cannot overflow the way subtracting
            // the two ids could. For example, SortID 7 against 3 returns 1.
            if (xint32 > yint32)
                return 1;
            if (xint32 < yint32)
                return -1;
            return 0;
        }
    }
    #endregion



}
