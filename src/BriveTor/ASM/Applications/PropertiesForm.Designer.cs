namespace BriveTor.ASM.Applications
{
    partial class PropertiesForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertiesForm));
            this.miniToolStrip = new BriveTor.ASM.Common.Controls.GALNORIOCrudToolStrip();
            this.Attributes1 = new System.Windows.Forms.TabPage();
            this.btnOk = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.bHelp = new System.Windows.Forms.LinkLabel();
            this.bCancel = new System.Windows.Forms.Button();
            this.attributesTab = new System.Windows.Forms.TabPage();
            this.pAttributeContainer = new System.Windows.Forms.Panel();
            this.tabGeneral = new System.Windows.Forms.TabControl();
            this.groupsTab = new System.Windows.Forms.TabPage();
            this.tvGroups = new System.Windows.Forms.TreeView();
            this.lGroupWarning = new System.Windows.Forms.Label();
            this.pContainer = new System.Windows.Forms.Panel();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2.SuspendLayout();
            this.attributesTab.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            this.groupsTab.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // miniToolStrip
            // 
            resources.ApplyResources(this.miniToolStrip, "miniToolStrip");
            this.miniToolStrip.BackColor = System.Drawing.Color.Transparent;
            this.miniToolStrip.CanOverflow = false;
            this.miniToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.miniToolStrip.Name = "miniToolStrip";
            // 
            // Attributes1
            // 
            resources.ApplyResources(this.Attributes1, "Attributes1");
            this.Attributes1.Name = "Attributes1";
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click_1);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.bHelp);
            this.panel2.Controls.Add(this.bCancel);
            this.panel2.Controls.Add(this.btnOk);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // bHelp
            // 
            this.bHelp.ActiveLinkColor = System.Drawing.Color.FromArgb(0, 48, 135);
            this.bHelp.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.bHelp, "bHelp");
            this.bHelp.LinkColor = System.Drawing.Color.FromArgb(0, 48, 135);
            this.bHelp.Name = "bHelp";
            this.bHelp.TabStop = true;
            // 
            // bCancel
            // 
            resources.ApplyResources(this.bCancel, "bCancel");
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Name = "bCancel";
            this.bCancel.UseVisualStyleBackColor = true;
            // 
            // attributesTab
            // 
            resources.ApplyResources(this.attributesTab, "attributesTab");
            this.attributesTab.Controls.Add(this.pAttributeContainer);
            this.attributesTab.Name = "attributesTab";
            this.attributesTab.UseVisualStyleBackColor = true;
            // 
            // pAttributeContainer
            // 
            resources.ApplyResources(this.pAttributeContainer, "pAttributeContainer");
            this.pAttributeContainer.Name = "pAttributeContainer";
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.attributesTab);
            this.tabGeneral.Controls.Add(this.groupsTab);
            resources.ApplyResources(this.tabGeneral, "tabGeneral");
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.SelectedIndex = 0;
            // 
            // groupsTab
            // 
            this.groupsTab.Controls.Add(this.tvGroups);
            this.groupsTab.Controls.Add(this.lGroupWarning);
            resources.ApplyResources(this.groupsTab, "groupsTab");
            this.groupsTab.Name = "groupsTab";
            this.groupsTab.UseVisualStyleBackColor = true;
            // 
            // tvGroups
            // 
            this.tvGroups.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tvGroups.CheckBoxes = true;
            resources.ApplyResources(this.tvGroups, "tvGroups");
            this.tvGroups.Name = "tvGroups";
            this.tvGroups.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvGroups_AfterCheck);
            // 
            // lGroupWarning
            // 
            resources.ApplyResources(this.lGroupWarning, "lGroupWarning");
            this.lGroupWarning.Name = "lGroupWarning";
            // 
            // pContainer
            // 
            resources.ApplyResources(this.pContainer, "pContainer");
            this.pContainer.Name = "pContainer";
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn1.FillWeight = 50F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn2.FillWeight = 40F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn3.FillWeight = 10F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tabGeneral);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // PropertiesForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bCancel;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.pContainer);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PropertiesForm";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PropertiesForm_FormClosing);
            this.panel2.ResumeLayout(false);
            this.attributesTab.ResumeLayout(false);
            this.tabGeneral.ResumeLayout(false);
            this.groupsTab.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private BriveTor.ASM.Common.Controls.GALNORIOCrudToolStrip miniToolStrip;
        private System.Windows.Forms.TabPage Attributes1;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button bCancel;
        private System.Windows.Forms.LinkLabel bHelp;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.TabPage attributesTab;
        private System.Windows.Forms.Panel pAttributeContainer;
        private System.Windows.Forms.TabControl tabGeneral;
        private System.Windows.Forms.TabPage groupsTab;
        private System.Windows.Forms.TreeView tvGroups;
        private System.Windows.Forms.Panel pContainer;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lGroupWarning;
    }
}
