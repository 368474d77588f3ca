namespace BriveTor.ASM.Applications
{
    partial class GroupForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Infragistics.Win.UltraWinTree.UltraTree ultraGroupTree;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ultraToolTipManager;
        private System.Windows.Forms.ContextMenuStrip contextMenu1;
        private System.Windows.Forms.ToolStripMenuItem deleteGroupToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeApplicationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem createGroupToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addApplicationsToolStripMenuItem;
        private BriveTor.ASM.Common.Controls.GALNORIOToolStrip galnorioToolStrip1;
        private System.Windows.Forms.ToolStripButton btnCreateGroup;
        private System.Windows.Forms.ToolStripButton btnDeleteGroup;
        private System.Windows.Forms.ToolStripButton btnNodeProperties;
        private System.Windows.Forms.ToolStripButton btnDeleteApplications;
        public System.Windows.Forms.ToolStripButton btnAnalyse;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        public System.Windows.Forms.ToolStripButton btnViewReport;
        public BriveTor.ASM.Common.Client.Controls.ToolStripModulesComboBox cbReport;
        public System.Windows.Forms.ToolStripButton btnAddToGroup;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private BriveTor.ASM.Applications.Controls.UltraApplicationList ultraApplicationList1;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupForm));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
            this.cbReport = new BriveTor.ASM.Common.Client.Controls.ToolStripModulesComboBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.ultraGroupTree = new Infragistics.Win.UltraWinTree.UltraTree();
            this.ultraApplicationList1 = new BriveTor.ASM.Applications.Controls.UltraApplicationList();
            this.ultraToolTipManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.contextMenu1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addApplicationsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeApplicationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.galnorioToolStrip1 = new BriveTor.ASM.Common.Controls.GALNORIOToolStrip();
            this.btnCreateGroup = new System.Windows.Forms.ToolStripButton();
            this.btnDeleteGroup = new System.Windows.Forms.ToolStripButton();
            this.btnNodeProperties = new System.Windows.Forms.ToolStripButton();
            this.btnDeleteApplications = new System.Windows.Forms.ToolStripButton();
            this.btnAddToGroup = new System.Windows.Forms.ToolStripButton();
            this.btnAnalyse = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnViewReport = new System.Windows.Forms.ToolStripButton();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupTree)).BeginInit();
            this.contextMenu1.SuspendLayout();
            this.galnorioToolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbReport
            // 
            resources.ApplyResources(this.cbReport, "cbReport");
            this.cbReport.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            // 
            // 
            // 
            resources.ApplyResources(this.cbReport.MyComboBox, "cbReport");
            this.cbReport.MyComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbReport.MyComboBox.Name = "cbReport";
            this.cbReport.Name = "cbReport";
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.Controls.Add(this.ultraGroupTree);
            // 
            // splitContainer1.Panel2
            // 
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.Controls.Add(this.ultraApplicationList1);
            // 
            // ultraGroupTree
            // 
            resources.ApplyResources(this.ultraGroupTree, "ultraGroupTree");
            this.ultraGroupTree.AllowDrop = true;
            appearance1.BackColor = System.Drawing.Color.White;
            appearance1.BackColor2 = System.Drawing.Color.White;
            resources.ApplyResources(appearance1, "appearance1");
            this.ultraGroupTree.Appearance = appearance1;
            this.ultraGroupTree.Name = "ultraGroupTree";
            _override1.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.CheckBox;
            this.ultraGroupTree.Override = _override1;
            this.ultraGroupTree.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.ultraGroupTree_AfterCheck);
            this.ultraGroupTree.AfterCollapse += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.ultraGroupTree_AfterCollapse);
            this.ultraGroupTree.AfterExpand += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.ultraGroupTree_AfterExpand);
            this.ultraGroupTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.ultraGroupTree_AfterSelect);
            this.ultraGroupTree.BeforeExpand += new Infragistics.Win.UltraWinTree.BeforeNodeChangedEventHandler(this.ultraGroupTree_BeforeExpand);
            this.ultraGroupTree.SelectionDragStart += new System.EventHandler(this.ultraGroupTree_SelectionDragStart);
            this.ultraGroupTree.MouseEnterElement += new Infragistics.Win.UIElementEventHandler(this.ultraGroupTree_MouseEnterElement);
            this.ultraGroupTree.Click += new System.EventHandler(this.ultraGroupTree_Click);
            this.ultraGroupTree.DragDrop += new System.Windows.Forms.DragEventHandler(this.ultraGroupTree_DragDrop);
            this.ultraGroupTree.DragEnter += new System.Windows.Forms.DragEventHandler(this.ultraGroupTree_DragEnter);
            this.ultraGroupTree.DragOver += new System.Windows.Forms.DragEventHandler(this.ultraGroupTree_DragOver);
            this.ultraGroupTree.DragLeave += new System.EventHandler(this.ultraGroupTree_DragLeave);
            this.ultraGroupTree.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ultraGroupTree_MouseClick);
            // 
            // ultraApplicationList1
            // 
            resources.ApplyResources(this.ultraApplicationList1, "ultraApplicationList1");
            this.ultraApplicationList1.AllowDrag = true;
            this.ultraApplicationList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.ultraApplicationList1.Dragging = false;
            this.ultraApplicationList1.Name = "ultraApplicationList1";
            this.ultraApplicationList1.DragDrop += new System.Windows.Forms.DragEventHandler(this.ultraApplicationList1_DragDrop);
            // 
            // ultraToolTipManager
            // 
            this.ultraToolTipManager.ContainingControl = this;
            this.ultraToolTipManager.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Office2007;
            // 
            // contextMenu1
            // 
            resources.ApplyResources(this.contextMenu1, "contextMenu1");
            this.contextMenu1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addApplicationsToolStripMenuItem,
            this.createGroupToolStripMenuItem,
            this.deleteGroupToolStripMenuItem,
            this.removeApplicationToolStripMenuItem,
            this.propertiesToolStripMenuItem});
            this.contextMenu1.Name = "contextMenu1";
            // 
            // addApplicationsToolStripMenuItem
            // 
            resources.ApplyResources(this.addApplicationsToolStripMenuItem, "addApplicationsToolStripMenuItem");
            this.addApplicationsToolStripMenuItem.Image = Images.ico_group_addto_24x24;
            this.addApplicationsToolStripMenuItem.Name = "addApplicationsToolStripMenuItem";
            this.addApplicationsToolStripMenuItem.Click += new System.EventHandler(this.addApplicationsToolStripMenuItem_Click);
            // 
            // createGroupToolStripMenuItem
            // 
            resources.ApplyResources(this.createGroupToolStripMenuItem, "createGroupToolStripMenuItem");
            this.createGroupToolStripMenuItem.Image = Images.add;
            this.createGroupToolStripMenuItem.Name = "createGroupToolStripMenuItem";
            this.createGroupToolStripMenuItem.Click += new System.EventHandler(this.createGroupToolStripMenuItem_Click);
            // 
            // deleteGroupToolStripMenuItem
            // 
            resources.ApplyResources(this.deleteGroupToolStripMenuItem, "deleteGroupToolStripMenuItem");
            this.deleteGroupToolStripMenuItem.Image = Images.delete;
            this.deleteGroupToolStripMenuItem.Name = "deleteGroupToolStripMenuItem";
            this.deleteGroupToolStripMenuItem.Click += new System.EventHandler(this.deleteGroupToolStripMenuItem_Click);
            // 
            // removeApplicationToolStripMenuItem
            // 
            resources.ApplyResources(this.removeApplicationToolStripMenuItem, "removeApplicationToolStripMenuItem");
            this.removeApplicationToolStripMenuItem.Image = Images.delete;
            this.removeApplicationToolStripMenuItem.Name = "removeApplicationToolStripMenuItem";
            this.removeApplicationToolStripMenuItem.Click += new System.EventHandler(this.removeApplicationToolStripMenuItem_Click);
            // 
            // propertiesToolStripMenuItem
            // 
            resources.ApplyResources(this.propertiesToolStripMenuItem, "propertiesToolStripMenuItem");
            this.propertiesToolStripMenuItem.Image = Images.search;
            this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
            this.propertiesToolStripMenuItem.Click += new System.EventHandler(this.propertiesToolStripMenuItem_Click);
            // 
            // galnorioToolStrip1
            // 
            resources.ApplyResources(this.galnorioToolStrip1, "galnorioToolStrip1");
            this.galnorioToolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnCreateGroup,
            this.btnDeleteGroup,
            this.btnNodeProperties,
            this.btnDeleteApplications,
            this.btnAddToGroup,
            this.btnAnalyse,
            this.toolStripSeparator2,
            this.btnViewReport,
            this.cbReport});
            this.galnorioToolStrip1.Name = "galnorioToolStrip1";
            // 
            // btnCreateGroup
            // 
            resources.ApplyResources(this.btnCreateGroup, "btnCreateGroup");
            this.btnCreateGroup.Image = Images.add;
            this.btnCreateGroup.Name = "btnCreateGroup";
            this.btnCreateGroup.Click += new System.EventHandler(this.btnCreateGroup_Click);
            // 
            // btnDeleteGroup
            // 
            resources.ApplyResources(this.btnDeleteGroup, "btnDeleteGroup");
            this.btnDeleteGroup.Image = Images.delete;
            this.btnDeleteGroup.Name = "btnDeleteGroup";
            this.btnDeleteGroup.Click += new System.EventHandler(this.btnDeleteGroup_Click);
            // 
            // btnNodeProperties
            // 
            resources.ApplyResources(this.btnNodeProperties, "btnNodeProperties");
            this.btnNodeProperties.Image = Images.document_text;
            this.btnNodeProperties.Name = "btnNodeProperties";
            this.btnNodeProperties.Click += new System.EventHandler(this.btnNodeProperties_Click);
            // 
            // btnDeleteApplications
            // 
            resources.ApplyResources(this.btnDeleteApplications, "btnDeleteApplications");
            this.btnDeleteApplications.Image = Images.delete;
            this.btnDeleteApplications.Name = "btnDeleteApplications";
            this.btnDeleteApplications.Click += new System.EventHandler(this.deleteApplications_Click);
            // 
            // btnAddToGroup
            // 
            resources.ApplyResources(this.btnAddToGroup, "btnAddToGroup");
            this.btnAddToGroup.Image = Images.ico_group_addto_24x24;
            this.btnAddToGroup.Name = "btnAddToGroup";
            this.btnAddToGroup.Click += new System.EventHandler(this.btnAddToGroup_Click);
            // 
            // btnAnalyse
            // 
            resources.ApplyResources(this.btnAnalyse, "btnAnalyse");
            this.btnAnalyse.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnAnalyse.Image = Images.ico_analyse_24x24;
            this.btnAnalyse.Name = "btnAnalyse";
            this.btnAnalyse.Click += new System.EventHandler(this.btnAnalyse_Click);
            // 
            // toolStripSeparator2
            // 
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // btnViewReport
            // 
            resources.ApplyResources(this.btnViewReport, "btnViewReport");
            this.btnViewReport.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnViewReport.Image = Images.reports_16x16_32;
            this.btnViewReport.Name = "btnViewReport";
            this.btnViewReport.Click += new System.EventHandler(this.btnViewReport_Click);
            // 
            // GroupForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.galnorioToolStrip1);
            this.Name = "GroupForm";
            this.Load += new System.EventHandler(this.GroupView_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupTree)).EndInit();
            this.contextMenu1.ResumeLayout(false);
            this.galnorioToolStrip1.ResumeLayout(false);
            this.galnorioToolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
