namespace BriveTor.ASM.Modules.Controls
{
    partial class NewAlgorithmPage4
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label4 = new System.Windows.Forms.Label();
            this.optTemplate = new System.Windows.Forms.RadioButton();
            this.optSQL = new System.Windows.Forms.RadioButton();
            this.cmbTemplates = new System.Windows.Forms.ComboBox();
            this.lblValueName = new System.Windows.Forms.Label();
            this.txtValue = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblHelp = new System.Windows.Forms.Label();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label4.Location = new System.Drawing.Point(3, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(357, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Please specify the circumstances that would cause this Algorithm to trigger";
            // 
            // optTemplate
            // 
            this.optTemplate.AutoSize = true;
            this.optTemplate.Location = new System.Drawing.Point(6, 35);
            this.optTemplate.Name = "optTemplate";
            this.optTemplate.Size = new System.Drawing.Size(246, 17);
            this.optTemplate.TabIndex = 0;
            this.optTemplate.TabStop = true;
            this.optTemplate.Text = "This Algorithm should trigger if (Recommended)";
            this.optTemplate.UseVisualStyleBackColor = true;
            this.optTemplate.CheckedChanged += new System.EventHandler(this.optTemplate_CheckedChanged);
            // 
            // optSQL
            // 
            this.optSQL.AutoSize = true;
            this.optSQL.Location = new System.Drawing.Point(6, 294);
            this.optSQL.Name = "optSQL";
            this.optSQL.Size = new System.Drawing.Size(247, 17);
            this.optSQL.TabIndex = 5;
            this.optSQL.TabStop = true;
            this.optSQL.Text = "I will edit the Implementation myself (Advanced)";
            this.optSQL.UseVisualStyleBackColor = true;
            this.optSQL.CheckedChanged += new System.EventHandler(this.optSQL_CheckedChanged);
            // 
            // cmbTemplates
            // 
            this.cmbTemplates.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbTemplates.FormattingEnabled = true;
            this.cmbTemplates.Location = new System.Drawing.Point(23, 81);
            this.cmbTemplates.Name = "cmbTemplates";
            this.cmbTemplates.Size = new System.Drawing.Size(488, 21);
            this.cmbTemplates.TabIndex = 2;
            this.cmbTemplates.SelectedIndexChanged += new System.EventHandler(this.cmbTemplates_SelectedIndexChanged);
            // 
            // lblValueName
            // 
            this.lblValueName.AutoSize = true;
            this.lblValueName.Location = new System.Drawing.Point(23, 114);
            this.lblValueName.Name = "lblValueName";
            this.lblValueName.Size = new System.Drawing.Size(35, 13);
            this.lblValueName.TabIndex = 3;
            this.lblValueName.Text = "&Name";
            // 
            // txtValue
            // 
            this.txtValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconPadding(this.txtValue, -18);
            this.txtValue.Location = new System.Drawing.Point(23, 130);
            this.txtValue.Name = "txtValue";
            this.txtValue.Size = new System.Drawing.Size(485, 20);
            this.txtValue.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(23, 65);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(51, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "&Template";
            // 
            // lblHelp
            // 
            this.lblHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHelp.Location = new System.Drawing.Point(23, 166);
            this.lblHelp.Name = "lblHelp";
            this.lblHelp.Size = new System.Drawing.Size(485, 114);
            this.lblHelp.TabIndex = 7;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            this.errorProvider.DataSource = this.bindingSource;
            // 
            // NewAlgorithmPage4
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblHelp);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtValue);
            this.Controls.Add(this.lblValueName);
            this.Controls.Add(this.cmbTemplates);
            this.Controls.Add(this.optSQL);
            this.Controls.Add(this.optTemplate);
            this.Controls.Add(this.label4);
            this.Name = "NewAlgorithmPage4";
            this.Size = new System.Drawing.Size(514, 353);
            this.Load += new System.EventHandler(this.NewAlgorithmPage4_Load);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.RadioButton optTemplate;
        private System.Windows.Forms.RadioButton optSQL;
        private System.Windows.Forms.ComboBox cmbTemplates;
        private System.Windows.Forms.Label lblValueName;
        private System.Windows.Forms.TextBox txtValue;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblHelp;
        private System.Windows.Forms.BindingSource bindingSource;
        private System.Windows.Forms.ErrorProvider errorProvider;
    }
}
