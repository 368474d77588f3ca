/*
 * Holds the VMState cleanup choice shared by wizard pages; it starts as Unspecified.
 */
using System.Windows.Forms;

namespace HyperVVMPlugin
{
    internal class HyperVContext
    {
        public VMState CleanupState = VMState.Unspecified;
    }

}
