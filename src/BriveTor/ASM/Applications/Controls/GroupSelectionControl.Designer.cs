using Infragistics.Win;

namespace BriveTor.ASM.Applications.Controls
{
    partial class GroupSelectionControl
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
            Infragistics.Win.UltraWinEditors.DropDownEditorButton DropDownEditorButton1 = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
            this.expanderPanel = new System.Windows.Forms.Panel();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupTreeEditor = new Infragistics.Win.UltraWinTree.UltraTree();
            this.ultraTextEditor = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraToolTipManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.hideTimer = new System.Windows.Forms.Timer(this.components);
            this.expanderPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupTreeEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditor)).BeginInit();
            this.SuspendLayout();
            // 
            // expanderPanel
            // 
            this.expanderPanel.Controls.Add(this.btnApply);
            this.expanderPanel.Controls.Add(this.btnCancel);
            this.expanderPanel.Controls.Add(this.groupTreeEditor);
            this.expanderPanel.Location = new System.Drawing.Point(3, 19);
            this.expanderPanel.Name = "expanderPanel";
            this.expanderPanel.Size = new System.Drawing.Size(172, 340);
            this.expanderPanel.TabIndex = 2;
            this.expanderPanel.Visible = false;
            // 
            // btnApply
            // 
            this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnApply.Location = new System.Drawing.Point(90, 314);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 23);
            this.btnApply.TabIndex = 0;
            this.btnApply.Text = "Apply";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(8, 314);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // groupTreeEditor
            // 
            this.groupTreeEditor.Location = new System.Drawing.Point(0, 0);
            this.groupTreeEditor.Name = "groupTreeEditor";
            this.groupTreeEditor.Size = new System.Drawing.Size(172, 310);
            this.groupTreeEditor.TabIndex = 1;
            // 
            // ultraTextEditor
            // 
            DropDownEditorButton1.Control = this.expanderPanel;
            this.ultraTextEditor.ButtonsRight.Add(DropDownEditorButton1);
            this.ultraTextEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTextEditor.Location = new System.Drawing.Point(0, 0);
            this.ultraTextEditor.Name = "ultraTextEditor";
            this.ultraTextEditor.ReadOnly = true;
            this.ultraTextEditor.Size = new System.Drawing.Size(260, 21);
            this.ultraTextEditor.TabIndex = 0;
            this.ultraTextEditor.Text = "All Apps Selected";
            // 
            // ultraToolTipManager
            // 
            this.ultraToolTipManager.ContainingControl = this;
            this.ultraToolTipManager.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.WindowsVista;
            // 
            // hideTimer
            // 
            this.hideTimer.Interval = 77;
            this.hideTimer.Tick += new System.EventHandler(this.hideTimer_Tick);
            // 
            // GroupSelectionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.expanderPanel);
            this.Controls.Add(this.ultraTextEditor);
            this.Name = "GroupSelectionControl";
            this.Size = new System.Drawing.Size(260, 22);
            this.expanderPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupTreeEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditor)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private Infragistics.Win.UltraWinEditors.UltraTextEditor ultraTextEditor;
        private Infragistics.Win.UltraWinTree.UltraTree groupTreeEditor;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ultraToolTipManager;
        private System.Windows.Forms.Timer hideTimer;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Panel expanderPanel;
    }
}
