/*
 * Dialog for creating or editing one attribute value of an application, built up in editValue. The
 * constructor runs Initialize to load attribute definitions and licensed modules and to fill in
 * the title texts. It then fills both drop-downs and, in Edit mode, selects the existing
 * attribute. Choosing an attribute type swaps a type-specific editor into the Value row, and each
 * editor writes its input straight back into editValue. The action button validates the choices,
 * stamps the application Id and sets DialogResult, which the FormClosing handler uses to decide
 * whether the window may close.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Profiles;
using Application = BriveTor.ASM.Common.WebServices.Application;

#endregion

namespace BriveTor.ASM.Applications.Controls
{
    public partial class EditAddApplicationAttribute : BriveTor.ASM.Common.Controls.BannerForm
    {
        /// <summary>
        /// Create starts from a fresh value; Edit locks the type drop-down and preloads the editor
        /// from the value passed in.
        /// </summary>
        public enum Mode
        {
            Create,
            Edit
        }

        #region Enforce User Input

        /// <summary>
        /// Initialize can override the requested mode: a null value always ends up as Create.
        /// </summary>
        public Mode FormMode { get; set; }

        List<AttributeValue> _fetched_values = new List<AttributeValue>();
        /// <summary>
        /// Definitions offered in the type drop-down; names are matched back to definitions with
        /// Single, so each name must occur only once.
        /// </summary>
        List<SingleAttribute> _fetched_attribute_defs = new List<SingleAttribute>();
        Dictionary<string, Object> _cache = new Dictionary<string, object>();
        Application app;
        List<RuleModule> _licensedModules;
        /// <summary>
        /// The value being built or edited; when the caller passes one, that same instance is
        /// changed in place by the type handler and the editor controls.
        /// </summary>
        AttributeValue editValue = new AttributeValue();

        #endregion

        #region Consructors

        public EditAddApplicationAttribute(Mode FormMode, Application app, List<SingleAttribute> fetched_attrs,
            AttributeValue av)
        {
            InitializeComponent();
            // Initialize has to run before PopulateMembers, because the drop-downs are filled from
            // the lists it loads.
            Initialize(FormMode, app, fetched_attrs, av);
            PopulateMembers();
            // This tests the constructor parameter, not the property; when av was null, Initialize
            // has already switched the property to Create, so the helper's own mode check makes
            // the call do nothing.
            if (FormMode == Mode.Edit) UpdateControlsIfExistingAttributeAvailable();
            else SetReasonableDefaults();
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Setting SelectedItem here fires the type handler hooked in PopulateMembers, which builds
        /// the value editor and, since the mode is Edit, loads the stored value into it; that
        /// handler then overwrites the data-type label with the definition's type.
        /// </summary>
        void UpdateControlsIfExistingAttributeAvailable()
        {
            if (FormMode == Mode.Edit && editValue != null)
            {
                attrTypeComboBox.Enabled = false;
                lblAttrdatatype.Enabled = false;
                lblAttrdatatype.Text = editValue.DataType.ToString();
                attrTypeComboBox.SelectedItem = editValue.Name;
                if (editValue.ModuleDependant)
                {
                    // Selecting the module whose Id matches the stored ModuleID fires the module
                    // handler, which writes the same Id back into editValue.
                    attrModuleComboBox.SelectedItem =
                        (from item in _licensedModules
                            where item.Id == editValue.ModuleID.GetValueOrDefault() && editValue.ModuleID != null
                            select item).Single().Name;
                    if (attrModuleComboBox.SelectedItem == null)
                        throw new Exception(string.Format(
                            "Unable to locate a licensed report {0} for this attribute ", editValue.ModuleID));
                }
            }
        }

        /// <summary>
        /// The handlers are attached only after the lists are filled, so filling them raises no
        /// selection events.
        /// </summary>
        void PopulateMembers()
        {
            PopulateDropdownBoxes();
            attrModuleComboBox.Items.Add(new object());
            // Required to enable a control when the module dependant checkbox has been checked/unchecked.
            attrTypeComboBox.SelectedIndexChanged += attrTypeComboBox_SelectedIndexChanged;
            attrModuleComboBox.SelectedIndexChanged += attrModuleComboBox_SelectedIndexChanged;
        }

        void PopulateDropdownBoxes()
        {
            try
            {
                attrTypeComboBox.Items.AddRange((from item in _fetched_attribute_defs select item.Name).ToArray());
                attrModuleComboBox.Items.AddRange((from item in _licensedModules select item.Name).ToArray());
            }
            catch (Exception e)
            {
                throw new Exception("Problem setting values in controls in form. Has this form been initialised?", e);
            }
        }

        /// <summary>
        /// DialogResult starts as Cancel, so closing the window before OK is allowed by the
        /// FormClosing handler. The mode text is taken before the null check, so an Edit request
        /// with a null value still shows Edit in the titles while the form runs in Create mode.
        /// </summary>
        void Initialize(Mode FormMode, Application app, List<SingleAttribute> fetched_attrs, AttributeValue av)
        {
            this.FormMode = FormMode;
            string mode = FormMode.ToString();
            actionBtn.Text = "OK";
            this.app = app;
            editValue = av;
            DialogResult = DialogResult.Cancel;
            GetCheckAttributeDefinitions(fetched_attrs);
            UpdateFormText(app, mode);
            GetCheckRuleModules();

            if (av == null)
            {
                editValue = av = new AttributeValue();
                this.FormMode = Mode.Create;
            }
        }

        void SetReasonableDefaults()
        {
        }

        /// <summary>
        /// Uses the caller's definitions when there are any; a null or empty list falls back to
        /// ApplicationFacade, and an empty result from that stops construction with an exception.
        /// </summary>
        void GetCheckAttributeDefinitions(List<SingleAttribute> fetched_attrs)
        {
            try
            {
                _fetched_attribute_defs = fetched_attrs;
                if (_fetched_attribute_defs == null || _fetched_attribute_defs.Count == 0)
                {
                    _fetched_attribute_defs = ApplicationFacade.GetAllAttributes();
                }
                if (_fetched_attribute_defs.Count == 0)
                {
                    throw new Exception("Unable to retrieve list of attributes in the system");
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Prefers the modules cached in the user session and calls ModuleFacade only when that
        /// cache is null; an empty list, cached or fetched, throws.
        /// </summary>
        void GetCheckRuleModules()
        {
            try
            {
                _licensedModules = UserProfile.Instance.SessionData.LicensedModules;
                if (_licensedModules == null)
                {
                    _licensedModules = ModuleFacade.GetLicensedModules();
                }

                if (_licensedModules.Count == 0)
                {
                    throw new Exception("Unable to obtain list of licensed rule modules");
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Fills the designer placeholders: with mode Create and product name Payroll, the heading
        /// "{0} Attribute for {1}" becomes "Create Attribute for Payroll" and the title becomes
        /// "Create Application Attribute".
        /// </summary>
        void UpdateFormText(Application app, string formModeText)
        {
            try
            {
                heading.Text = string.Format(heading.Text, formModeText, app.ProductName);
                Text = string.Format(Text, formModeText);
            }
            catch (Exception e)
            {
                throw new Exception("Error updating form text, have the original strnig replaceables been removed?", e);
            }
        }

        /// <summary>
        /// Replaces whatever occupies column 1, row 3 (the Value row) with the new editor, so
        /// switching attribute types repeatedly does not stack editors in that cell.
        /// </summary>
        void ReintroduceNewControl(Control control)
        {
            try
            {
                table.Controls.Remove(table.GetControlFromPosition(1, 3));
                table.Controls.Add(control, 1, 3);
            }
            catch (Exception e)
            {
                throw new Exception(
                    string.Format("Problem trying to replace control value based on type {0}",
                        control, GetType()), e);
            }
        }

        void PositionControlInTable(Control control)
        {
            control.Dock = DockStyle.Fill;
            control.Anchor = AnchorStyles.Top | AnchorStyles.Left;
        }

        #endregion

        /// <summary>
        /// Maps the chosen module name back to its Id; Single throws unless exactly one licensed
        /// module carries that name.
        /// </summary>
        private void attrModuleComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            editValue.ModuleID = (from item in _licensedModules
                where item.Name == attrModuleComboBox.SelectedItem.ToString()
                select item).Single().Id;
        }

        /// <summary>
        /// Finds the definition for the chosen name, enables the module drop-down only for
        /// module-dependant attributes, copies the definition's flags and name into editValue, then
        /// builds the editor that matches the data type.
        /// </summary>
        private void attrTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            var selected = (from item in _fetched_attribute_defs
                where item.Name.Equals(attrTypeComboBox.SelectedItem.ToString())
                select item).Single();
            if (selected == null) throw new Exception("Cannot find selected attribute in the system.");

            lblAttrdatatype.Text = selected.Datatype.ToString();
            if (selected.ModuleDependant)
            {
                attrModuleComboBox.Enabled = true;
            }
            else
            {
                attrModuleComboBox.Enabled = false;
            }
            editValue.ModuleDependant = selected.ModuleDependant;
            editValue.UniqueIdentifier = selected.UniqueIdentifier;
            editValue.Locked = selected.Locked;
            editValue.ShowInApplist = selected.ShowInApplist;
            editValue.Name = selected.Name;
            editValue.ShowInIssuesActions = selected.ShowInIssuesActions;
            editValue.ShowInOverview = selected.ShowInOverview;
            editValue.ShowInRemediation = selected.ShowInRemediation;

            try
            {
                // Each editor's change handler is attached before its Edit-mode value is set, so
                // loading the stored value also writes it back into editValue. A data type not
                // listed here leaves the previous editor in place.
                switch (selected.Datatype)
                {
                    case AttributeDataType.FLOAT:
                        NumericUpDown upDown = new NumericUpDown();
                        // The range is the Int32 bounds; a null stored float shows as 0, and one
                        // outside these bounds makes the Value assignment throw, which the catch
                        // below wraps.
                        upDown.Maximum = System.Int32.MaxValue;
                        upDown.Minimum = System.Int32.MinValue;
                        upDown.ValueChanged += upDown_ValueChanged;
                        ReintroduceNewControl(upDown);
                        if (FormMode == Mode.Edit)
                            upDown.Value = Convert.ToDecimal(editValue.FloatValue.GetValueOrDefault());
                        PositionControlInTable(upDown);
                        break;
                    case AttributeDataType.STRING:
                        TextBox tb = new TextBox();
                        // The text reaches editValue only when the box loses focus, not on every
                        // keystroke.
                        tb.LostFocus += tb_LostFocus;
                        ReintroduceNewControl(tb);
                        if (FormMode == Mode.Edit) tb.Text = editValue.TextValue;
                        PositionControlInTable(tb);
                        break;
                    case AttributeDataType.DATE:
                        DateTimePicker picker = new DateTimePicker();
                        picker.ValueChanged += picker_ValueChanged;
                        ReintroduceNewControl(picker);
                        if (FormMode == Mode.Edit) picker.Value = editValue.DateValue;
                        PositionControlInTable(picker);
                        break;
                    case AttributeDataType.BOOLEAN:
                        CheckBox cb = new CheckBox();
                        cb.CheckStateChanged += cb_CheckStateChanged;
                        ReintroduceNewControl(cb);
                        if (FormMode == Mode.Edit) cb.Checked = editValue.BoolValue.GetValueOrDefault();
                        PositionControlInTable(cb);
                        break;
                }
            }
            catch (Exception e2)
            {
                throw new Exception("There was an error creating the edit controls.", e2);
            }

            table.Refresh();
            Refresh();
        }

        /// <summary>
        /// This and the three handlers below keep editValue in step with whichever editor is
        /// current; the sender is the editor that raised the event.
        /// </summary>
        void upDown_ValueChanged(object sender, EventArgs e)
        {
            editValue.FloatValue = Convert.ToDouble((sender as NumericUpDown).Value);
        }

        void cb_CheckStateChanged(object sender, EventArgs e)
        {
            editValue.BoolValue = (sender as CheckBox).Checked;
        }

        void picker_ValueChanged(object sender, EventArgs e)
        {
            editValue.DateValue = (sender as DateTimePicker).Value;
        }

        void tb_LostFocus(object sender, EventArgs e)
        {
            editValue.TextValue = (sender as TextBox).Text;
        }

        /// <summary>
        /// Every problem is collected before reporting: no type chosen, or a module-dependant type
        /// with no module chosen. Setting DialogResult to Abort makes FormClosing refuse the close,
        /// so the dialog stays open for correction; a valid form is stamped and closed.
        /// </summary>
        private void actionBtn_Click(object sender, EventArgs e)
        {
            var validationErrors = new List<string>();

            if (attrTypeComboBox.SelectedIndex == -1)
            {
                validationErrors.Add("You need to select a attribute type");
            }
            else
            {
                var selectedVal =
                    _fetched_attribute_defs.Single(item => item.Name.Equals(attrTypeComboBox.SelectedItem.ToString()));
                if (selectedVal.ModuleDependant &&
                    attrModuleComboBox.SelectedIndex == -1)
                {
                    validationErrors.Add("You need to specify a report for this attribute to show up in");
                }
            }
            if (validationErrors.Count > 0)
            {
                MessageBox.Show(string.Join(Environment.NewLine, validationErrors.ToArray()));
                DialogResult = DialogResult.Abort;
                return;
            }
            SaveOrUpdate();
            Close();
        }

        /// <summary>
        /// Only stamps the owning application's Id onto the value and marks the result OK, which
        /// FormClosing then lets through.
        /// </summary>
        void SaveOrUpdate()
        {
            editValue.StickyApplicationID = app.Id;
            DialogResult = DialogResult.OK;
        }

        void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Closing is allowed for OK and Cancel and refused for any other result, such as Abort
        /// after a failed validation.
        /// </summary>
        void EditAddApplicationAttribute_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
            {
                if (DialogResult == DialogResult.Cancel)
                {
                    e.Cancel = false;
                }
                else
                {
                    e.Cancel = true;
                }
            }
        }
    }
}
