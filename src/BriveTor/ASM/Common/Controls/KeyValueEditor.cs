using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Common.Controls
{
    /// <summary>
    /// Dialog editing one key and its value (a replaceable and what replaces it).
    /// </summary>
    public class KeyValueEditor : Form
    {
        private readonly TextBox _key = new TextBox();
        private readonly TextBox _value = new TextBox();

        /// <summary>
        /// OK and Cancel close the dialog through their DialogResult, and Enter and Escape press
        /// them.
        /// </summary>
        public KeyValueEditor()
        {
            Text = "Edit";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(360, 110);

            Label keyLabel = new Label { Text = "Name:", Location = new Point(10, 13), AutoSize = true };
            Label valueLabel = new Label { Text = "Value:", Location = new Point(10, 43), AutoSize = true };
            _key.SetBounds(70, 10, 280, 20);
            _value.SetBounds(70, 40, 280, 20);

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.SetBounds(194, 75, 75, 23);
            cancel.SetBounds(275, 75, 75, 23);
            AcceptButton = ok;
            CancelButton = cancel;

            Controls.AddRange(new Control[] { keyLabel, _key, valueLabel, _value, ok, cancel });
        }

        /// <summary>
        /// Key and Value are the box texts exactly as typed, neither trimmed nor checked.
        /// </summary>
        public string Key
        {
            get { return _key.Text; }
            set { _key.Text = value; }
        }

        public string Value
        {
            get { return _value.Text; }
            set { _value.Text = value; }
        }
    }
}
