using System.Drawing;
using System.Windows.Forms;
using BriveTor.ASM.Facades;

namespace BriveTor.ASM.Controls
{
    /// <summary>
    /// A titled pie chart of applications by complexity: simple (green), normal (amber) and complex (red),
    /// drawn as the RAG pie charts are.
    /// </summary>
    public class GenericPieChartPanel : UserControl
    {
        private static readonly System.Drawing.Size ChartSize = new System.Drawing.Size(263, 124);

        public Label lblTitle;
        private PictureBox chartPnl;

        public GenericPieChartPanel(int simple, int normal, int complex)
        {
            this.InitializeComponent();

            // Arguments go in complex, normal, simple order, the reverse of this constructor's
            // parameters.
            Bitmap imageFile = ChartFacade.GetModuleRagByAppSizedChart(complex, normal, simple, 0, ChartSize, true);
            this.chartPnl.Image = imageFile;
        }

        /// <summary>
        /// Encodes the current chart image as PNG.
        /// </summary>
        public byte[] ConvertImageToBytes()
        {
            Bitmap bitmap = (Bitmap)chartPnl.Image;
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            byte[] bitmapBytes = ms.ToArray();
            return bitmapBytes;
        }

        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.chartPnl = new PictureBox();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Dock = DockStyle.Top;
            this.lblTitle.Font = new Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(263, 20);
            // 
            // chartPnl
            // 
            this.chartPnl.Dock = DockStyle.Fill;
            this.chartPnl.Name = "chartPnl";
            this.chartPnl.SizeMode = PictureBoxSizeMode.CenterImage;
            // 
            // GenericPieChartPanel
            // 
            this.BackColor = Color.White;
            this.Controls.Add(this.chartPnl);
            this.Controls.Add(this.lblTitle);
            this.Name = "GenericPieChartPanel";
            this.Size = new System.Drawing.Size(263, 144);
            this.ResumeLayout(false);
        }
    }
}
