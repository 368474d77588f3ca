using System.Windows.Forms;

namespace MSIGenerator
{
    /// <summary>
    /// The generator's error page: what went wrong, and the items it concerns.
    /// </summary>
    public class Errors : UserControl
    {
        public Label label1;
        public RichTextBox richTextBox1;

        public Errors()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fixed size; callers size the dialog from this control's 460 by 196 Size.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.richTextBox1 = new RichTextBox();
            this.SuspendLayout();
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Size = new System.Drawing.Size(440, 16);
            this.richTextBox1.Location = new System.Drawing.Point(8, 28);
            this.richTextBox1.Size = new System.Drawing.Size(444, 160);
            this.richTextBox1.ReadOnly = true;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.richTextBox1);
            this.Size = new System.Drawing.Size(460, 196);
            this.ResumeLayout(false);
        }
    }
}
