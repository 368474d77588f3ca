using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Controls;
using BriveTor.ASM.Modules;
using BriveTor.ASM.Properties;

namespace BriveTor.ASM.Applications.Controls
{
    internal partial class JournalModule
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.RadioButton rbtnStatusUnknown;
        private System.Windows.Forms.RadioButton rbtnStatusKnownIssues;
        private System.Windows.Forms.RadioButton rbtnStatusIncompatible;
        private System.Windows.Forms.RadioButton rbtnStatusCompatible;
        private System.Windows.Forms.TextBox txtComment;
        private System.Windows.Forms.Label lblLastRag;
        private System.Windows.Forms.Label lblNote;
        private BriveTor.ASM.Modules.Controls.ModulesComboBox cbModules;
        private BriveTor.ASM.Controls.SelectDataGridView gridHistory;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCompId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStatusId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colUser;
        private System.Windows.Forms.DataGridViewTextBoxColumn colModule;
        private System.Windows.Forms.DataGridViewImageColumn colChange;
        private System.Windows.Forms.DataGridViewTextBoxColumn colComment;
        private DeleteButtonDataGridViewColumn colDelete;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.PictureBox pictRAG;
        private System.Windows.Forms.Label lblRuleSetName;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JournalModule));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.rbtnStatusCompatible = new System.Windows.Forms.RadioButton();
            this.rbtnStatusIncompatible = new System.Windows.Forms.RadioButton();
            this.rbtnStatusKnownIssues = new System.Windows.Forms.RadioButton();
            this.rbtnStatusUnknown = new System.Windows.Forms.RadioButton();
            this.txtComment = new System.Windows.Forms.TextBox();
            this.lblNote = new System.Windows.Forms.Label();
            this.lblLastRag = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pictRAG = new System.Windows.Forms.PictureBox();
            this.lblRuleSetName = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.gridHistory = new BriveTor.ASM.Controls.SelectDataGridView();
            this.colCompId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStatusId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colUser = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colModule = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colChange = new System.Windows.Forms.DataGridViewImageColumn();
            this.colComment = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDelete = new DeleteButtonDataGridViewColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbModules = new BriveTor.ASM.Modules.Controls.ModulesComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictRAG)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridHistory)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // rbtnStatusCompatible
            // 
            this.rbtnStatusCompatible.Image = Images.rag_j_g;
            resources.ApplyResources(this.rbtnStatusCompatible, "rbtnStatusCompatible");
            this.rbtnStatusCompatible.Name = "rbtnStatusCompatible";
            this.rbtnStatusCompatible.TabStop = true;
            this.toolTip1.SetToolTip(this.rbtnStatusCompatible, resources.GetString("rbtnStatusCompatible.ToolTip"));
            this.rbtnStatusCompatible.UseVisualStyleBackColor = true;
            this.rbtnStatusCompatible.CheckedChanged += new System.EventHandler(this.rbtnStatusCompatible_CheckedChanged);
            // 
            // rbtnStatusIncompatible
            // 
            this.rbtnStatusIncompatible.Image = Images.rag_j_r;
            resources.ApplyResources(this.rbtnStatusIncompatible, "rbtnStatusIncompatible");
            this.rbtnStatusIncompatible.Name = "rbtnStatusIncompatible";
            this.rbtnStatusIncompatible.TabStop = true;
            this.toolTip1.SetToolTip(this.rbtnStatusIncompatible, resources.GetString("rbtnStatusIncompatible.ToolTip"));
            this.rbtnStatusIncompatible.UseVisualStyleBackColor = true;
            this.rbtnStatusIncompatible.CheckedChanged += new System.EventHandler(this.rbtnStatusIncompatible_CheckedChanged);
            // 
            // rbtnStatusKnownIssues
            // 
            this.rbtnStatusKnownIssues.Image = Images.rag_j_a;
            resources.ApplyResources(this.rbtnStatusKnownIssues, "rbtnStatusKnownIssues");
            this.rbtnStatusKnownIssues.Name = "rbtnStatusKnownIssues";
            this.rbtnStatusKnownIssues.TabStop = true;
            this.toolTip1.SetToolTip(this.rbtnStatusKnownIssues, resources.GetString("rbtnStatusKnownIssues.ToolTip"));
            this.rbtnStatusKnownIssues.UseVisualStyleBackColor = true;
            this.rbtnStatusKnownIssues.CheckedChanged += new System.EventHandler(this.rbtnStatusKnownIssues_CheckedChanged);
            // 
            // rbtnStatusUnknown
            // 
            this.rbtnStatusUnknown.Image = Images.rag_j_u;
            resources.ApplyResources(this.rbtnStatusUnknown, "rbtnStatusUnknown");
            this.rbtnStatusUnknown.Name = "rbtnStatusUnknown";
            this.rbtnStatusUnknown.TabStop = true;
            this.toolTip1.SetToolTip(this.rbtnStatusUnknown, resources.GetString("rbtnStatusUnknown.ToolTip"));
            this.rbtnStatusUnknown.UseVisualStyleBackColor = true;
            this.rbtnStatusUnknown.CheckedChanged += new System.EventHandler(this.rbtnStatusUnknown_CheckedChanged);
            // 
            // txtComment
            // 
            resources.ApplyResources(this.txtComment, "txtComment");
            this.txtComment.Name = "txtComment";
            this.txtComment.TextChanged += new System.EventHandler(this.txtComment_TextChanged);
            // 
            // lblNote
            // 
            resources.ApplyResources(this.lblNote, "lblNote");
            this.lblNote.Name = "lblNote";
            // 
            // lblLastRag
            // 
            resources.ApplyResources(this.lblLastRag, "lblLastRag");
            this.lblLastRag.Name = "lblLastRag";
            // 
            // pictRAG
            // 
            resources.ApplyResources(this.pictRAG, "pictRAG");
            this.pictRAG.Name = "pictRAG";
            this.pictRAG.TabStop = false;
            // 
            // lblRuleSetName
            // 
            resources.ApplyResources(this.lblRuleSetName, "lblRuleSetName");
            this.lblRuleSetName.Name = "lblRuleSetName";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.gridHistory, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // gridHistory
            // 
            this.gridHistory.AllowUserToAddRows = false;
            this.gridHistory.AllowUserToDeleteRows = false;
            this.gridHistory.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            this.gridHistory.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.gridHistory.BackgroundColor = System.Drawing.Color.White;
            this.gridHistory.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.gridHistory.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridHistory.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.gridHistory.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridHistory.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colCompId,
            this.colStatusId,
            this.colDate,
            this.colUser,
            this.colModule,
            this.colChange,
            this.colComment,
            this.colDelete});
            resources.ApplyResources(this.gridHistory, "gridHistory");
            this.gridHistory.MultiSelect = false;
            this.gridHistory.Name = "gridHistory";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.FromArgb(226, 226, 226);
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridHistory.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.gridHistory.RowHeadersVisible = false;
            this.gridHistory.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.gridHistory.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridHistory.ShowCellErrors = false;
            this.gridHistory.ShowCellToolTips = false;
            this.gridHistory.ShowEditingIcon = false;
            this.gridHistory.ShowRowErrors = false;
            this.gridHistory.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridHistory_CellContentClick);
            this.gridHistory.ColumnAdded += new System.Windows.Forms.DataGridViewColumnEventHandler(this.gridHistory_ColumnAdded);
            // 
            // colCompId
            // 
            resources.ApplyResources(this.colCompId, "colCompId");
            this.colCompId.Name = "colCompId";
            // 
            // colStatusId
            // 
            resources.ApplyResources(this.colStatusId, "colStatusId");
            this.colStatusId.Name = "colStatusId";
            // 
            // colDate
            // 
            resources.ApplyResources(this.colDate, "colDate");
            this.colDate.Name = "colDate";
            this.colDate.ReadOnly = true;
            // 
            // colUser
            // 
            resources.ApplyResources(this.colUser, "colUser");
            this.colUser.Name = "colUser";
            this.colUser.ReadOnly = true;
            // 
            // colModule
            // 
            resources.ApplyResources(this.colModule, "colModule");
            this.colModule.Name = "colModule";
            this.colModule.ReadOnly = true;
            // 
            // colChange
            // 
            this.colChange.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.colChange, "colChange");
            this.colChange.Name = "colChange";
            this.colChange.ReadOnly = true;
            // 
            // colComment
            // 
            this.colComment.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colComment.DefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(this.colComment, "colComment");
            this.colComment.Name = "colComment";
            this.colComment.ReadOnly = true;
            // 
            // colDelete
            // 
            this.colDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.colDelete, "colDelete");
            this.colDelete.Name = "colDelete";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblRuleSetName);
            this.panel1.Controls.Add(this.pictRAG);
            this.panel1.Controls.Add(this.rbtnStatusKnownIssues);
            this.panel1.Controls.Add(this.cbModules);
            this.panel1.Controls.Add(this.rbtnStatusIncompatible);
            this.panel1.Controls.Add(this.lblNote);
            this.panel1.Controls.Add(this.lblLastRag);
            this.panel1.Controls.Add(this.txtComment);
            this.panel1.Controls.Add(this.rbtnStatusCompatible);
            this.panel1.Controls.Add(this.rbtnStatusUnknown);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // cbModules
            // 
            this.cbModules.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbModules.FormattingEnabled = true;
            resources.ApplyResources(this.cbModules, "cbModules");
            this.cbModules.Name = "cbModules";
            this.cbModules.SelectedIndexChanged += new System.EventHandler(this.cbModules_SelectedIndexChanged);
            // 
            // JournalModule
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel1);
            this.DoubleBuffered = true;
            this.Name = "JournalModule";
            ((System.ComponentModel.ISupportInitialize)(this.pictRAG)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridHistory)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
