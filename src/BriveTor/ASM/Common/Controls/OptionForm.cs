using System;
using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Common.Controls
{
    /// <summary>
    /// A message box whose answer is one of several options: the message with its icon, a choice a line (the first
    /// chosen), and OK.
    /// </summary>
    public class OptionForm : Form
    {
        private RadioButton[] _options;

        /// <summary>
        /// Built only through Show. AutoSize with GrowAndShrink fits the form to the message and
        /// the options.
        /// </summary>
        private OptionForm( string text, string caption, string[] options, MessageBoxIcon icon )
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            FlowLayoutPanel layout = new FlowLayoutPanel();
            layout.FlowDirection = FlowDirection.TopDown;
            layout.AutoSize = true;
            layout.Padding = new Padding( 10 );

            FlowLayoutPanel message = new FlowLayoutPanel();
            message.AutoSize = true;
            Icon system_icon = SystemIcon( icon );
            if( system_icon != null )
            {
                PictureBox picture = new PictureBox();
                picture.Image = system_icon.ToBitmap();
                picture.Size = new Size( 32, 32 );
                message.Controls.Add( picture );
            }
            Label label = new Label();
            label.Text = text;
            label.AutoSize = true;
            // Width is capped at 420 px with no height limit (0), so long messages wrap instead of
            // widening the form.
            label.MaximumSize = new Size( 420, 0 );
            message.Controls.Add( label );
            layout.Controls.Add( message );

            _options = new RadioButton[options.Length];
            for( int i = 0; i < options.Length; i++ )
            {
                _options[i] = new RadioButton();
                _options[i].Text = options[i];
                _options[i].AutoSize = true;
                // The first option starts checked, so OK returns an index. With an empty options
                // array, FindIndex gives -1 as well.
                _options[i].Checked = i == 0;
                layout.Controls.Add( _options[i] );
            }

            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.Anchor = AnchorStyles.Right;
            layout.Controls.Add( ok );
            AcceptButton = ok;
            Controls.Add( layout );
        }

        /// <summary>
        /// Only these four icons draw a picture; any other value shows the message alone.
        /// </summary>
        private static Icon SystemIcon( MessageBoxIcon icon )
        {
            switch( icon )
            {
                case MessageBoxIcon.Question: return SystemIcons.Question;
                case MessageBoxIcon.Warning: return SystemIcons.Warning;
                case MessageBoxIcon.Error: return SystemIcons.Error;
                case MessageBoxIcon.Information: return SystemIcons.Information;
                default: return null;
            }
        }

        /// <summary>
        /// Shows the options and returns the index of the one chosen (-1 when the form is closed without OK).
        /// </summary>
        public static int Show( string text, string caption, string[] options, MessageBoxIcon icon )
        {
            // The chosen index is read inside the using block, before the form and its radio
            // buttons are disposed.
            using( OptionForm form = new OptionForm( text, caption, options, icon ) )
            {
                // Closing the window from the title bar gives Cancel, and so -1.
                if( form.ShowDialog() != DialogResult.OK )
                    return -1;
                return Array.FindIndex( form._options, option => option.Checked );
            }
        }
    }
}
