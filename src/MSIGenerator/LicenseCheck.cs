using System.Windows.Forms;

namespace MSIGenerator
{
    /// <summary>
    /// The generator's licence page: the licence file's path.
    /// </summary>
    public class LicenseCheck : UserControl
    {
        public TextBox txtPath;

        public LicenseCheck()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.txtPath = new TextBox();
            this.SuspendLayout();
            this.Controls.Add(FolderToMSIConfig.Labelled("Licence file:", this.txtPath, 8));
            this.Size = new System.Drawing.Size(460, 38);
            this.ResumeLayout(false);
        }
    }
}
