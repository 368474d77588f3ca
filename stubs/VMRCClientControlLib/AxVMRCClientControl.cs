// Stand-in for VMRCClientControlLib / AxVMRCClientControlLib (Microsoft Virtual Server's remote
// control ActiveX, Windows only): a blank control that holds the server settings. There is no
// Virtual Server here, so Connect ends in the disconnected state, as a failed attempt does.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using VMRCClientControlLib;

namespace VMRCClientControlLib
{
    public enum VMRCState
    {
        VMRC_STATE_DISCONNECTED = 0,
        VMRC_STATE_CONNECTED = 2
    }
}

namespace AxVMRCClientControlLib
{
    public class _IVMRCClientControlEvents_OnStateChangedEvent
    {
        public VMRCState state;

        public _IVMRCClientControlEvents_OnStateChangedEvent(VMRCState state)
        {
            this.state = state;
        }
    }

    public delegate void _IVMRCClientControlEvents_OnStateChangedEventHandler(object sender, _IVMRCClientControlEvents_OnStateChangedEvent e);

    public class AxVMRCClientControl : Control, ISupportInitialize
    {
        public event _IVMRCClientControlEvents_OnStateChangedEventHandler OnStateChanged;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AxHost.State OcxState { get; set; }

        public string ServerAddress { get; set; }
        public string ServerDisplayName { get; set; }
        public int ServerPort { get; set; }

        public void Connect()
        {
            Action fail = () => OnStateChanged?.Invoke(this, new _IVMRCClientControlEvents_OnStateChangedEvent(VMRCState.VMRC_STATE_DISCONNECTED));
            if (IsHandleCreated)
                BeginInvoke(fail);
            else
                fail();
        }

        public void Disconnect()
        {
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
