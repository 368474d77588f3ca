namespace ZenraDex.Pages
{
    partial class SiteInstanceExistingPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SiteInstanceExistingPage));
            this.cboSiteInstance = new System.Windows.Forms.ComboBox();
            this.lblSiteInstanceName = new System.Windows.Forms.Label();
            this.lblSiteDetails = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cboSiteInstance
            // 
            resources.ApplyResources(this.cboSiteInstance, "cboSiteInstance");
            this.tableLayoutPanel1.SetColumnSpan(this.cboSiteInstance, 2);
            this.cboSiteInstance.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSiteInstance.FormattingEnabled = true;
            this.cboSiteInstance.Name = "cboSiteInstance";
            this.cboSiteInstance.SelectedIndexChanged += new System.EventHandler(this.cboSiteInstance_SelectedIndexChanged);
            // 
            // lblSiteInstanceName
            // 
            resources.ApplyResources(this.lblSiteInstanceName, "lblSiteInstanceName");
            this.lblSiteInstanceName.Name = "lblSiteInstanceName";
            // 
            // lblSiteDetails
            // 
            resources.ApplyResources(this.lblSiteDetails, "lblSiteDetails");
            this.lblSiteDetails.Name = "lblSiteDetails";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Red;
            this.label2.Name = "label2";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lblSiteInstanceName, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblSiteDetails, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.cboSiteInstance, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // SiteInstanceExistingPage
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.label2);
            this.Name = "SiteInstanceExistingPage";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox cboSiteInstance;
        private System.Windows.Forms.Label lblSiteInstanceName;
        private System.Windows.Forms.Label lblSiteDetails;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
