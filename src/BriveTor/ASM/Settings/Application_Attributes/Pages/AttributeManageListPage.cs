using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.WizardFramework.Classes;

namespace BriveTor.ASM.Settings.Application_Attributes.Pages
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using BriveTor.ASM.Facades;

    /// <summary>
    /// The page of the attribute wizard for an attribute of the List type: the values it takes come from one
    /// of the attribute lists, or from a new list named here with its values (one a line, in their order).
    /// </summary>
    internal class AttributeManageListPage : WizardPageBase
    {
        public AttributeManageListPage()
            : base("Attribute list", "Which values can the attribute take?", global::BriveTor.ASM.Properties.Resources.What_are_application_attributes, global::BriveTor.ASM.Common.UIHelper.HelpMapping.ApplicationAttributes)
        {
            InitializeComponent();
        }

        public override ButtonConfiguration InitialButtonConfiguration
        {
            get { return ButtonConfiguration.BackNextCancel; }
        }

        public override void Activate()
        {
            AttributeData data = Data as AttributeData;
            // Lists are fetched only while the box is empty. Back then Next keeps the choice, but
            // with no lists the fetch repeats each time.
            if (cbLists.Items.Count == 0)
            {
                // A null result counts as no lists, so FetchedLists is never null for the name
                // check in OnNext.
                data.FetchedLists = ApplicationFacade.GetAttributeLists() ?? new List<AttributeList>();
                cbLists.Items.AddRange(data.FetchedLists.ToArray());
                // With no lists, only a new list can be chosen.
                rbExisting.Enabled = cbLists.Enabled = data.FetchedLists.Any();
                rbExisting.Checked = data.FetchedLists.Any();
                rbNew.Checked = !rbExisting.Checked;
                if (cbLists.Items.Count > 0)
                    cbLists.SelectedIndex = 0;
            }
            base.Activate();
        }

        public override bool OnNext()
        {
            AttributeData data = Data as AttributeData;
            lblError.Text = string.Empty;
            if (rbExisting.Checked)
            {
                if (cbLists.SelectedItem == null)
                {
                    lblError.Text = "Error: Select a list.";
                    return false;
                }
                // Choosing an existing list clears the new-list flag, so a list entered earlier is
                // not created.
                data.UseExistingList = true;
                data.CreateNewListToBeCreated = false;
                data.SelectedExistingList = (AttributeList)cbLists.SelectedItem;
                return base.OnNext();
            }

            string name = tbListName.Text.Trim();
            // Blank lines are dropped and duplicates after trimming collapse, compared
            // case-sensitively, with the first order kept.
            List<string> values = tbValues.Lines.Select(line => line.Trim()).Where(line => line.Length > 0).Distinct().ToList();
            // The name must differ, ignoring case, from every fetched list.
            if (name.Length == 0 || data.FetchedLists.Any(list => string.Equals(list.Name, name, StringComparison.OrdinalIgnoreCase)))
            {
                lblError.Text = "Error: Enter a name that no other list has.";
                return false;
            }
            if (values.Count == 0)
            {
                lblError.Text = "Error: Enter the values of the list.";
                return false;
            }
            data.UseExistingList = false;
            data.CreateNewListToBeCreated = true;
            // -1: no id until the list is saved.
            data.NewAttributeList = new AttributeList { Name = name, Description = string.Empty, PicklistID = -1 };
            // Order is the position after filtering: "High", "", "Low" gives High 0 and Low 1.
            data.itemsInList = values.Select((value, order) => new AttributeListValue { PickvalueID = -1, Value = value, Order = order }).ToList();
            return base.OnNext();
        }

        /// <summary>
        /// Handles both radio buttons, so only the chosen option's fields are enabled.
        /// </summary>
        private void rb_CheckedChanged(object sender, EventArgs e)
        {
            cbLists.Enabled = rbExisting.Checked;
            tbListName.Enabled = tbValues.Enabled = rbNew.Checked;
        }

        private RadioButton rbExisting;
        private ComboBox cbLists;
        private RadioButton rbNew;
        private Label lblListName;
        private TextBox tbListName;
        private Label lblValues;
        private TextBox tbValues;
        private Label lblError;

        private void InitializeComponent()
        {
            this.rbExisting = new RadioButton();
            this.cbLists = new ComboBox();
            this.rbNew = new RadioButton();
            this.lblListName = new Label();
            this.tbListName = new TextBox();
            this.lblValues = new Label();
            this.tbValues = new TextBox();
            this.lblError = new Label();
            this.SuspendLayout();
            // 
            // rbExisting
            // 
            this.rbExisting.AutoSize = true;
            this.rbExisting.Location = new Point(20, 20);
            this.rbExisting.Name = "rbExisting";
            this.rbExisting.Text = "Use an existing list";
            this.rbExisting.CheckedChanged += new EventHandler(this.rb_CheckedChanged);
            // 
            // cbLists
            // 
            this.cbLists.DisplayMember = "Name";
            this.cbLists.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbLists.Location = new Point(40, 44);
            this.cbLists.Name = "cbLists";
            this.cbLists.Size = new Size(300, 21);
            // 
            // rbNew
            // 
            this.rbNew.AutoSize = true;
            this.rbNew.Location = new Point(20, 80);
            this.rbNew.Name = "rbNew";
            this.rbNew.Text = "Create a new list";
            this.rbNew.CheckedChanged += new EventHandler(this.rb_CheckedChanged);
            // 
            // lblListName
            // 
            this.lblListName.AutoSize = true;
            this.lblListName.Location = new Point(40, 107);
            this.lblListName.Name = "lblListName";
            this.lblListName.Text = "Name";
            // 
            // tbListName
            // 
            this.tbListName.Location = new Point(120, 104);
            this.tbListName.Name = "tbListName";
            this.tbListName.Size = new Size(220, 20);
            // 
            // lblValues
            // 
            this.lblValues.AutoSize = true;
            this.lblValues.Location = new Point(40, 133);
            this.lblValues.Name = "lblValues";
            this.lblValues.Text = "Values (one a line)";
            // 
            // tbValues
            // 
            this.tbValues.AcceptsReturn = true;
            this.tbValues.Location = new Point(120, 130);
            this.tbValues.Multiline = true;
            this.tbValues.Name = "tbValues";
            this.tbValues.ScrollBars = ScrollBars.Vertical;
            this.tbValues.Size = new Size(220, 120);
            // 
            // lblError
            // 
            this.lblError.AutoSize = true;
            this.lblError.ForeColor = Color.Red;
            this.lblError.Location = new Point(20, 262);
            this.lblError.Name = "lblError";
            // 
            // AttributeManageListPage
            // 
            this.Controls.Add(this.rbExisting);
            this.Controls.Add(this.cbLists);
            this.Controls.Add(this.rbNew);
            this.Controls.Add(this.lblListName);
            this.Controls.Add(this.tbListName);
            this.Controls.Add(this.lblValues);
            this.Controls.Add(this.tbValues);
            this.Controls.Add(this.lblError);
            this.Name = "AttributeManageListPage";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
