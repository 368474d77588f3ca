namespace BriveTor.ASM.Applications.Controls
{
    internal partial class CreateGroupDialog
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateGroupDialog));
            this.lblGroupName = new System.Windows.Forms.Label();
            this.tbGroupName = new System.Windows.Forms.TextBox();
            this.lblGroupDescription = new System.Windows.Forms.Label();
            this.tbGroupDescription = new System.Windows.Forms.TextBox();
            this.themeButtonUpdate = new System.Windows.Forms.Button();
            this.themeButtonCancel = new System.Windows.Forms.Button();
            this.themeButtonCreate = new System.Windows.Forms.Button();
            this.groupNavigationBar1 = new GroupNavigationBar();
            this.panel1 = new System.Windows.Forms.Panel();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // lblGroupName
            // 
            resources.ApplyResources(this.lblGroupName, "lblGroupName");
            this.lblGroupName.Name = "lblGroupName";
            // 
            // tbGroupName
            // 
            resources.ApplyResources(this.tbGroupName, "tbGroupName");
            this.tbGroupName.Name = "tbGroupName";
            this.tbGroupName.TextChanged += new System.EventHandler(this.tbGroupName_TextChanged);
            // 
            // lblGroupDescription
            // 
            resources.ApplyResources(this.lblGroupDescription, "lblGroupDescription");
            this.lblGroupDescription.Name = "lblGroupDescription";
            // 
            // tbGroupDescription
            // 
            resources.ApplyResources(this.tbGroupDescription, "tbGroupDescription");
            this.tbGroupDescription.Name = "tbGroupDescription";
            // 
            // themeButtonUpdate
            // 
            resources.ApplyResources(this.themeButtonUpdate, "themeButtonUpdate");
            this.themeButtonUpdate.BackColor = System.Drawing.Color.Transparent;
            this.themeButtonUpdate.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.themeButtonUpdate.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(51, 153, 255);
            this.themeButtonUpdate.FlatAppearance.BorderSize = 0;
            this.themeButtonUpdate.Name = "themeButtonUpdate";
            this.themeButtonUpdate.UseVisualStyleBackColor = false;
            this.themeButtonUpdate.Click += new System.EventHandler(this.themeButtonUpdate_Click);
            // 
            // themeButtonCancel
            // 
            resources.ApplyResources(this.themeButtonCancel, "themeButtonCancel");
            this.themeButtonCancel.BackColor = System.Drawing.Color.Transparent;
            this.themeButtonCancel.DialogResult = System.Windows.Forms.DialogResult.No;
            this.themeButtonCancel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(51, 153, 255);
            this.themeButtonCancel.FlatAppearance.BorderSize = 0;
            this.themeButtonCancel.Name = "themeButtonCancel";
            this.themeButtonCancel.UseVisualStyleBackColor = false;
            // 
            // themeButtonCreate
            // 
            resources.ApplyResources(this.themeButtonCreate, "themeButtonCreate");
            this.themeButtonCreate.BackColor = System.Drawing.Color.Transparent;
            this.themeButtonCreate.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.themeButtonCreate.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(51, 153, 255);
            this.themeButtonCreate.FlatAppearance.BorderSize = 0;
            this.themeButtonCreate.Name = "themeButtonCreate";
            this.themeButtonCreate.UseVisualStyleBackColor = false;
            this.themeButtonCreate.Click += new System.EventHandler(this.themeButtonCreate_Click);
            // 
            // groupNavigationBar1
            // 
            resources.ApplyResources(this.groupNavigationBar1, "groupNavigationBar1");
            this.groupNavigationBar1.Name = "groupNavigationBar1";
            this.groupNavigationBar1.SelectedGroup = null;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.themeButtonUpdate);
            this.panel1.Controls.Add(this.themeButtonCreate);
            this.panel1.Controls.Add(this.themeButtonCancel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // CreateGroupDialog
            // 
            this.AcceptButton = this.themeButtonCreate;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.CancelButton = this.themeButtonCancel;
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.groupNavigationBar1);
            this.Controls.Add(this.tbGroupDescription);
            this.Controls.Add(this.lblGroupDescription);
            this.Controls.Add(this.tbGroupName);
            this.Controls.Add(this.lblGroupName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateGroupDialog";
            this.ShowInTaskbar = false;
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblGroupName;
        private System.Windows.Forms.TextBox tbGroupName;
        private System.Windows.Forms.Label lblGroupDescription;
        private System.Windows.Forms.TextBox tbGroupDescription;
        private System.Windows.Forms.Button themeButtonCancel;
        private System.Windows.Forms.Button themeButtonCreate;
        private GroupNavigationBar groupNavigationBar1;
        private System.Windows.Forms.Button themeButtonUpdate;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.BindingSource bindingSource;
        private System.Windows.Forms.ErrorProvider errorProvider;
    }
}
