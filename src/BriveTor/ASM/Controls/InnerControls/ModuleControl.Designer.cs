namespace BriveTor.ASM.Controls.InnerControls
{
    partial class ModuleControl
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
            this.lbModuleName = new System.Windows.Forms.Label();
            this.cbSelected = new System.Windows.Forms.CheckBox();
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.pbStatus = new System.Windows.Forms.PictureBox();
            this.pbModuleIcon = new System.Windows.Forms.PictureBox();
            this.lbBusyInfo = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblModuleDetails = new System.Windows.Forms.Label();
            this.flowLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbModuleIcon)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbModuleName
            // 
            this.lbModuleName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbModuleName.AutoSize = true;
            this.lbModuleName.Location = new System.Drawing.Point(71, 5);
            this.lbModuleName.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
            this.lbModuleName.Name = "lbModuleName";
            this.lbModuleName.Size = new System.Drawing.Size(0, 13);
            this.lbModuleName.TabIndex = 1;
            // 
            // cbSelected
            // 
            this.cbSelected.AutoSize = true;
            this.cbSelected.Location = new System.Drawing.Point(3, 4);
            this.cbSelected.Margin = new System.Windows.Forms.Padding(3, 4, 3, 3);
            this.cbSelected.Name = "cbSelected";
            this.cbSelected.Size = new System.Drawing.Size(15, 14);
            this.cbSelected.TabIndex = 0;
            this.cbSelected.UseVisualStyleBackColor = true;
            this.cbSelected.CheckStateChanged += new System.EventHandler(this.cbSelected_CheckStateChanged);
            // 
            // flowLayoutPanel
            // 
            this.flowLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel.Controls.Add(this.cbSelected);
            this.flowLayoutPanel.Controls.Add(this.pbStatus);
            this.flowLayoutPanel.Controls.Add(this.pbModuleIcon);
            this.flowLayoutPanel.Controls.Add(this.lbModuleName);
            this.flowLayoutPanel.Controls.Add(this.lbBusyInfo);
            this.flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel.Location = new System.Drawing.Point(3, 3);
            this.flowLayoutPanel.MaximumSize = new System.Drawing.Size(360, 100);
            this.flowLayoutPanel.MinimumSize = new System.Drawing.Size(360, 0);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            this.flowLayoutPanel.Size = new System.Drawing.Size(360, 21);
            this.flowLayoutPanel.TabIndex = 3;
            // 
            // pbStatus
            // 
            this.pbStatus.Location = new System.Drawing.Point(24, 2);
            this.pbStatus.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.pbStatus.Name = "pbStatus";
            this.pbStatus.Size = new System.Drawing.Size(16, 16);
            this.pbStatus.TabIndex = 4;
            this.pbStatus.TabStop = false;
            this.pbStatus.Visible = false;
            // 
            // pbModuleIcon
            // 
            this.pbModuleIcon.Location = new System.Drawing.Point(49, 3);
            this.pbModuleIcon.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
            this.pbModuleIcon.Name = "pbModuleIcon";
            this.pbModuleIcon.Size = new System.Drawing.Size(16, 16);
            this.pbModuleIcon.TabIndex = 2;
            this.pbModuleIcon.TabStop = false;
            // 
            // lbBusyInfo
            // 
            this.lbBusyInfo.AutoSize = true;
            this.lbBusyInfo.Location = new System.Drawing.Point(79, 5);
            this.lbBusyInfo.Margin = new System.Windows.Forms.Padding(5, 5, 3, 0);
            this.lbBusyInfo.Name = "lbBusyInfo";
            this.lbBusyInfo.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lbBusyInfo.Size = new System.Drawing.Size(0, 13);
            this.lbBusyInfo.TabIndex = 5;
            this.lbBusyInfo.Visible = false;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblModuleDetails, 0, 1);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(366, 40);
            this.tableLayoutPanel1.TabIndex = 6;
            // 
            // lblModuleDetails
            // 
            this.lblModuleDetails.AutoSize = true;
            this.lblModuleDetails.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblModuleDetails.Location = new System.Drawing.Point(53, 27);
            this.lblModuleDetails.Margin = new System.Windows.Forms.Padding(53, 0, 3, 0);
            this.lblModuleDetails.Name = "lblModuleDetails";
            this.lblModuleDetails.Size = new System.Drawing.Size(38, 13);
            this.lblModuleDetails.TabIndex = 4;
            this.lblModuleDetails.Text = "label1";
            this.lblModuleDetails.Visible = false;
            // 
            // ModuleControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.Name = "ModuleControl";
            this.Size = new System.Drawing.Size(369, 43);
            this.flowLayoutPanel.ResumeLayout(false);
            this.flowLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbModuleIcon)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lbModuleName;
        private System.Windows.Forms.CheckBox cbSelected;
        private System.Windows.Forms.PictureBox pbModuleIcon;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
        private System.Windows.Forms.PictureBox pbStatus;
        private System.Windows.Forms.Label lbBusyInfo;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblModuleDetails;
    }
}
