using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace MSIGenerator
{
    /// <summary>
    /// The generator's search page: the folder to look in, the name pattern of the folders to find, whether to look in
    /// subfolders, and how a found folder's path names its product.
    /// </summary>
    public class SearchForFolders : UserControl
    {
        public TextBox txtPath;
        public TextBox txtPattern;
        public CheckBox chkRecurse;
        public ComboBox cboPathDetails;

        public SearchForFolders()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.txtPath = new TextBox();
            this.txtPattern = new TextBox();
            this.chkRecurse = new CheckBox();
            this.cboPathDetails = new ComboBox();
            this.SuspendLayout();
            this.chkRecurse.Text = "Search subfolders";
            this.chkRecurse.Location = new System.Drawing.Point(140, 64);
            this.chkRecurse.Size = new System.Drawing.Size(200, 20);
            this.Controls.Add(FolderToMSIConfig.Labelled("Look in:", this.txtPath, 8));
            this.Controls.Add(FolderToMSIConfig.Labelled("Folder name pattern:", this.txtPattern, 36));
            this.Controls.Add(this.chkRecurse);
            this.Controls.Add(FolderToMSIConfig.Labelled("Path details:", this.cboPathDetails, 92));
            this.Size = new System.Drawing.Size(460, 122);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The folders under the path whose names match the pattern; an error is shown over the owner.
        /// </summary>
        public IEnumerable<FileSystemInfo> FindFiles(IWin32Window owner)
        {
            List<FileSystemInfo> found = new List<FileSystemInfo>();
            // GetDirectories builds its whole array before the loop runs, so on any error (an
            // empty or missing path, a denied folder) nothing has been added and the list comes
            // back empty.
            try
            {
                // An empty pattern finds every folder, as "*" would.
                string pattern = string.IsNullOrEmpty(txtPattern.Text) ? "*" : txtPattern.Text;
                foreach (DirectoryInfo dir in new DirectoryInfo(txtPath.Text).GetDirectories(pattern, chkRecurse.Checked ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
                {
                    found.Add(dir);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(owner, "Failed to search for folders due to error:\r\n" + ex.Message, "Search for folders");
            }
            return found;
        }
    }
}
