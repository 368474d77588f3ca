using System;
using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Administration
{
    /// <summary>
    /// The Forward Path script in a window of its own, beside the Forward Path Logic Editor:
    /// the editor hands the script in, is told when it changes, when Save is clicked and when
    /// the window closes, and reads the script back.
    /// </summary>
    public class ForwardPathCodeEditor : Form
    {
        /// <summary>
        /// Shared by all three events; they carry no arguments, and handlers read SourceCode back
        /// themselves.
        /// </summary>
        public delegate void CodeEditorEventHandler();

        public event CodeEditorEventHandler OnSaveButtonClicked;
        public event CodeEditorEventHandler OnCodeEditorChanged;
        public event CodeEditorEventHandler OnCodeEditorClosing;

        private readonly ScintillaNet.Scintilla sciEditor;
        private readonly Label lblScriptName;
        private readonly Label lblScriptDescription;
        private readonly ToolStripButton btnSave;

        public ForwardPathCodeEditor()
        {
            Text = "Forward Path Code Editor";
            Size = new Size(800, 600);
            StartPosition = FormStartPosition.CenterScreen;

            sciEditor = new ScintillaNet.Scintilla();
            sciEditor.Dock = DockStyle.Fill;
            sciEditor.ConfigurationManager.Language = "vbscript";
            sciEditor.Styles.Default.FontName = "Verdana";
            // Margin 0, the line number margin, is made 30 pixels wide.
            sciEditor.NativeInterface.SetMarginWidthN(0, 30);
            sciEditor.TextChanged += sciEditor_TextChanged;

            lblScriptDescription = new Label();
            lblScriptDescription.Dock = DockStyle.Top;
            lblScriptDescription.Height = 20;
            lblScriptDescription.BackColor = Color.FromArgb(240, 240, 255);

            lblScriptName = new Label();
            lblScriptName.Dock = DockStyle.Top;
            lblScriptName.Height = 20;
            lblScriptName.BackColor = Color.FromArgb(240, 240, 255);
            lblScriptName.Font = new Font(Font, FontStyle.Bold);

            btnSave = new ToolStripButton("Save Changes");
            btnSave.Click += btnSave_Click;
            ToolStrip toolStrip = new ToolStrip(btnSave);
            toolStrip.Dock = DockStyle.Top;

            // Docked controls are laid out in reverse order of adding. The toolbar, added last,
            // sits at the very top, then the name, then the description, and the editor fills the
            // rest.
            Controls.Add(sciEditor);
            Controls.Add(lblScriptDescription);
            Controls.Add(lblScriptName);
            Controls.Add(toolStrip);

            FormClosing += ForwardPathCodeEditor_FormClosing;
        }

        /// <summary>
        /// Gets or sets the script's source code
        /// </summary>
        public string SourceCode
        {
            get { return sciEditor.Text; }
            // Setting the text raises TextChanged, so OnCodeEditorChanged also fires for text
            // handed in from outside.
            set { sciEditor.Text = value; }
        }

        /// <summary>
        /// Gets or sets the script's name, shown above the code and in the title
        /// </summary>
        public string ScriptName
        {
            get { return lblScriptName.Text; }
            set
            {
                lblScriptName.Text = value;
                // The title follows the name, for example "Forward Path Code Editor - Main".
                Text = "Forward Path Code Editor - " + value;
            }
        }

        /// <summary>
        /// Gets or sets the script's description, shown above the code
        /// </summary>
        public string ScriptDescription
        {
            get { return lblScriptDescription.Text; }
            set { lblScriptDescription.Text = value; }
        }

        private void sciEditor_TextChanged(object sender, EventArgs e)
        {
            if (OnCodeEditorChanged != null)
                OnCodeEditorChanged();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (OnSaveButtonClicked != null)
                OnSaveButtonClicked();
        }

        /// <summary>
        /// Raised on every close attempt, while the editor and its text still exist, so a handler
        /// can read SourceCode here.
        /// </summary>
        private void ForwardPathCodeEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (OnCodeEditorClosing != null)
                OnCodeEditorClosing();
        }
    }
}
