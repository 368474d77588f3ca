namespace BriveTor.ASM.Common.Client.Controls
{
    partial class ClientSiteListEditor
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClientSiteListEditor));
            this.label1 = new System.Windows.Forms.Label();
            this.txtURL = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lstDatabases = new System.Windows.Forms.ListView();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupSites = new System.Windows.Forms.GroupBox();
            this.btnSetDefault = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.propSites = new System.Windows.Forms.PropertyGrid();
            this.lstSites = new System.Windows.Forms.ListBox();
            this.lblHeading = new System.Windows.Forms.Label();
            this.btnAddSelection = new System.Windows.Forms.Button();
            this.btnRetrieveDatabases = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupSites.SuspendLayout();
            this.SuspendLayout();

            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 36);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(141, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "BriveTor Web Server URL";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;

            this.txtURL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtURL.Location = new System.Drawing.Point(163, 33);
            this.txtURL.Name = "txtURL";
            this.txtURL.Size = new System.Drawing.Size(339, 20);
            this.txtURL.TabIndex = 1;
            this.txtURL.TextChanged += new System.EventHandler(this.txtURL_TextChanged);

            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(39, 70);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(118, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Web Server Databases";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;

            this.lstDatabases.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstDatabases.HideSelection = false;
            this.lstDatabases.Location = new System.Drawing.Point(164, 70);
            this.lstDatabases.Name = "lstDatabases";
            this.lstDatabases.Size = new System.Drawing.Size(338, 85);
            this.lstDatabases.TabIndex = 4;
            this.lstDatabases.UseCompatibleStateImageBehavior = false;
            this.lstDatabases.View = System.Windows.Forms.View.List;
            this.lstDatabases.SelectedIndexChanged += new System.EventHandler(this.lstDatabases_SelectedIndexChanged);

            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.groupSites);
            this.groupBox1.Controls.Add(this.lblHeading);
            this.groupBox1.Location = new System.Drawing.Point(19, 181);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(675, 337);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "BriveTor Site List";

            this.groupSites.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupSites.BackColor = System.Drawing.SystemColors.Control;
            this.groupSites.Controls.Add(this.btnSetDefault);
            this.groupSites.Controls.Add(this.btnRemove);
            this.groupSites.Controls.Add(this.btnAdd);
            this.groupSites.Controls.Add(this.propSites);
            this.groupSites.Controls.Add(this.lstSites);
            this.groupSites.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.groupSites.Location = new System.Drawing.Point(29, 78);
            this.groupSites.Name = "groupSites";
            this.groupSites.Size = new System.Drawing.Size(614, 253);
            this.groupSites.TabIndex = 1;
            this.groupSites.TabStop = false;
            this.groupSites.Text = "Site List";

            this.btnSetDefault.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSetDefault.Location = new System.Drawing.Point(171, 19);
            this.btnSetDefault.Name = "btnSetDefault";
            this.btnSetDefault.Size = new System.Drawing.Size(76, 23);
            this.btnSetDefault.TabIndex = 2;
            this.btnSetDefault.Text = "Set Default";
            this.btnSetDefault.UseVisualStyleBackColor = true;
            this.btnSetDefault.Click += new System.EventHandler(this.btnSetDefault_Click);

            this.btnRemove.Image = Images.delete;
            this.btnRemove.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRemove.Location = new System.Drawing.Point(89, 19);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(76, 23);
            this.btnRemove.TabIndex = 1;
            this.btnRemove.Text = "Remove";
            this.btnRemove.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);

            this.btnAdd.Image = Images.add;
            this.btnAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAdd.Location = new System.Drawing.Point(7, 19);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(76, 23);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "Add";
            this.btnAdd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);

            this.propSites.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.propSites.Location = new System.Drawing.Point(271, 20);
            this.propSites.Name = "propSites";
            this.propSites.Size = new System.Drawing.Size(328, 212);
            this.propSites.TabIndex = 4;

            this.lstSites.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lstSites.FormattingEnabled = true;
            this.lstSites.HorizontalScrollbar = true;
            this.lstSites.Location = new System.Drawing.Point(7, 46);
            this.lstSites.Name = "lstSites";
            this.lstSites.Size = new System.Drawing.Size(258, 186);
            this.lstSites.TabIndex = 3;
            this.lstSites.SelectedIndexChanged += new System.EventHandler(this.lstSites_SelectedIndexChanged);

            this.lblHeading.Location = new System.Drawing.Point(26, 32);
            this.lblHeading.Name = "lblHeading";
            this.lblHeading.Size = new System.Drawing.Size(560, 43);
            this.lblHeading.TabIndex = 0;
            this.lblHeading.Text = resources.GetString("lblHeading.Text");

            this.btnAddSelection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddSelection.Image = Images.arrow_down_blue;
            this.btnAddSelection.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAddSelection.Location = new System.Drawing.Point(509, 131);
            this.btnAddSelection.Name = "btnAddSelection";
            this.btnAddSelection.Size = new System.Drawing.Size(185, 23);
            this.btnAddSelection.TabIndex = 5;
            this.btnAddSelection.Text = "Add Selection to List";
            this.btnAddSelection.UseVisualStyleBackColor = true;
            this.btnAddSelection.Click += new System.EventHandler(this.btnAddSelection_Click);

            this.btnRetrieveDatabases.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRetrieveDatabases.Image = Images.refresh;
            this.btnRetrieveDatabases.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRetrieveDatabases.Location = new System.Drawing.Point(508, 31);
            this.btnRetrieveDatabases.Name = "btnRetrieveDatabases";
            this.btnRetrieveDatabases.Size = new System.Drawing.Size(186, 23);
            this.btnRetrieveDatabases.TabIndex = 2;
            this.btnRetrieveDatabases.Text = "Retrieve Available Databases";
            this.btnRetrieveDatabases.UseVisualStyleBackColor = true;
            this.btnRetrieveDatabases.Click += new System.EventHandler(this.btnRetrieveDatabases_Click);

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lstDatabases);
            this.Controls.Add(this.btnRetrieveDatabases);
            this.Controls.Add(this.btnAddSelection);
            this.Controls.Add(this.txtURL);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "ClientSiteListEditor";
            this.Size = new System.Drawing.Size(732, 533);
            this.groupBox1.ResumeLayout(false);
            this.groupSites.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnRetrieveDatabases;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupSites;
        private System.Windows.Forms.Button btnSetDefault;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.PropertyGrid propSites;
        private System.Windows.Forms.Label lblHeading;
        private System.Windows.Forms.Button btnAddSelection;
        private System.Windows.Forms.TextBox txtURL;
        private System.Windows.Forms.ListView lstDatabases;
        private System.Windows.Forms.ListBox lstSites;
    }
}
