using System.Windows.Forms;

namespace MSIGenerator
{
    /// <summary>
    /// The generator's configuration page: where the msis and the logs go, and heat's options.
    /// </summary>
    public class FolderToMSIConfig : UserControl
    {
        public TextBox txtGeneratedMSILocation;
        public TextBox txtLogFileFolder;
        public TextBox txtHeatOptions;

        public FolderToMSIConfig()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.txtGeneratedMSILocation = new TextBox();
            this.txtLogFileFolder = new TextBox();
            this.txtHeatOptions = new TextBox();
            this.SuspendLayout();
            this.Controls.Add(Labelled("Generated msi folder:", this.txtGeneratedMSILocation, 8));
            this.Controls.Add(Labelled("Log file folder:", this.txtLogFileFolder, 36));
            this.Controls.Add(Labelled("Heat options:", this.txtHeatOptions, 64));
            this.Size = new System.Drawing.Size(460, 94);
            this.ResumeLayout(false);
        }

        // a label and its text box on one row at the given height
        internal static Panel Labelled(string text, Control box, int top)
        {
            // Row layout: the label spans x 8 to 138 and the box spans 140 to 452 inside a
            // 460-wide row. Callers space rows 28 apart (8, 36, 64).
            Panel row = new Panel();
            row.Location = new System.Drawing.Point(0, top);
            row.Size = new System.Drawing.Size(460, 24);
            row.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Label label = new Label();
            label.Text = text;
            label.Location = new System.Drawing.Point(8, 4);
            label.Size = new System.Drawing.Size(130, 16);
            // Overwrites any location, size and anchor the box already had.
            box.Location = new System.Drawing.Point(140, 0);
            box.Size = new System.Drawing.Size(312, 20);
            // Anchored left and right, so the box widens with the row.
            box.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            row.Controls.Add(label);
            row.Controls.Add(box);
            return row;
        }
    }
}
