using System;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WizardFramework.Classes;
using ZenraDex.DataClasses;

namespace ZenraDex.Pages
{
    /// <summary>
    /// Names the new BriveTor site that clients connect to for the new database.
    /// </summary>
    public class SiteInstanceNewPage : WizardPageBase<ConfigurationData>
    {
        private const string PAGE_NAME = "New site";

        public SiteInstanceNewPage()
            : base(PAGE_NAME, "Name the BriveTor site for the new database", "", UIHelper.HelpMapping.No_Help)
        {
            InitializeComponent();
        }

        public override void Activate()
        {
            base.Activate();

            // Shows the name stored earlier. When none is stored yet, the database name
            // (ASMDatabase) is proposed instead.
            txtName.Text = string.IsNullOrEmpty(Data.SiteInstance.SiteInstanceName) ? Data.Database.ASMDatabase : Data.SiteInstance.SiteInstanceName;
        }

        public override bool OnNext()
        {
            // The text is trimmed so that a name of only spaces counts as empty. The user is then
            // kept on the page.
            string name = txtName.Text.Trim();
            if (name.Length == 0)
            {
                Host.ShowMessage("Please enter a name for the site.");
                return false;
            }
            // The same name goes on both the site instance and the database so the two agree. The
            // site's database name is the database identifier.
            Data.SiteInstance.SiteInstanceName = name;
            Data.SiteInstance.DatabaseName = Data.Database.Identifier;
            Data.Database.SiteInstanceName = name;
            return true;
        }

        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;

        private void InitializeComponent()
        {
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(10, 14);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(110, 20);
            this.lblName.Text = "Site name:";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(125, 10);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(250, 20);
            this.txtName.TabIndex = 0;
            // 
            // SiteInstanceNewPage
            // 
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Name = "SiteInstanceNewPage";
            this.ResumeLayout(false);
        }
    }
}
