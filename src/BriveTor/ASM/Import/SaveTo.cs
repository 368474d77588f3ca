/*
 * Dialog for choosing the XML file that the application list is backed up to. It opens showing
 * UserProfile.Instance.ImportBackupLocation and lets the user browse for a path. On Save it stores
 * the path back into the profile, adding .xml when missing, and closes with OK. Cancel and Escape
 * close the dialog without touching the profile.
 */
using System;
using System.IO;
using System.Windows.Forms;

using BriveTor.ASM.Profiles;
using BriveTor.ASM.Common.Controls;

namespace BriveTor.ASM.Import
{
    public partial class SaveTo : Form
    {

        public SaveTo()
        {
            InitializeComponent();

            // Must follow InitializeComponent, because Filepath writes into the text box created
            // there.
            Filepath = UserProfile.Instance.ImportBackupLocation;
        }
        // ------------------------------------------- Properties ------------------------------------------- // 

        /// <summary>
        /// Txt box storing file path 
        /// </summary>
        public string Filepath
        {
            get { return this.textRestoreFilename.Text; }
            set { this.textRestoreFilename.Text = value; }
        }

        // ------------------------------------------- Controls ------------------------------------------- // 

        /// <summary>
        /// Choose save file location 
        /// </summary>
        private void btnLookupFile_Click(object sender, EventArgs e)
        {
            // Starts browsing in the folder of the current path, or in the dialog's default folder
            // when the box is empty.
            SaveFileDialog saveFileDialog = new SaveFileDialog()
            {
                InitialDirectory = string.IsNullOrEmpty(Filepath) ? string.Empty : Path.GetDirectoryName(Filepath),
                Filter = "xml files|*.xml"
            };

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                this.textRestoreFilename.Text = saveFileDialog.FileName;
            }
        }

        /// <summary>
        /// Save the UserProfile Import Backup location
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (this.textRestoreFilename.Text == "")
            {
                ThemedMessageBox messageBox = new ThemedMessageBox("Error", "No Filename", "Please provide a filename to import.");
                messageBox.ShowDialog();
                return;
            }
            // Contains matches .xml anywhere and is case-sensitive. So backup becomes backup.xml,
            // backup.xml.old is kept as is, and list.XML becomes list.XML.xml.
            if (this.textRestoreFilename.Text.ToString().Contains(".xml"))
            {
                Filepath = this.textRestoreFilename.Text;
            }
            else
            {
                Filepath = this.textRestoreFilename.Text + ".xml";
            }

            UserProfile.Instance.ImportBackupLocation = Filepath;

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Close the save form 
        /// </summary>
        private void bCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Close the save form if escape key is pressed
        /// </summary>
        private void SaveTo_KeyUp(object sender, KeyEventArgs e)
        {
            // Receives Escape even when a child control has focus, because the designer sets
            // KeyPreview on the form.
            if (e.KeyCode == Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
                Close();
            }
        }
    }
}
