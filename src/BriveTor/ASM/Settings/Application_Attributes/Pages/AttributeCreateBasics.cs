/*
 * First wizard page: collects the attribute's name, data type and report-dependent flag. Next
 * stays disabled until the trimmed name is non-empty. On Next, the name is checked
 * case-insensitively against reserved, existing and current column names. It is then turned into a
 * lowercase identifier made unique against the existing identifiers. Choosing a data type rebuilds
 * the pages that follow, adding the list page only for LIST.
 */
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.WizardFramework.Classes;

namespace BriveTor.ASM.Settings.Application_Attributes.Pages
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;

    using BriveTor.ASM.Common.Client;

    internal class AttributeCreateBasics : WizardPageBase
    {
        private TextBox tbName;
        private Label label2;
        private Label label3;
        private ComboBox cbDataType;
        private CheckBox cReportDependent;
        private Label lblNameValidationError;

        /// <summary>
        /// Reserved names an attribute may not take, compared after upper-casing.
        /// </summary>
        private readonly string[] _standardAttributeNames = new[]{ "Name"
                                                                 , "Version"
                                                                 , "Manufacturer"
                                                                 , "Path"
                                                                 , "Source"
                                                                 , "State"
                                                                 , "File Name" };


        public AttributeCreateBasics()
            : base(global::BriveTor.ASM.Properties.Resources.Create_attribute, global::BriveTor.ASM.Properties.Resources.Let_s_get_the_basics, global::BriveTor.ASM.Properties.Resources.What_are_application_attributes, global::BriveTor.ASM.Common.UIHelper.HelpMapping.ApplicationAttributes)
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            Dictionary<AttributeDataType, string> tempTypes = EnumResources.AttributeDataTypeText;

            // Binding the dictionary makes each entry's Value the shown text and its Key the
            // SelectedValue, which OnNext casts to AttributeDataType.
            this.cbDataType.DataSource = new BindingSource(tempTypes, null);
            this.cbDataType.DisplayMember = "Value";
            this.cbDataType.ValueMember = "Key";

            base.OnLoad(e);
        }

        public override void Activate()
        {

            // Button state follows the current text, so returning to this page with a name already
            // typed keeps Next enabled.
            this.Host.SetButtonStates(string.IsNullOrEmpty(this.tbName.Text.Trim()) ? ButtonConfiguration.Cancel : ButtonConfiguration.NOBackNextCancel);
            base.Activate();
        }

        public override ButtonConfiguration InitialButtonConfiguration
        {
            get { return ButtonConfiguration.Cancel; }
        }

        /// <summary>
        /// Whitespace becomes an underscore, letters and digits are kept, and everything else is
        /// dropped. The result is lowercased and, if already taken, suffixed _1, _2 and so on.
        /// Example: "Cost Centre!" gives "cost_centre"; if that and "cost_centre_1" both exist, the
        /// result is "cost_centre_2". The lookup is case-sensitive against
        /// ExistingUniqueIdentifiers, which must be set.
        /// </summary>
        public string CreateUniqueIdentifier(string str)
        {
            StringBuilder uniqueID = new StringBuilder();

            foreach (char character in str)
            {
                if (char.IsWhiteSpace(character))
                    uniqueID.Append("_");
                if (char.IsLetterOrDigit(character))
                    uniqueID.Append(character);
            }

            int i = 0;
            string underscoreValue = string.Empty;
            while((this.Data as AttributeData).ExistingUniqueIdentifiers.Contains(string.Format("{0}{1}", uniqueID.ToString().ToLower(), underscoreValue)))
            {
                i++;
                underscoreValue = string.Format("_{0}", i.ToString());
            }

            uniqueID.Append(underscoreValue);
            return uniqueID.ToString().ToLower();
        }

        public override bool OnNext()
        {
            SingleAttribute attribute = (Data as AttributeData).Attribute;
            // The trimmed name is stored before validation, so a rejected name is still left in
            // the data.
            attribute.Name = this.tbName.Text.Trim();

            if (!this.IsAttributeNameValid(attribute.Name))
                return false;

            attribute.UniqueIdentifier = this.CreateUniqueIdentifier(attribute.Name);
            attribute.ModuleDependant = this.cReportDependent.Checked;
            
            attribute.Datatype = (AttributeDataType) this.cbDataType.SelectedValue;
            // Non-list types skip list creation and take the existing-list branch in
            // ConfigurationDoer.Run.
            if (attribute.Datatype != AttributeDataType.LIST)
            {
                AttributeData data = Data as AttributeData;
                data.CreateNewListToBeCreated = false;
                data.UseExistingList = true;
            }
                

            return base.OnNext();
        }

        private bool IsAttributeNameValid(string attributeName)
        {
            bool valid = true;
            // Any earlier error is cleared first, so a valid name removes the old message.
            this.lblNameValidationError.Text = string.Empty;

            //Check for duplicate names
            List<string> allColumnNames = new List<string>();
            allColumnNames.AddRange(this._standardAttributeNames.Select(item => item.ToUpper()));
            allColumnNames.AddRange((Data as AttributeData).ExistingAttributeNames.Select(item => item.ToUpper()));
            allColumnNames.AddRange(Profiles.UserProfile.Instance.SessionData.CurrentApplicationListColumns.Select(item => item.ToUpper()));

            // Matching is by upper-cased text, so "version" is rejected because of the reserved
            // "Version".
            if (allColumnNames.Contains(attributeName.ToUpper()))
            {
                this.lblNameValidationError.Text = "Error: This name is already being used or is reserved.";
                this.lblNameValidationError.ForeColor = Color.Red;
                valid = false;
            }

            return valid;
        }

        private void tbName_TextChanged(object sender, EventArgs e)
        {
            // Same rule as Activate: only Cancel is offered while the trimmed name is empty.
            this.Host.SetButtonStates(string.IsNullOrEmpty(this.tbName.Text.Trim()) ? ButtonConfiguration.Cancel : ButtonConfiguration.NOBackNextCancel);
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The full tail is rebuilt on every change, so switching away from LIST removes the
            // list page again.
            List<WizardPageBase> newPages = new List<WizardPageBase>();

            if (this.cbDataType.SelectedValue.Equals(AttributeDataType.LIST))
                newPages.Add(new AttributeManageListPage());

            newPages.Add(new AttributeCreateDisplay());

            this.Host.WizardController.SetSubsequentPages(newPages);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AttributeCreateBasics));
            this.tbName = new TextBox();
            this.label2 = new Label();
            this.label3 = new Label();
            this.cbDataType = new ComboBox();
            this.cReportDependent = new CheckBox();
            this.lblNameValidationError = new Label();
            this.SuspendLayout();

            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            this.tbName.TextChanged += new EventHandler(this.tbName_TextChanged);

            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";

            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";

            this.cbDataType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbDataType.FormattingEnabled = true;
            resources.ApplyResources(this.cbDataType, "cbDataType");
            this.cbDataType.Name = "cbDataType";
            this.cbDataType.SelectedIndexChanged += new EventHandler(this.comboBox1_SelectedIndexChanged);

            resources.ApplyResources(this.cReportDependent, "cReportDependent");
            this.cReportDependent.Name = "cReportDependent";
            this.cReportDependent.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.lblNameValidationError, "lblNameValidationError");
            this.lblNameValidationError.Name = "lblNameValidationError";

            this.Controls.Add(this.lblNameValidationError);
            this.Controls.Add(this.cReportDependent);
            this.Controls.Add(this.cbDataType);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbName);
            this.Name = "AttributeCreateBasics";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
