namespace BriveTor.ASM.Feature_Maps
{
    partial class ProductEssentials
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
            System.Windows.Forms.Button bImportWeb;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProductEssentials));
            this.bExploreOrganisation = new System.Windows.Forms.Button();
            this.bCalculateEffort = new System.Windows.Forms.Button();
            this.bAnalyzeApplications = new System.Windows.Forms.Button();
            this.bOverviewSummary = new System.Windows.Forms.Button();
            this.linkAnalyzeApplications = new System.Windows.Forms.LinkLabel();
            this.linkImportWin = new System.Windows.Forms.LinkLabel();
            this.linkOverviewSummary = new System.Windows.Forms.LinkLabel();
            this.linkCalculateEffort = new System.Windows.Forms.LinkLabel();
            this.linkExploreOrganisation = new System.Windows.Forms.LinkLabel();
            this.linkBeginDiscovering = new System.Windows.Forms.LinkLabel();
            this.linkImportAD = new System.Windows.Forms.LinkLabel();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            bImportWeb = new System.Windows.Forms.Button();
            System.Windows.Forms.Button bImportWin = new System.Windows.Forms.Button();
            System.Windows.Forms.Button bBeginDiscovering = new System.Windows.Forms.Button();
            System.Windows.Forms.Button bImportAD = new System.Windows.Forms.Button();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label6 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label7 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label8 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label9 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label10 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // bImportWeb
            // 
            resources.ApplyResources(bImportWeb, "bImportWeb");
            bImportWeb.Name = "bImportWeb";
            bImportWeb.UseVisualStyleBackColor = true;
            bImportWeb.Click += new System.EventHandler(this.bImportWeb_Click);
            // 
            // bImportWin
            // 
            resources.ApplyResources(bImportWin, "bImportWin");
            bImportWin.Name = "bImportWin";
            bImportWin.UseVisualStyleBackColor = true;
            bImportWin.Click += new System.EventHandler(this.bImportWin_Click);
            // 
            // bBeginDiscovering
            // 
            resources.ApplyResources(bBeginDiscovering, "bBeginDiscovering");
            bBeginDiscovering.Name = "bBeginDiscovering";
            bBeginDiscovering.UseVisualStyleBackColor = true;
            bBeginDiscovering.Click += new System.EventHandler(this.bBeginDiscovering_Click);
            // 
            // bImportAD
            // 
            resources.ApplyResources(bImportAD, "bImportAD");
            bImportAD.Name = "bImportAD";
            bImportAD.UseVisualStyleBackColor = true;
            bImportAD.Click += new System.EventHandler(this.bImportAD_Click);
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.ForeColor = System.Drawing.Color.FromArgb(0, 102, 153);
            label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            label6.Name = "label6";
            // 
            // label7
            // 
            resources.ApplyResources(label7, "label7");
            label7.ForeColor = System.Drawing.Color.FromArgb(0, 102, 153);
            label7.Name = "label7";
            // 
            // label8
            // 
            resources.ApplyResources(label8, "label8");
            label8.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(label9, "label9");
            label9.ForeColor = System.Drawing.Color.FromArgb(0, 102, 153);
            label9.Name = "label9";
            // 
            // label10
            // 
            resources.ApplyResources(label10, "label10");
            label10.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            label10.Name = "label10";
            // 
            // bExploreOrganisation
            // 
            resources.ApplyResources(this.bExploreOrganisation, "bExploreOrganisation");
            this.bExploreOrganisation.Name = "bExploreOrganisation";
            this.bExploreOrganisation.UseVisualStyleBackColor = true;
            this.bExploreOrganisation.Click += new System.EventHandler(this.bExploreOrganisation_Click);
            // 
            // bCalculateEffort
            // 
            resources.ApplyResources(this.bCalculateEffort, "bCalculateEffort");
            this.bCalculateEffort.Name = "bCalculateEffort";
            this.bCalculateEffort.UseVisualStyleBackColor = true;
            this.bCalculateEffort.Click += new System.EventHandler(this.bCalculateEffort_Click);
            // 
            // bAnalyzeApplications
            // 
            resources.ApplyResources(this.bAnalyzeApplications, "bAnalyzeApplications");
            this.bAnalyzeApplications.Name = "bAnalyzeApplications";
            this.bAnalyzeApplications.UseVisualStyleBackColor = true;
            this.bAnalyzeApplications.Click += new System.EventHandler(this.bAnalyzeApplications_Click);
            // 
            // bOverviewSummary
            // 
            resources.ApplyResources(this.bOverviewSummary, "bOverviewSummary");
            this.bOverviewSummary.Name = "bOverviewSummary";
            this.bOverviewSummary.UseVisualStyleBackColor = true;
            this.bOverviewSummary.Click += new System.EventHandler(this.bOverviewSummary_Click);
            // 
            // linkAnalyzeApplications
            // 
            resources.ApplyResources(this.linkAnalyzeApplications, "linkAnalyzeApplications");
            this.linkAnalyzeApplications.Cursor = System.Windows.Forms.Cursors.Hand;
            this.linkAnalyzeApplications.LinkColor = System.Drawing.Color.FromArgb(0, 48, 135);
            this.linkAnalyzeApplications.Name = "linkAnalyzeApplications";
            this.linkAnalyzeApplications.TabStop = true;
            this.linkAnalyzeApplications.Tag = "AnalysisForm";
            this.linkAnalyzeApplications.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link_LinkClicked);
            // 
            // linkImportWin
            // 
            resources.ApplyResources(this.linkImportWin, "linkImportWin");
            this.linkImportWin.Cursor = System.Windows.Forms.Cursors.Hand;
            this.linkImportWin.LinkColor = System.Drawing.Color.FromArgb(0, 48, 135);
            this.linkImportWin.Name = "linkImportWin";
            this.linkImportWin.TabStop = true;
            this.linkImportWin.Tag = "ImportingApplications";
            this.linkImportWin.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link_LinkClicked);
            // 
            // linkOverviewSummary
            // 
            resources.ApplyResources(this.linkOverviewSummary, "linkOverviewSummary");
            this.linkOverviewSummary.Cursor = System.Windows.Forms.Cursors.Hand;
            this.linkOverviewSummary.LinkColor = System.Drawing.Color.FromArgb(0, 48, 135);
            this.linkOverviewSummary.Name = "linkOverviewSummary";
            this.linkOverviewSummary.TabStop = true;
            this.linkOverviewSummary.Tag = "ReportViewer";
            this.linkOverviewSummary.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link_LinkClicked);
            // 
            // linkCalculateEffort
            // 
            resources.ApplyResources(this.linkCalculateEffort, "linkCalculateEffort");
            this.linkCalculateEffort.Cursor = System.Windows.Forms.Cursors.Hand;
            this.linkCalculateEffort.LinkColor = System.Drawing.Color.FromArgb(0, 48, 135);
            this.linkCalculateEffort.Name = "linkCalculateEffort";
            this.linkCalculateEffort.TabStop = true;
            this.linkCalculateEffort.Tag = "AppComplexity";
            this.linkCalculateEffort.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link_LinkClicked);
            // 
            // linkExploreOrganisation
            // 
            resources.ApplyResources(this.linkExploreOrganisation, "linkExploreOrganisation");
            this.linkExploreOrganisation.Cursor = System.Windows.Forms.Cursors.Hand;
            this.linkExploreOrganisation.LinkColor = System.Drawing.Color.FromArgb(0, 48, 135);
            this.linkExploreOrganisation.Name = "linkExploreOrganisation";
            this.linkExploreOrganisation.TabStop = true;
            this.linkExploreOrganisation.Tag = "ReportViewer#org";
            this.linkExploreOrganisation.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link_LinkClicked);
            // 
            // linkBeginDiscovering
            // 
            resources.ApplyResources(this.linkBeginDiscovering, "linkBeginDiscovering");
            this.linkBeginDiscovering.Cursor = System.Windows.Forms.Cursors.Hand;
            this.linkBeginDiscovering.LinkColor = System.Drawing.Color.FromArgb(0, 48, 135);
            this.linkBeginDiscovering.Name = "linkBeginDiscovering";
            this.linkBeginDiscovering.TabStop = true;
            this.linkBeginDiscovering.Tag = "LakesideApplicationDiscoveryControl";
            this.linkBeginDiscovering.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link_LinkClicked);
            // 
            // linkImportAD
            // 
            resources.ApplyResources(this.linkImportAD, "linkImportAD");
            this.linkImportAD.Cursor = System.Windows.Forms.Cursors.Hand;
            this.linkImportAD.LinkColor = System.Drawing.Color.FromArgb(0, 48, 135);
            this.linkImportAD.Name = "linkImportAD";
            this.linkImportAD.TabStop = true;
            this.linkImportAD.Tag = "IntegratingAD_SCCM";
            this.linkImportAD.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link_LinkClicked);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.label11.Name = "label11";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.label12.Name = "label12";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.label13.Name = "label13";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.label14.Name = "label14";
            // 
            // pictureBox2
            // 
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Image = Images.Computer;
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = Images.module_desktopwebapp_64;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // ProductEssentials
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.linkImportWin);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.label12);
            this.Controls.Add(label10);
            this.Controls.Add(label9);
            this.Controls.Add(label7);
            this.Controls.Add(label6);
            this.Controls.Add(label5);
            this.Controls.Add(label3);
            this.Controls.Add(label2);
            this.Controls.Add(label1);
            this.Controls.Add(this.linkImportAD);
            this.Controls.Add(this.linkBeginDiscovering);
            this.Controls.Add(this.linkExploreOrganisation);
            this.Controls.Add(this.linkCalculateEffort);
            this.Controls.Add(this.linkOverviewSummary);
            this.Controls.Add(this.linkAnalyzeApplications);
            this.Controls.Add(this.bOverviewSummary);
            this.Controls.Add(this.bAnalyzeApplications);
            this.Controls.Add(this.bCalculateEffort);
            this.Controls.Add(this.bExploreOrganisation);
            this.Controls.Add(bImportAD);
            this.Controls.Add(bBeginDiscovering);
            this.Controls.Add(bImportWin);
            this.Controls.Add(bImportWeb);
            this.Controls.Add(this.label11);
            this.Controls.Add(label8);
            this.Controls.Add(label4);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.pictureBox1);
            this.Name = "ProductEssentials";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ProductEssentials_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button bExploreOrganisation;
        private System.Windows.Forms.Button bCalculateEffort;
        private System.Windows.Forms.Button bAnalyzeApplications;
        private System.Windows.Forms.Button bOverviewSummary;
        private System.Windows.Forms.LinkLabel linkAnalyzeApplications;
        private System.Windows.Forms.LinkLabel linkOverviewSummary;
        private System.Windows.Forms.LinkLabel linkCalculateEffort;
        private System.Windows.Forms.LinkLabel linkExploreOrganisation;
        private System.Windows.Forms.LinkLabel linkBeginDiscovering;
        private System.Windows.Forms.LinkLabel linkImportAD;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.LinkLabel linkImportWin;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
    }
}
