// Stand-in for the VNC console window of XenCenter's DotNetVnc (it shows a XenServer VM's console over VNC).
// The console is asked of the XenServer session, which never logs on here, so connecting fails as the host
// refuses; the window itself stays blank.
using System.Drawing;
using System.Windows.Forms;
using XenAPI;

namespace DotNetVnc
{
    public class VNCViewWindow : Form
    {
        public VNCViewWindow()
        {
            Text = "Virtual machine console";
            ClientSize = new Size(800, 600);
        }

        public void ConnectConsole(Session session, XenRef<VM> vm)
        {
            Text = VM.get_name_label(session, vm);
            Show();
        }
    }
}
