using System.Drawing;
using System.Windows.Forms;

namespace DirectedSpider.SpiderForms
{
    /// <summary>
    /// Asks the user, when the spider finds a form with fields to fill on a page, whether to fill it in the browser
    /// and go on (Process), pass this form by, pass every form by, or stop.
    /// </summary>
    public class FormEncountered : Form
    {
        /// <summary>
        /// Stays Ignore when the window is closed without a button, so closing it counts as passing
        /// the form by.
        /// </summary>
        public FormAction formAction = FormAction.Ignore;

        public FormEncountered()
        {
            Text = "Form encountered";
            ClientSize = new Size(420, 130);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            // Kept on top so it shows over the Internet Explorer window.
            TopMost = true;
            Controls.Add(new Label
            {
                Text = "This page has a form. Fill it in in Internet Explorer and choose Process to go on from the page it leads to, or ignore it.",
                Location = new Point(12, 12),
                Size = new Size(396, 50)
            });
            AddButton("Process", FormAction.Process, 12);
            AddButton("Ignore", FormAction.Ignore, 114);
            AddButton("Ignore all forms", FormAction.IgnoreAlways, 216);
            AddButton("Stop", FormAction.Die, 318);
        }

        private void AddButton(string text, FormAction action, int left)
        {
            var button = new Button { Text = text, Location = new Point(left, 85), Size = new Size(90, 28) };
            // Each button records its own action and closes the dialog, so formAction holds the
            // choice once the dialog has closed.
            button.Click += (sender, e) =>
            {
                formAction = action;
                Close();
            };
            Controls.Add(button);
        }
    }
}
