/*
 * Data holders for the plugin: XenServerContext carries state between wizard pages, and the Args
 * classes carry results with an error string; VMListArgs is the one filled by VMSelectionPage's
 * worker.
 */
#region Imports
using System.Windows.Forms;
using XenAPI;
using BriveTor.LanroNia.VMManagement;
using BriveTor.ASM.Common;
#endregion

namespace XenServerVMPlugin
{
    internal class TestParams
    {
        public bool skip_console;
    }


    internal class XenServerContext
    {
        /// <summary>
        /// Starts as Unspecified, which VMStateSelection shows as power off and snapshot.
        /// </summary>
        public VMState CleanupState = VMState.Unspecified;
    }

    internal class StartVMArgs
    {
        public string error;
    }

    internal class RevertArgs
    {
        public string error;
    }

    internal class SnapshotArgs
    {
        public string snapshotname;
        public string error;
    }

    internal class SnapshotListArgs
    {
        public int numsnapshotsfound;
        public string error;
    }

    internal class VMListArgs
    {
        /// <summary>
        /// Empty means success; otherwise holds the exception message.
        /// </summary>
        public string error;
    }
}
