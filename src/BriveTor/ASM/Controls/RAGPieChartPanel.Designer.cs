namespace BriveTor.ASM.Controls
{
    partial class RAGPieChartPanel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RAGPieChartPanel));
            this.chartStdPnl = new System.Windows.Forms.PictureBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.chartStdPnl)).BeginInit();
            this.SuspendLayout();
            // 
            // chartStdPnl
            // 
            this.chartStdPnl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.chartStdPnl.ErrorImage = Images.chartUnavailableTxt;
            this.chartStdPnl.InitialImage = Images.chartLoadingTxt;
            this.chartStdPnl.Location = new System.Drawing.Point(0, 0);
            this.chartStdPnl.Margin = new System.Windows.Forms.Padding(0);
            this.chartStdPnl.Name = "chartStdPnl";
            this.chartStdPnl.Size = new System.Drawing.Size(250, 157);
            this.chartStdPnl.TabIndex = 37;
            this.chartStdPnl.TabStop = false;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "rollup_16_up.gif");
            this.imageList1.Images.SetKeyName(1, "rollup_16_down.gif");
            // 
            // RAGPieChartPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.chartStdPnl);
            this.Name = "RAGPieChartPanel";
            this.Size = new System.Drawing.Size(250, 160);
            ((System.ComponentModel.ISupportInitialize)(this.chartStdPnl)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ImageList imageList1;
        public System.Windows.Forms.PictureBox chartStdPnl;
    }
}
