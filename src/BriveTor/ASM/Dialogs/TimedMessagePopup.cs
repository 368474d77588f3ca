/*
 * Shows a small tool window with a message that closes when clicked or after a number of seconds.
 * The constructor shows the form at once and, for a nonzero timeout, starts a one-shot thread-pool
 * timer whose callback runs Closer on the UI thread through Invoke.
 */
using System.Threading;
using System.Windows.Forms;

namespace BriveTor.ASM.Dialogs
{
    public partial class TimedMessagePopup : Form
    {
        System.Threading.Timer timer;
        
        public TimedMessagePopup(string title, string text, int timeout_in_sec)
        {

            InitializeComponent();

            Left = System.Windows.Forms.Cursor.Position.X;
            Top = System.Windows.Forms.Cursor.Position.Y;

            Text = title;
            lblAction.Text = text;
            CenterToScreen();

            Show();
            // Lets the newly shown popup paint before the constructor returns.
            Application.DoEvents();
      
             // A timeout of zero starts no timer, so the popup stays until clicked or closed.
             if (timeout_in_sec != 0) {
                TimerCallback _timercallback = new TimerCallback(close_down);
                OnClose _onclose = new OnClose(Closer);
                // Due time is in milliseconds, so 5 seconds gives 5000; the infinite period makes
                // the timer fire only once.
                timer = new System.Threading.Timer(_timercallback, _onclose, (timeout_in_sec) * 1000, Timeout.Infinite);
            }
            

        }

        public string InformText { get { return lblAction.Text; } set { lblAction.Text = value; } }
        

        public void Closer()
        {
            if (timer != null)
                timer.Dispose();
           
            Close();
        }
 
        public void close_down(object stateInfo)
        {
            try
            {
                 // The timer callback runs on a pool thread, so the close delegate is marshalled
                 // to the form's thread.
                 Invoke((OnClose)(stateInfo));
            }
            catch { }
        }

        

        private void TimedMessagePopup_MouseDown(object sender, MouseEventArgs e)
        {
            Closer();
        }

        private void TimedMessagePopup_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (timer != null)
                timer.Dispose();
        }

      
    }
}
