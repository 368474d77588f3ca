using System.Windows.Forms;

namespace MSIGenerator
{
    /// <summary>
    /// The generator's import page: the list of folders (a CSV file: folder, product, version, manufacturer) and how a
    /// folder's path names its product.
    /// </summary>
    public class ImportList : UserControl
    {
        public TextBox txtPath;
        public ComboBox cboPathDetails;

        public ImportList()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.txtPath = new TextBox();
            this.cboPathDetails = new ComboBox();
            this.SuspendLayout();
            this.Controls.Add(FolderToMSIConfig.Labelled("List file:", this.txtPath, 8));
            this.Controls.Add(FolderToMSIConfig.Labelled("Path details:", this.cboPathDetails, 36));
            this.Size = new System.Drawing.Size(460, 66);
            this.ResumeLayout(false);
        }
    }
}
