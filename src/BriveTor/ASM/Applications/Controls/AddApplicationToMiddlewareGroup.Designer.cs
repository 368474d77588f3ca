namespace BriveTor.ASM.Applications.Controls
{
    partial class AddApplicationToMiddlewareGroup
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddApplicationToMiddlewareGroup));
            this.themeButtonOkay = new System.Windows.Forms.Button();
            this.themeButtonAdd = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.LinkLabel();
            this.btnExport = new System.Windows.Forms.LinkLabel();
            this.uDataSourceApplications = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ultraApplicationList1 = new BriveTor.ASM.Applications.Controls.UltraApplicationList();
            ((System.ComponentModel.ISupportInitialize)(this.uDataSourceApplications)).BeginInit();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // themeButtonOkay
            // 
            resources.ApplyResources(this.themeButtonOkay, "themeButtonOkay");
            this.themeButtonOkay.BackColor = System.Drawing.Color.Transparent;
            this.themeButtonOkay.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.themeButtonOkay.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(51, 153, 255);
            this.themeButtonOkay.FlatAppearance.BorderSize = 0;
            this.themeButtonOkay.Name = "themeButtonOkay";
            this.themeButtonOkay.UseVisualStyleBackColor = false;
            // 
            // themeButtonAdd
            // 
            resources.ApplyResources(this.themeButtonAdd, "themeButtonAdd");
            this.themeButtonAdd.BackColor = System.Drawing.Color.Transparent;
            this.themeButtonAdd.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.themeButtonAdd.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(51, 153, 255);
            this.themeButtonAdd.FlatAppearance.BorderSize = 0;
            this.themeButtonAdd.Name = "themeButtonAdd";
            this.themeButtonAdd.UseVisualStyleBackColor = false;
            this.themeButtonAdd.Click += new System.EventHandler(this.themeButtonAdd_Click);
            // 
            // btnImport
            // 
            this.btnImport.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnImport, "btnImport");
            this.btnImport.Name = "btnImport";
            this.btnImport.TabStop = true;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnExport
            // 
            this.btnExport.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.Name = "btnExport";
            this.btnExport.TabStop = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnExport);
            this.panel2.Controls.Add(this.btnImport);
            this.panel2.Controls.Add(this.themeButtonOkay);
            this.panel2.Controls.Add(this.themeButtonAdd);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            this.panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.panel2_Paint);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.ultraApplicationList1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // ultraApplicationList1
            // 
            this.ultraApplicationList1.AllowDrag = false;
            this.ultraApplicationList1.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.ultraApplicationList1, "ultraApplicationList1");
            this.ultraApplicationList1.Dragging = false;
            this.ultraApplicationList1.Name = "ultraApplicationList1";
            // 
            // AddApplicationToMiddlewareGroup
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.themeButtonOkay;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.MinimizeBox = false;
            this.Name = "AddApplicationToMiddlewareGroup";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.AddApplicationToMiddlewareGroup_Load);
            ((System.ComponentModel.ISupportInitialize)(this.uDataSourceApplications)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button themeButtonOkay;
        private System.Windows.Forms.Button themeButtonAdd;
        private Infragistics.Win.UltraWinDataSource.UltraDataSource uDataSourceApplications;
        private System.Windows.Forms.LinkLabel btnImport;
        private System.Windows.Forms.LinkLabel btnExport;
        private UltraApplicationList ultraApplicationList1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
    }
}
