using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.LanroNia.Scripting.Controls
{
    /// <summary>
    /// The header of the script execution window: the header text, an optional image and the Cancel button
    /// </summary>
    public class HeaderControl : UserControl
    {
        public Label lblHeader;
        public Button btnCancel;
        private PictureBox picImage;

        public HeaderControl(string header_text, Image image)
        {
            lblHeader = new Label { Dock = DockStyle.Fill, Text = header_text, TextAlign = ContentAlignment.MiddleLeft, Font = new Font(Font.FontFamily, 10F) };
            btnCancel = new Button { Text = "Cancel", Dock = DockStyle.Right, Width = 90 };
            // With no image the picture box gets zero width, so the header text starts at the left
            // padding.
            picImage = new PictureBox { Image = image, Dock = DockStyle.Left, Width = image == null ? 0 : image.Width, SizeMode = PictureBoxSizeMode.CenterImage };

            // Docking is laid out from the last added control back to the first, so the Fill
            // label, added first, takes only the space the button and picture leave.
            this.Controls.Add(lblHeader);
            this.Controls.Add(btnCancel);
            this.Controls.Add(picImage);
            this.Padding = new Padding(10);
        }
    }
}
