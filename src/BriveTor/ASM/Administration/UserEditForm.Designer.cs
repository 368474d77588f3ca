namespace BriveTor.ASM.Administration
{
    partial class UserEditForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.Label lblEmail;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserEditForm));
            this.bCancel = new System.Windows.Forms.Button();
            this.bSave = new System.Windows.Forms.Button();
            this.tabsUser = new System.Windows.Forms.TabControl();
            this.tabGeneral = new System.Windows.Forms.TabPage();
            this.tbOfficeTelephone = new System.Windows.Forms.TextBox();
            this.tbEmail = new System.Windows.Forms.TextBox();
            this.tbInitials = new System.Windows.Forms.TextBox();
            this.tbOffice = new System.Windows.Forms.TextBox();
            this.tbDescription = new System.Windows.Forms.TextBox();
            this.tbDisplayName = new System.Windows.Forms.TextBox();
            this.tabAddress = new System.Windows.Forms.TabPage();
            this.cbCountries = new System.Windows.Forms.ComboBox();
            this.tbState = new System.Windows.Forms.TextBox();
            this.lblState = new System.Windows.Forms.Label();
            this.tbPOBox = new System.Windows.Forms.TextBox();
            this.lblPOBox = new System.Windows.Forms.Label();
            this.tbPostcode = new System.Windows.Forms.TextBox();
            this.tbTown = new System.Windows.Forms.TextBox();
            this.lblCountry = new System.Windows.Forms.Label();
            this.lblPostcode = new System.Windows.Forms.Label();
            this.lblTown = new System.Windows.Forms.Label();
            this.lblStreet = new System.Windows.Forms.Label();
            this.tbAddressLines = new System.Windows.Forms.TextBox();
            this.tabTelephones = new System.Windows.Forms.TabPage();
            this.tbIPPhone = new System.Windows.Forms.MaskedTextBox();
            this.tbFax = new System.Windows.Forms.MaskedTextBox();
            this.tbMobile = new System.Windows.Forms.MaskedTextBox();
            this.tbPager = new System.Windows.Forms.MaskedTextBox();
            this.tbHomePhone = new System.Windows.Forms.MaskedTextBox();
            this.lblIPPhone = new System.Windows.Forms.Label();
            this.lblFax = new System.Windows.Forms.Label();
            this.lblMobile = new System.Windows.Forms.Label();
            this.lblPager = new System.Windows.Forms.Label();
            this.lblHomePhone = new System.Windows.Forms.Label();
            this.tabOrganisation = new System.Windows.Forms.TabPage();
            this.tbManager = new System.Windows.Forms.TextBox();
            this.tbCompany = new System.Windows.Forms.TextBox();
            this.tbDepartment = new System.Windows.Forms.TextBox();
            this.tbUserTitle = new System.Windows.Forms.TextBox();
            this.lblManager = new System.Windows.Forms.Label();
            this.lblCompany = new System.Windows.Forms.Label();
            this.lblDepartment = new System.Windows.Forms.Label();
            this.lblUserTitle = new System.Windows.Forms.Label();
            lblEmail = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblOfficeTelephone = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblInitials = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblOffice = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblDescription = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblDisplayName = new System.Windows.Forms.Label();
            this.tabsUser.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            this.tabAddress.SuspendLayout();
            this.tabTelephones.SuspendLayout();
            this.tabOrganisation.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblEmail
            // 
            resources.ApplyResources(lblEmail, "lblEmail");
            lblEmail.Name = "lblEmail";
            // 
            // lblOfficeTelephone
            // 
            resources.ApplyResources(lblOfficeTelephone, "lblOfficeTelephone");
            lblOfficeTelephone.Name = "lblOfficeTelephone";
            // 
            // lblInitials
            // 
            resources.ApplyResources(lblInitials, "lblInitials");
            lblInitials.Name = "lblInitials";
            // 
            // lblOffice
            // 
            resources.ApplyResources(lblOffice, "lblOffice");
            lblOffice.Name = "lblOffice";
            // 
            // lblDescription
            // 
            resources.ApplyResources(lblDescription, "lblDescription");
            lblDescription.Name = "lblDescription";
            // 
            // lblDisplayName
            // 
            resources.ApplyResources(lblDisplayName, "lblDisplayName");
            lblDisplayName.Name = "lblDisplayName";
            // 
            // bCancel
            // 
            resources.ApplyResources(this.bCancel, "bCancel");
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Name = "bCancel";
            this.bCancel.UseVisualStyleBackColor = true;
            // 
            // bSave
            // 
            resources.ApplyResources(this.bSave, "bSave");
            this.bSave.Name = "bSave";
            this.bSave.UseVisualStyleBackColor = true;
            this.bSave.Click += new System.EventHandler(this.bSave_Click);
            // 
            // tabsUser
            // 
            this.tabsUser.Controls.Add(this.tabGeneral);
            this.tabsUser.Controls.Add(this.tabAddress);
            this.tabsUser.Controls.Add(this.tabTelephones);
            this.tabsUser.Controls.Add(this.tabOrganisation);
            resources.ApplyResources(this.tabsUser, "tabsUser");
            this.tabsUser.Name = "tabsUser";
            this.tabsUser.SelectedIndex = 0;
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.tbOfficeTelephone);
            this.tabGeneral.Controls.Add(this.tbEmail);
            this.tabGeneral.Controls.Add(lblEmail);
            this.tabGeneral.Controls.Add(lblOfficeTelephone);
            this.tabGeneral.Controls.Add(this.tbInitials);
            this.tabGeneral.Controls.Add(lblInitials);
            this.tabGeneral.Controls.Add(this.tbOffice);
            this.tabGeneral.Controls.Add(this.tbDescription);
            this.tabGeneral.Controls.Add(this.tbDisplayName);
            this.tabGeneral.Controls.Add(lblOffice);
            this.tabGeneral.Controls.Add(lblDescription);
            this.tabGeneral.Controls.Add(lblDisplayName);
            resources.ApplyResources(this.tabGeneral, "tabGeneral");
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.UseVisualStyleBackColor = true;
            // 
            // tbOfficeTelephone
            // 
            resources.ApplyResources(this.tbOfficeTelephone, "tbOfficeTelephone");
            this.tbOfficeTelephone.Name = "tbOfficeTelephone";
            // 
            // tbEmail
            // 
            resources.ApplyResources(this.tbEmail, "tbEmail");
            this.tbEmail.Name = "tbEmail";
            // 
            // tbInitials
            // 
            resources.ApplyResources(this.tbInitials, "tbInitials");
            this.tbInitials.Name = "tbInitials";
            // 
            // tbOffice
            // 
            resources.ApplyResources(this.tbOffice, "tbOffice");
            this.tbOffice.Name = "tbOffice";
            // 
            // tbDescription
            // 
            resources.ApplyResources(this.tbDescription, "tbDescription");
            this.tbDescription.Name = "tbDescription";
            // 
            // tbDisplayName
            // 
            resources.ApplyResources(this.tbDisplayName, "tbDisplayName");
            this.tbDisplayName.Name = "tbDisplayName";
            // 
            // tabAddress
            // 
            this.tabAddress.Controls.Add(this.cbCountries);
            this.tabAddress.Controls.Add(this.tbState);
            this.tabAddress.Controls.Add(this.lblState);
            this.tabAddress.Controls.Add(this.tbPOBox);
            this.tabAddress.Controls.Add(this.lblPOBox);
            this.tabAddress.Controls.Add(this.tbPostcode);
            this.tabAddress.Controls.Add(this.tbTown);
            this.tabAddress.Controls.Add(this.lblCountry);
            this.tabAddress.Controls.Add(this.lblPostcode);
            this.tabAddress.Controls.Add(this.lblTown);
            this.tabAddress.Controls.Add(this.lblStreet);
            this.tabAddress.Controls.Add(this.tbAddressLines);
            resources.ApplyResources(this.tabAddress, "tabAddress");
            this.tabAddress.Name = "tabAddress";
            this.tabAddress.UseVisualStyleBackColor = true;
            // 
            // cbCountries
            // 
            this.cbCountries.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCountries.FormattingEnabled = true;
            resources.ApplyResources(this.cbCountries, "cbCountries");
            this.cbCountries.Name = "cbCountries";
            // 
            // tbState
            // 
            resources.ApplyResources(this.tbState, "tbState");
            this.tbState.Name = "tbState";
            // 
            // lblState
            // 
            resources.ApplyResources(this.lblState, "lblState");
            this.lblState.Name = "lblState";
            // 
            // tbPOBox
            // 
            resources.ApplyResources(this.tbPOBox, "tbPOBox");
            this.tbPOBox.Name = "tbPOBox";
            // 
            // lblPOBox
            // 
            resources.ApplyResources(this.lblPOBox, "lblPOBox");
            this.lblPOBox.Name = "lblPOBox";
            // 
            // tbPostcode
            // 
            resources.ApplyResources(this.tbPostcode, "tbPostcode");
            this.tbPostcode.Name = "tbPostcode";
            // 
            // tbTown
            // 
            resources.ApplyResources(this.tbTown, "tbTown");
            this.tbTown.Name = "tbTown";
            // 
            // lblCountry
            // 
            resources.ApplyResources(this.lblCountry, "lblCountry");
            this.lblCountry.Name = "lblCountry";
            // 
            // lblPostcode
            // 
            resources.ApplyResources(this.lblPostcode, "lblPostcode");
            this.lblPostcode.Name = "lblPostcode";
            // 
            // lblTown
            // 
            resources.ApplyResources(this.lblTown, "lblTown");
            this.lblTown.Name = "lblTown";
            // 
            // lblStreet
            // 
            resources.ApplyResources(this.lblStreet, "lblStreet");
            this.lblStreet.Name = "lblStreet";
            // 
            // tbAddressLines
            // 
            resources.ApplyResources(this.tbAddressLines, "tbAddressLines");
            this.tbAddressLines.Name = "tbAddressLines";
            // 
            // tabTelephones
            // 
            this.tabTelephones.Controls.Add(this.tbIPPhone);
            this.tabTelephones.Controls.Add(this.tbFax);
            this.tabTelephones.Controls.Add(this.tbMobile);
            this.tabTelephones.Controls.Add(this.tbPager);
            this.tabTelephones.Controls.Add(this.tbHomePhone);
            this.tabTelephones.Controls.Add(this.lblIPPhone);
            this.tabTelephones.Controls.Add(this.lblFax);
            this.tabTelephones.Controls.Add(this.lblMobile);
            this.tabTelephones.Controls.Add(this.lblPager);
            this.tabTelephones.Controls.Add(this.lblHomePhone);
            resources.ApplyResources(this.tabTelephones, "tabTelephones");
            this.tabTelephones.Name = "tabTelephones";
            this.tabTelephones.UseVisualStyleBackColor = true;
            // 
            // tbIPPhone
            // 
            resources.ApplyResources(this.tbIPPhone, "tbIPPhone");
            this.tbIPPhone.Name = "tbIPPhone";
            // 
            // tbFax
            // 
            resources.ApplyResources(this.tbFax, "tbFax");
            this.tbFax.Name = "tbFax";
            // 
            // tbMobile
            // 
            resources.ApplyResources(this.tbMobile, "tbMobile");
            this.tbMobile.Name = "tbMobile";
            // 
            // tbPager
            // 
            resources.ApplyResources(this.tbPager, "tbPager");
            this.tbPager.Name = "tbPager";
            // 
            // tbHomePhone
            // 
            resources.ApplyResources(this.tbHomePhone, "tbHomePhone");
            this.tbHomePhone.Name = "tbHomePhone";
            // 
            // lblIPPhone
            // 
            resources.ApplyResources(this.lblIPPhone, "lblIPPhone");
            this.lblIPPhone.Name = "lblIPPhone";
            // 
            // lblFax
            // 
            resources.ApplyResources(this.lblFax, "lblFax");
            this.lblFax.Name = "lblFax";
            // 
            // lblMobile
            // 
            resources.ApplyResources(this.lblMobile, "lblMobile");
            this.lblMobile.Name = "lblMobile";
            // 
            // lblPager
            // 
            resources.ApplyResources(this.lblPager, "lblPager");
            this.lblPager.Name = "lblPager";
            // 
            // lblHomePhone
            // 
            resources.ApplyResources(this.lblHomePhone, "lblHomePhone");
            this.lblHomePhone.Name = "lblHomePhone";
            // 
            // tabOrganisation
            // 
            this.tabOrganisation.Controls.Add(this.tbManager);
            this.tabOrganisation.Controls.Add(this.tbCompany);
            this.tabOrganisation.Controls.Add(this.tbDepartment);
            this.tabOrganisation.Controls.Add(this.tbUserTitle);
            this.tabOrganisation.Controls.Add(this.lblManager);
            this.tabOrganisation.Controls.Add(this.lblCompany);
            this.tabOrganisation.Controls.Add(this.lblDepartment);
            this.tabOrganisation.Controls.Add(this.lblUserTitle);
            resources.ApplyResources(this.tabOrganisation, "tabOrganisation");
            this.tabOrganisation.Name = "tabOrganisation";
            this.tabOrganisation.UseVisualStyleBackColor = true;
            // 
            // tbManager
            // 
            resources.ApplyResources(this.tbManager, "tbManager");
            this.tbManager.Name = "tbManager";
            // 
            // tbCompany
            // 
            resources.ApplyResources(this.tbCompany, "tbCompany");
            this.tbCompany.Name = "tbCompany";
            // 
            // tbDepartment
            // 
            resources.ApplyResources(this.tbDepartment, "tbDepartment");
            this.tbDepartment.Name = "tbDepartment";
            // 
            // tbUserTitle
            // 
            resources.ApplyResources(this.tbUserTitle, "tbUserTitle");
            this.tbUserTitle.Name = "tbUserTitle";
            // 
            // lblManager
            // 
            resources.ApplyResources(this.lblManager, "lblManager");
            this.lblManager.Name = "lblManager";
            // 
            // lblCompany
            // 
            resources.ApplyResources(this.lblCompany, "lblCompany");
            this.lblCompany.Name = "lblCompany";
            // 
            // lblDepartment
            // 
            resources.ApplyResources(this.lblDepartment, "lblDepartment");
            this.lblDepartment.Name = "lblDepartment";
            // 
            // lblUserTitle
            // 
            resources.ApplyResources(this.lblUserTitle, "lblUserTitle");
            this.lblUserTitle.Name = "lblUserTitle";
            // 
            // UserEditForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bCancel;
            this.Controls.Add(this.tabsUser);
            this.Controls.Add(this.bSave);
            this.Controls.Add(this.bCancel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserEditForm";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.UserEditForm_Load);
            this.tabsUser.ResumeLayout(false);
            this.tabGeneral.ResumeLayout(false);
            this.tabGeneral.PerformLayout();
            this.tabAddress.ResumeLayout(false);
            this.tabAddress.PerformLayout();
            this.tabTelephones.ResumeLayout(false);
            this.tabTelephones.PerformLayout();
            this.tabOrganisation.ResumeLayout(false);
            this.tabOrganisation.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button bCancel;
        private System.Windows.Forms.Button bSave;
        private System.Windows.Forms.TabControl tabsUser;
        private System.Windows.Forms.TabPage tabGeneral;
        private System.Windows.Forms.TextBox tbOfficeTelephone;
        private System.Windows.Forms.TextBox tbEmail;
        private System.Windows.Forms.TextBox tbInitials;
        private System.Windows.Forms.TextBox tbOffice;
        private System.Windows.Forms.TextBox tbDescription;
        private System.Windows.Forms.TextBox tbDisplayName;
        private System.Windows.Forms.TabPage tabAddress;
        private System.Windows.Forms.ComboBox cbCountries;
        private System.Windows.Forms.TextBox tbState;
        private System.Windows.Forms.Label lblState;
        private System.Windows.Forms.TextBox tbPOBox;
        private System.Windows.Forms.Label lblPOBox;
        private System.Windows.Forms.TextBox tbPostcode;
        private System.Windows.Forms.TextBox tbTown;
        private System.Windows.Forms.Label lblCountry;
        private System.Windows.Forms.Label lblPostcode;
        private System.Windows.Forms.Label lblTown;
        private System.Windows.Forms.Label lblStreet;
        private System.Windows.Forms.TextBox tbAddressLines;
        private System.Windows.Forms.TabPage tabTelephones;
        private System.Windows.Forms.MaskedTextBox tbIPPhone;
        private System.Windows.Forms.MaskedTextBox tbFax;
        private System.Windows.Forms.MaskedTextBox tbMobile;
        private System.Windows.Forms.MaskedTextBox tbPager;
        private System.Windows.Forms.MaskedTextBox tbHomePhone;
        private System.Windows.Forms.Label lblIPPhone;
        private System.Windows.Forms.Label lblFax;
        private System.Windows.Forms.Label lblMobile;
        private System.Windows.Forms.Label lblPager;
        private System.Windows.Forms.Label lblHomePhone;
        private System.Windows.Forms.TabPage tabOrganisation;
        private System.Windows.Forms.TextBox tbManager;
        private System.Windows.Forms.TextBox tbCompany;
        private System.Windows.Forms.TextBox tbDepartment;
        private System.Windows.Forms.TextBox tbUserTitle;
        private System.Windows.Forms.Label lblManager;
        private System.Windows.Forms.Label lblCompany;
        private System.Windows.Forms.Label lblDepartment;
        private System.Windows.Forms.Label lblUserTitle;
    }
}
