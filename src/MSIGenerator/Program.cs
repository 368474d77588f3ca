using System;
using System.Windows.Forms;

namespace MSIGenerator
{
    /// <summary>
    /// The MSI Generator's start: its control in a window of its own, which closes only when no task of it runs.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            MSIGenerator.Main generator = new MSIGenerator.Main();
            generator.Dock = DockStyle.Fill;
            Form window = new Form();
            window.Text = "LanroNia MSI Generator";
            // The window opens at the control's size; Fill then keeps the control sized with the
            // window.
            window.ClientSize = generator.Size;
            window.Controls.Add(generator);
            // Closing is cancelled while CanClose is false, so the window stays open until no task
            // of the control runs.
            window.FormClosing += (sender, e) => e.Cancel = !generator.CanClose;
            Application.Run(window);
        }
    }
}
