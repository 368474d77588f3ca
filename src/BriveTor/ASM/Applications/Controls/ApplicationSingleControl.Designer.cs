namespace BriveTor.ASM.Applications.Controls
{
    partial class ApplicationSingleControl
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
            this.lName = new System.Windows.Forms.Label();
            this.lManufacturer = new System.Windows.Forms.Label();
            this.lVersion = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.tbManufacturer = new System.Windows.Forms.TextBox();
            this.tbVersion = new System.Windows.Forms.TextBox();
            this.cbAlias = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lName
            // 
            this.lName.AutoSize = true;
            this.lName.Location = new System.Drawing.Point(10, 13);
            this.lName.Name = "lName";
            this.lName.Size = new System.Drawing.Size(38, 13);
            this.lName.TabIndex = 0;
            this.lName.Text = "Name:";
            // 
            // tbName
            // 
            this.tbName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbName.Location = new System.Drawing.Point(100, 10);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(290, 20);
            this.tbName.TabIndex = 1;
            // 
            // lManufacturer
            // 
            this.lManufacturer.AutoSize = true;
            this.lManufacturer.Location = new System.Drawing.Point(10, 39);
            this.lManufacturer.Name = "lManufacturer";
            this.lManufacturer.Size = new System.Drawing.Size(73, 13);
            this.lManufacturer.TabIndex = 2;
            this.lManufacturer.Text = "Manufacturer:";
            // 
            // tbManufacturer
            // 
            this.tbManufacturer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbManufacturer.Location = new System.Drawing.Point(100, 36);
            this.tbManufacturer.Name = "tbManufacturer";
            this.tbManufacturer.Size = new System.Drawing.Size(290, 20);
            this.tbManufacturer.TabIndex = 3;
            // 
            // lVersion
            // 
            this.lVersion.AutoSize = true;
            this.lVersion.Location = new System.Drawing.Point(10, 65);
            this.lVersion.Name = "lVersion";
            this.lVersion.Size = new System.Drawing.Size(45, 13);
            this.lVersion.TabIndex = 4;
            this.lVersion.Text = "Version:";
            // 
            // tbVersion
            // 
            this.tbVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbVersion.Location = new System.Drawing.Point(100, 62);
            this.tbVersion.Name = "tbVersion";
            this.tbVersion.Size = new System.Drawing.Size(290, 20);
            this.tbVersion.TabIndex = 5;
            // 
            // cbAlias
            // 
            this.cbAlias.AutoSize = true;
            this.cbAlias.Location = new System.Drawing.Point(100, 88);
            this.cbAlias.Name = "cbAlias";
            this.cbAlias.Size = new System.Drawing.Size(130, 17);
            this.cbAlias.TabIndex = 6;
            this.cbAlias.Text = "Show under an alias";
            this.cbAlias.UseVisualStyleBackColor = true;
            this.cbAlias.CheckedChanged += new System.EventHandler(this.cbAlias_CheckedChanged);
            // 
            // ApplicationSingleControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lName);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.lManufacturer);
            this.Controls.Add(this.tbManufacturer);
            this.Controls.Add(this.lVersion);
            this.Controls.Add(this.tbVersion);
            this.Controls.Add(this.cbAlias);
            this.Name = "ApplicationSingleControl";
            this.Size = new System.Drawing.Size(400, 112);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lName;
        private System.Windows.Forms.Label lManufacturer;
        private System.Windows.Forms.Label lVersion;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.TextBox tbManufacturer;
        private System.Windows.Forms.TextBox tbVersion;
        private System.Windows.Forms.CheckBox cbAlias;
    }
}
