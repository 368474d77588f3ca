namespace BriveTor.ASM.Applications.Controls
{
    partial class AddApplicationtoMiddlewareAcknowledgeDialog
    {
        #region Windows Form Designer generated code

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
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>

        private void InitializeComponent()
        {
           
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddApplicationtoMiddlewareAcknowledgeDialog));
            this.themeButtonCancel = new System.Windows.Forms.Button();
            this.themeButtonAdd = new System.Windows.Forms.Button();
            this.lblAction = new System.Windows.Forms.Label();
            this.cbMiddleWareComponent = new System.Windows.Forms.ComboBox();
            this.lbOr = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tbNewMiddlewareGroup = new System.Windows.Forms.TextBox();
            this.pnlMiddlware = new System.Windows.Forms.Panel();
            this.themeButtonNewGroup = new System.Windows.Forms.Button();
            this.lDependancyGroup = new System.Windows.Forms.Label();
            this.cbDependancyGroup = new System.Windows.Forms.ComboBox();
            this.pnlMiddlware.SuspendLayout();
            this.SuspendLayout();
            // 
            // themeButtonCancel
            // 
            this.themeButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.themeButtonCancel.BackColor = System.Drawing.Color.Transparent;
            this.themeButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.themeButtonCancel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(153)))), ((int)(((byte)(255)))));
            this.themeButtonCancel.FlatAppearance.BorderSize = 0;

            this.themeButtonCancel.Location = new System.Drawing.Point(7, 125);
            this.themeButtonCancel.Margin = new System.Windows.Forms.Padding(0, 1, 0, 2);
            this.themeButtonCancel.Name = "themeButtonCancel";
            this.themeButtonCancel.Size = new System.Drawing.Size(71, 27);
            this.themeButtonCancel.TabIndex = 3;
            this.themeButtonCancel.Text = "Cancel";
            this.themeButtonCancel.UseVisualStyleBackColor = false;
            this.themeButtonCancel.Click += new System.EventHandler(this.themeButtonCancel_Click);
            // 
            // themeButtonAdd
            // 
            this.themeButtonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.themeButtonAdd.BackColor = System.Drawing.Color.Transparent;
            this.themeButtonAdd.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.themeButtonAdd.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(153)))), ((int)(((byte)(255)))));
            this.themeButtonAdd.FlatAppearance.BorderSize = 0;
            
            this.themeButtonAdd.Location = new System.Drawing.Point(486, 125);
            this.themeButtonAdd.Margin = new System.Windows.Forms.Padding(0,1, 0, 2);
            this.themeButtonAdd.Name = "themeButtonAdd";
            this.themeButtonAdd.Size = new System.Drawing.Size(59, 27);
            this.themeButtonAdd.TabIndex = 2;
            this.themeButtonAdd.Text = "Save";
            this.themeButtonAdd.UseVisualStyleBackColor = false;
            this.themeButtonAdd.Click += new System.EventHandler(this.themeButtonAdd_Click);
          

            // 
            // lblAction
            // 
            this.lblAction.Location = new System.Drawing.Point(3, 9);
            this.lblAction.Name = "lblAction";
            this.lblAction.Size = new System.Drawing.Size(160, 35);
            this.lblAction.TabIndex = 5;
            this.lblAction.Text = "Promote this selection to a new middleware component";
            // 
            // cbMiddleWareComponent
            // 
            this.cbMiddleWareComponent.FormattingEnabled = true;
            this.cbMiddleWareComponent.Location = new System.Drawing.Point(169, 51);
            this.cbMiddleWareComponent.Name = "cbMiddleWareComponent";
            this.cbMiddleWareComponent.Size = new System.Drawing.Size(376, 21);
            this.cbMiddleWareComponent.TabIndex = 6;
            this.cbMiddleWareComponent.Visible = false;
            // 
            // lbOr
            // 
            this.lbOr.AutoSize = true;
            this.lbOr.Location = new System.Drawing.Point(126, 31);
            this.lbOr.Name = "lbOr";
            this.lbOr.Size = new System.Drawing.Size(18, 13);
            this.lbOr.TabIndex = 7;
            this.lbOr.Text = "Or";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 54);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(160, 35);
            this.label1.TabIndex = 8;
            this.label1.Text = "Add to an existing middleware component";
            // 
            // tbNewMiddlewareGroup
            // 
            this.tbNewMiddlewareGroup.Location = new System.Drawing.Point(169, 12);
            this.tbNewMiddlewareGroup.Name = "tbNewMiddlewareGroup";
            this.tbNewMiddlewareGroup.Size = new System.Drawing.Size(295, 20);
            this.tbNewMiddlewareGroup.TabIndex = 9;
            // 
            // pnlMiddlware
            // 
            this.pnlMiddlware.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlMiddlware.Controls.Add(this.lblAction);
            this.pnlMiddlware.Controls.Add(this.themeButtonNewGroup);
            this.pnlMiddlware.Controls.Add(this.cbMiddleWareComponent);
            this.pnlMiddlware.Controls.Add(this.tbNewMiddlewareGroup);
            this.pnlMiddlware.Controls.Add(this.lbOr);
            this.pnlMiddlware.Controls.Add(this.label1);
            this.pnlMiddlware.Location = new System.Drawing.Point(1, 31);
            this.pnlMiddlware.Name = "pnlMiddlware";
            this.pnlMiddlware.Size = new System.Drawing.Size(554, 90);
            this.pnlMiddlware.TabIndex = 11;
            // 
            // themeButtonNewGroup
            // 
            this.themeButtonNewGroup.BackColor = System.Drawing.Color.Transparent;
            this.themeButtonNewGroup.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(153)))), ((int)(((byte)(255)))));
            this.themeButtonNewGroup.FlatAppearance.BorderSize = 0;
            
            this.themeButtonNewGroup.Location = new System.Drawing.Point(470, 9);
            this.themeButtonNewGroup.Margin = new System.Windows.Forms.Padding(0,1, 0, 2);
            this.themeButtonNewGroup.Name = "themeButtonNewGroup";
            this.themeButtonNewGroup.Size = new System.Drawing.Size(57, 27);
            this.themeButtonNewGroup.TabIndex = 10;
            this.themeButtonNewGroup.Text = "Add";
            this.themeButtonNewGroup.UseVisualStyleBackColor = true;
            this.themeButtonNewGroup.Click += new System.EventHandler(this.themeButtonNewGroup_Click);
            // 
            // lDependancyGroup
            // 
            this.lDependancyGroup.Location = new System.Drawing.Point(4, 9);
            this.lDependancyGroup.Name = "lDependancyGroup";
            this.lDependancyGroup.Size = new System.Drawing.Size(160, 20);
            this.lDependancyGroup.TabIndex = 11;
            this.lDependancyGroup.Text = "Chose a dependancy group";
            // 
            // cbDependancyGroup
            // 
            this.cbDependancyGroup.FormattingEnabled = true;
            this.cbDependancyGroup.Items.AddRange(new object[] {
            "Middleware Group"});
            this.cbDependancyGroup.Location = new System.Drawing.Point(170, 6);
            this.cbDependancyGroup.Name = "cbDependancyGroup";
            this.cbDependancyGroup.Size = new System.Drawing.Size(376, 21);
            this.cbDependancyGroup.TabIndex = 11;
            this.cbDependancyGroup.SelectedIndexChanged += new System.EventHandler(this.cbDependancyGroup_SelectedIndexChanged);
            // 
            // AddApplicationtoMiddlewareAcknowledgeDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(554, 159);
            this.ControlBox = false;
            this.Controls.Add(this.themeButtonAdd);
            this.Controls.Add(this.themeButtonCancel);
            this.Controls.Add(this.cbDependancyGroup);
            this.Controls.Add(this.lDependancyGroup);
            this.Controls.Add(this.pnlMiddlware);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "AddApplicationtoMiddlewareAcknowledgeDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add to Dependancy Group";
            this.Load += new System.EventHandler(this.AddApplicationtoMiddlewareAcknowledgeDialog_Load);
            this.pnlMiddlware.ResumeLayout(false);
            this.pnlMiddlware.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #endregion

        private System.Windows.Forms.Button themeButtonAdd;
        private System.Windows.Forms.Button themeButtonCancel;
        private System.Windows.Forms.Label lblAction;
        private System.Windows.Forms.ComboBox cbMiddleWareComponent;
        private System.Windows.Forms.Label lbOr;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbNewMiddlewareGroup;
        private System.Windows.Forms.Button themeButtonNewGroup;
        private System.Windows.Forms.Panel pnlMiddlware;
        private System.Windows.Forms.Label lDependancyGroup;
        private System.Windows.Forms.ComboBox cbDependancyGroup;
    }
}
