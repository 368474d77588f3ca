using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.WebServices;
using Size = System.Drawing.Size;

namespace BriveTor.ASM.Import.OS
{
    /// <summary>
    /// Asks for an OS image's new name and description; the name must be valid and not taken by another image.
    /// </summary>
    public class RenameImageWindow : BannerDialog
    {
        private readonly TextBox txtImageName = new TextBox();
        private readonly TextBox txtImageDescription = new TextBox();
        private readonly ErrorProvider errorProvider = new ErrorProvider();

        public RenameImageWindow()
        {
            Text = "Rename OS image";
            ClientSize = new Size(460, 230);

            Panel pnlContent = new Panel { Dock = DockStyle.Fill };
            Label lblImageName = new Label { Text = "Image name", Location = new Point(12, 15), Size = new Size(100, 20) };
            Label lblImageDescription = new Label { Text = "Description", Location = new Point(12, 48), Size = new Size(100, 20) };
            txtImageName.Location = new Point(115, 12);
            txtImageName.Size = new Size(310, 20);
            txtImageDescription.Location = new Point(115, 45);
            txtImageDescription.Size = new Size(310, 20);
            pnlContent.Controls.AddRange(new Control[] { lblImageName, txtImageName, lblImageDescription, txtImageDescription });
            Controls.Add(pnlContent);
            // Index 0 is the front of the z-order. A filled docked control at the front is laid
            // out last, so the panel takes only the space the dialog's other docked controls
            // leave.
            Controls.SetChildIndex(pnlContent, 0);
            SetOkText("Rename");
        }

        /// <summary>
        /// All images, to keep the new name unique
        /// </summary>
        public OSImageItem[] ImageList { get; set; }

        /// <summary>
        /// The image renamed
        /// </summary>
        public OSImageItem ImageItem { get; set; }

        public string ImageName
        {
            // The getter returns trimmed text, so validation and callers never see leading or
            // trailing spaces.
            get { return txtImageName.Text.Trim(); }
            set { txtImageName.Text = value; }
        }

        public string ImageDescription
        {
            get { return txtImageDescription.Text.Trim(); }
            set { txtImageDescription.Text = value; }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                // Checks run only on OK, so Cancel always closes. An empty error string means the
                // name passed.
                string error = Validators.IsStrictNameCompliant(ImageName, "Image name");
                // The name must be unique, ignoring case. The image being renamed is skipped, so
                // keeping its name or changing only its case passes. With no ImageList, only the
                // name format is checked.
                if (error.Length == 0 && ImageList != null && ImageList.Any(i => i != ImageItem && string.Equals(i.ImageName, ImageName, StringComparison.OrdinalIgnoreCase)))
                {
                    error = string.Format("\"{0}\" already exists - please select a unique name for the OS image.", ImageName);
                }
                // An empty string clears any mark left by an earlier failed attempt.
                errorProvider.SetError(txtImageName, error);
                // Cancelling the close keeps the dialog open so the name can be corrected.
                e.Cancel = error.Length > 0;
            }
            base.OnFormClosing(e);
        }
    }
}
