namespace BriveTor.ASM.Solutions.Xen.Client.Common.Controls
{
    partial class StackOfPlatforms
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StackOfPlatforms));
            this.headerLabel = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lvPlatforms = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.galnorioCrudToolStrip1 = new BriveTor.ASM.Common.Controls.GALNORIOCrudToolStrip();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // headerLabel
            // 
            resources.ApplyResources(this.headerLabel, "headerLabel");
            this.headerLabel.Name = "headerLabel";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lvPlatforms);
            this.panel1.Controls.Add(this.galnorioCrudToolStrip1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // lvPlatforms
            // 
            this.lvPlatforms.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            resources.ApplyResources(this.lvPlatforms, "lvPlatforms");
            this.lvPlatforms.LargeImageList = this.imageList1;
            this.lvPlatforms.MultiSelect = false;
            this.lvPlatforms.Name = "lvPlatforms";
            this.lvPlatforms.TileSize = new System.Drawing.Size(400, 32);
            this.lvPlatforms.UseCompatibleStateImageBehavior = false;
            this.lvPlatforms.View = System.Windows.Forms.View.Tile;
            this.lvPlatforms.ClientSizeChanged += new System.EventHandler(this.lvTargets_ClientSizeChanged);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "platform_server.png");
            // 
            // galnorioCrudToolStrip1
            // 
            this.galnorioCrudToolStrip1.BackColor = System.Drawing.Color.Transparent;
            this.galnorioCrudToolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            resources.ApplyResources(this.galnorioCrudToolStrip1, "galnorioCrudToolStrip1");
            this.galnorioCrudToolStrip1.Name = "galnorioCrudToolStrip1";
            this.galnorioCrudToolStrip1.TabStop = true;
            this.galnorioCrudToolStrip1.Crud += new BriveTor.ASM.Common.Controls.GALNORIOCrudToolStrip.CrudHandler(this.galnorioCrudToolStrip1_Crud);
            // 
            // StackOfPlatforms
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.headerLabel);
            this.Name = "StackOfPlatforms";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label headerLabel;
        private System.Windows.Forms.ListView lvPlatforms;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.Panel panel1;
        private BriveTor.ASM.Common.Controls.GALNORIOCrudToolStrip galnorioCrudToolStrip1;
        private System.Windows.Forms.ImageList imageList1;
    }
}
