/*
 * Collects a command prefix and a command suffix for a file, each with a choice between appending
 * and replacing. A caller sets the text and options, shows the form modally and reads the
 * properties back once it closes. The two radio-button pairs write their choice into fields that
 * start as Replace, matching the buttons checked by default. Pressing Apply closes the dialog with
 * OK, after turning any empty box into DoNoChange for that side.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Import.Controls
{
    internal class FileCommandDialog : Form
    {
        /// <summary>
        /// Append and Replace come only from the radio buttons; DoNoChange is set only by the Apply
        /// handler, when the matching box is empty.
        /// </summary>
        public enum CommandEditEnum
        {
            Append,
            Replace,
            DoNoChange
        }

        /// <summary>
        /// Replace matches rbtnReplacePrefix and rbtnReplaceSuffix being checked at startup; if one
        /// default changes without the other, the option will not match the visible choice until
        /// the user clicks a button.
        /// </summary>
        private CommandEditEnum _commandPrefixOption = CommandEditEnum.Replace;
        private CommandEditEnum _commandSuffixOption = CommandEditEnum.Replace;
        private string _fileName;

        public FileCommandDialog()
        {
            this.InitializeComponent();
            // These setters write straight into the text boxes, so they work only after
            // InitializeComponent has created the controls.
            this.Prefix = string.Empty;
            this.Suffix = string.Empty;
        }

        public CommandEditEnum CommandPrefixOption
        {
            get { return _commandPrefixOption; }
            set { _commandPrefixOption = value; }
        }

        public CommandEditEnum CommandSuffixOption
        {
            get { return _commandSuffixOption; }
            set { _commandSuffixOption = value; }
        }

        public string Prefix
        {
            get { return this.txtPrefix.Text; }
            set { this.txtPrefix.Text = value; }
        }

        public string Suffix
        {
            get { return this.txtSuffix.Text; }
            set { this.txtSuffix.Text = value; }
        }

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        private void rbtnAppendPrefix_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires both for the button being cleared and for the one being
            // checked. Going from Replace to Append fires the Replace handler with Checked false,
            // which is ignored, and this handler with true, which sets Append.
            if (((RadioButton)sender).Checked)
                this.CommandPrefixOption = CommandEditEnum.Append;
        }

        private void rbtnReplacePrefix_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
                this.CommandPrefixOption = CommandEditEnum.Replace;
        }

        private void rbtnAppendSuffix_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
                this.CommandSuffixOption = CommandEditEnum.Append;
        }

        private void rbtnReplaceSuffix_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
                this.CommandSuffixOption = CommandEditEnum.Replace;
        }

        /// <summary>
        /// Runs before the dialog closes with OK. Text "cmd" keeps the chosen option, while an
        /// empty box overrides it to DoNoChange.
        /// </summary>
        private void btnApply_Click(object sender, System.EventArgs e)
        {
            if (String.IsNullOrEmpty(Prefix))
                CommandPrefixOption = CommandEditEnum.DoNoChange;
            if (String.IsNullOrEmpty(Suffix))
                CommandSuffixOption = CommandEditEnum.DoNoChange;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileCommandDialog));
            this.txtPrefix = new System.Windows.Forms.TextBox();
            this.txtSuffix = new System.Windows.Forms.TextBox();
            this.lblFile = new System.Windows.Forms.Label();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.boxCmdPrefix = new System.Windows.Forms.GroupBox();
            this.rbtnReplacePrefix = new System.Windows.Forms.RadioButton();
            this.rbtnAppendPrefix = new System.Windows.Forms.RadioButton();
            this.boxCmdSuffix = new System.Windows.Forms.GroupBox();
            this.rbtnReplaceSuffix = new System.Windows.Forms.RadioButton();
            this.rbtnAppendSuffix = new System.Windows.Forms.RadioButton();
            this.lblEg = new System.Windows.Forms.Label();
            this.boxCmdPrefix.SuspendLayout();
            this.boxCmdSuffix.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtPrefix
            // 
            resources.ApplyResources(this.txtPrefix, "txtPrefix");
            this.txtPrefix.Name = "txtPrefix";
            // 
            // txtSuffix
            // 
            resources.ApplyResources(this.txtSuffix, "txtSuffix");
            this.txtSuffix.Name = "txtSuffix";
            // 
            // lblFile
            // 
            resources.ApplyResources(this.lblFile, "lblFile");
            this.lblFile.Name = "lblFile";
            // 
            // btnApply
            // 
            this.btnApply.BackColor = System.Drawing.Color.Transparent;
            this.btnApply.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnApply.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(153)))), ((int)(((byte)(255)))));
            this.btnApply.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.UseVisualStyleBackColor = false;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(153)))), ((int)(((byte)(255)))));
            this.btnCancel.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            // 
            // boxCmdPrefix
            // 
            this.boxCmdPrefix.Controls.Add(this.rbtnReplacePrefix);
            this.boxCmdPrefix.Controls.Add(this.rbtnAppendPrefix);
            this.boxCmdPrefix.Controls.Add(this.txtPrefix);
            resources.ApplyResources(this.boxCmdPrefix, "boxCmdPrefix");
            this.boxCmdPrefix.Name = "boxCmdPrefix";
            this.boxCmdPrefix.TabStop = false;
            // 
            // rbtnReplacePrefix
            // 
            resources.ApplyResources(this.rbtnReplacePrefix, "rbtnReplacePrefix");
            this.rbtnReplacePrefix.Checked = true;
            this.rbtnReplacePrefix.Name = "rbtnReplacePrefix";
            this.rbtnReplacePrefix.TabStop = true;
            this.rbtnReplacePrefix.UseVisualStyleBackColor = true;
            this.rbtnReplacePrefix.CheckedChanged += new System.EventHandler(this.rbtnReplacePrefix_CheckedChanged);
            // 
            // rbtnAppendPrefix
            // 
            resources.ApplyResources(this.rbtnAppendPrefix, "rbtnAppendPrefix");
            this.rbtnAppendPrefix.Name = "rbtnAppendPrefix";
            this.rbtnAppendPrefix.UseVisualStyleBackColor = true;
            this.rbtnAppendPrefix.CheckedChanged += new System.EventHandler(this.rbtnAppendPrefix_CheckedChanged);
            // 
            // boxCmdSuffix
            // 
            this.boxCmdSuffix.Controls.Add(this.rbtnReplaceSuffix);
            this.boxCmdSuffix.Controls.Add(this.rbtnAppendSuffix);
            this.boxCmdSuffix.Controls.Add(this.txtSuffix);
            resources.ApplyResources(this.boxCmdSuffix, "boxCmdSuffix");
            this.boxCmdSuffix.Name = "boxCmdSuffix";
            this.boxCmdSuffix.TabStop = false;
            // 
            // rbtnReplaceSuffix
            // 
            resources.ApplyResources(this.rbtnReplaceSuffix, "rbtnReplaceSuffix");
            this.rbtnReplaceSuffix.Checked = true;
            this.rbtnReplaceSuffix.Name = "rbtnReplaceSuffix";
            this.rbtnReplaceSuffix.TabStop = true;
            this.rbtnReplaceSuffix.UseVisualStyleBackColor = true;
            this.rbtnReplaceSuffix.CheckedChanged += new System.EventHandler(this.rbtnReplaceSuffix_CheckedChanged);
            // 
            // rbtnAppendSuffix
            // 
            resources.ApplyResources(this.rbtnAppendSuffix, "rbtnAppendSuffix");
            this.rbtnAppendSuffix.Name = "rbtnAppendSuffix";
            this.rbtnAppendSuffix.UseVisualStyleBackColor = true;
            this.rbtnAppendSuffix.CheckedChanged += new System.EventHandler(this.rbtnAppendSuffix_CheckedChanged);
            // 
            // lblEg
            // 
            resources.ApplyResources(this.lblEg, "lblEg");
            this.lblEg.Name = "lblEg";
            // 
            // FileCommandDialog
            // 
            this.AcceptButton = this.btnApply;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblEg);
            this.Controls.Add(this.boxCmdSuffix);
            this.Controls.Add(this.boxCmdPrefix);
            this.Controls.Add(this.lblFile);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FileCommandDialog";
            this.boxCmdPrefix.ResumeLayout(false);
            this.boxCmdPrefix.PerformLayout();
            this.boxCmdSuffix.ResumeLayout(false);
            this.boxCmdSuffix.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private TextBox txtPrefix;
        private TextBox txtSuffix;
        private Label lblFile;
        private Button btnApply;
        private Button btnCancel;
        private GroupBox boxCmdPrefix;
        private RadioButton rbtnReplacePrefix;
        private RadioButton rbtnAppendPrefix;
        private GroupBox boxCmdSuffix;
        private RadioButton rbtnReplaceSuffix;
        private RadioButton rbtnAppendSuffix;
        private IContainer components;
        private Label lblEg;
    }
}
