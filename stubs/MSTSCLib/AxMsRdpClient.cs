// Stand-in for AxMSTSCLib (the Remote Desktop client ActiveX control, mstscax.dll, Windows only):
// a blank control that holds the connection settings. There is no Remote Desktop client here, so
// Connect ends, as a failed attempt does, in OnDisconnected with reason 516 (socket connect failed).
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AxMSTSCLib
{
    public class IMsTscAxEvents_OnDisconnectedEvent
    {
        public int discReason;

        public IMsTscAxEvents_OnDisconnectedEvent(int discReason)
        {
            this.discReason = discReason;
        }
    }

    public delegate void IMsTscAxEvents_OnDisconnectedEventHandler(object sender, IMsTscAxEvents_OnDisconnectedEvent e);

    public class AxMsRdpClientNotSafeForScripting : Control, ISupportInitialize
    {
        private const int SocketConnectFailed = 516;

        public event EventHandler OnConnecting;
        public event EventHandler OnConnected;
        public event IMsTscAxEvents_OnDisconnectedEventHandler OnDisconnected;
        public event EventHandler OnLeaveFullScreenMode;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AxHost.State OcxState { get; set; }

        public string Server { get; set; }
        public int DesktopWidth { get; set; }
        public int DesktopHeight { get; set; }
        public bool FullScreen { get; set; }

        // 1 while connected, 0 otherwise.
        public short Connected { get; private set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MSTSCLib.IMsRdpClientAdvancedSettings AdvancedSettings2 { get; } = new MSTSCLib.IMsRdpClientAdvancedSettings();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MSTSCLib.IMsRdpClientAdvancedSettings AdvancedSettings7 { get { return AdvancedSettings2; } }

        public void Connect()
        {
            OnConnecting?.Invoke(this, EventArgs.Empty);
            Action fail = () => OnDisconnected?.Invoke(this, new IMsTscAxEvents_OnDisconnectedEvent(SocketConnectFailed));
            if (IsHandleCreated)
                BeginInvoke(fail);
            else
                fail();
        }

        public void Disconnect()
        {
            Connected = 0;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class AxMsRdpClient6 : AxMsRdpClientNotSafeForScripting
    {
    }
}

namespace MSTSCLib
{
    public class IMsRdpClientAdvancedSettings
    {
        public int Compress { get; set; }
        public int DisableCtrlAltDel { get; set; }
        public bool SmartSizing { get; set; }
        public bool ConnectToServerConsole { get; set; }
        public bool ConnectToAdministerServer { get; set; }
    }
}
