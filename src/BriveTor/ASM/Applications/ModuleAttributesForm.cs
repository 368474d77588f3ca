using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Applications.Controls;
using BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Applications
{
    /// <summary>
    /// Edits the values of a module dependant attribute, one value per licensed rule module,
    /// with a first row that sets the same value for all modules
    /// </summary>
    public partial class ModuleAttributesForm : Form
    {
        #region Fields
        /// <summary>
        /// Unique identifier of the injected row that sets the value of all modules
        /// </summary>
        public const string SETALL_UNIQUE_ID = "static_set_all_modules";

        /// <summary>
        /// Raised with ReturnValues every time the form closes, whether or not OK was pressed.
        /// </summary>
        public delegate void ModulePropertiesFormClosedEventHandler(List<AttributeValue> attributeValues);
        public event ModulePropertiesFormClosedEventHandler ModulePropertiesFormClosed;

        private readonly SingleAttribute _attribute;

        private readonly AttributeControl _setAllControl;

        private readonly List<AttributeControl> _moduleControls = new List<AttributeControl>();
        #endregion

        #region Initiation
        public ModuleAttributesForm(SingleAttribute attribute, List<AttributeListValue> pickListValues, List<RuleModule> ruleModules)
        {
            InitializeComponent();
            _attribute = attribute;
            Text = attribute.Name;

            foreach (var ruleModule in ruleModules)
            {
                // ModuleId ties each row to its module. SetValue matches on it and ReturnValues
                // reads it.
                var control = new AttributeControl(ModuleAttribute(attribute.Name, ruleModule.Name), pickListValues) { Height = 30, Dock = DockStyle.Top, ModuleId = ruleModule.Id };
                _moduleControls.Add(control);
                pContainer.Controls.Add(control);
                // With DockStyle.Top, bringing each new row to the front stacks the rows top to
                // bottom in the order of ruleModules.
                control.BringToFront();
            }

            // Locked attributes get no set-all row, so _setAllControl stays null and no set-all
            // events occur.
            if (attribute.Locked)
                return;

            // The reserved identifier keeps this row's values out of
            // PropertiesForm.AttributeValues.
            _setAllControl = new AttributeControl(ModuleAttribute(SETALL_UNIQUE_ID, Properties.Resources.All_modules), pickListValues) { Height = 30, Dock = DockStyle.Top };
            _setAllControl.SetCheckedVisible(false);
            _setAllControl.ValueChanged += SetAllControlOnValueChanged;
            pContainer.Controls.Add(_setAllControl);
            // SendToBack docks this row first, which places it above all module rows.
            _setAllControl.SendToBack();
        }

        /// <summary>
        /// The definition of one row: the attribute's own type and lock, under the module's name
        /// </summary>
        private SingleAttribute ModuleAttribute(string uniqueIdentifier, string name)
        {
            return new SingleAttribute
                       {
                           AttributeID = _attribute.AttributeID,
                           UniqueIdentifier = uniqueIdentifier,
                           Name = name,
                           Datatype = _attribute.Datatype,
                           PickListId = _attribute.PickListId,
                           Locked = _attribute.Locked,
                           ModuleDependant = false
                       };
        }
        #endregion

        #region Properties
        public string UniqueIdentifier
        {
            get { return _attribute.UniqueIdentifier; }
        }

        /// <summary>
        /// The values of the modules whose value was set
        /// </summary>
        public List<AttributeValue> ReturnValues
        {
            get
            {
                var values = new List<AttributeValue>();
                foreach (var control in _moduleControls)
                {
                    foreach (var value in control.ReturnValues)
                    {
                        // Rows were built with the attribute name, or the set-all token, as
                        // identifier. Each value is therefore restamped with the real identifier
                        // and marked module dependant.
                        value.UniqueIdentifier = _attribute.UniqueIdentifier;
                        value.ModuleDependant = true;
                        values.Add(value);
                    }
                }
                return values;
            }
        }
        #endregion

        #region Loading
        public void SetValue(AttributeValue attributeValue, bool fromImport)
        {
            // Values for modules that have no row (not licensed) are dropped.
            var control = _moduleControls.FirstOrDefault(o => o.ModuleId.Equals(attributeValue.ModuleID));
            if (control != null)
                control.SetValue(attributeValue.ModuleID, attributeValue.TextValue, attributeValue.FloatValue, attributeValue.BoolValue,
                                 attributeValue.PickValueId, attributeValue.DateValue, attributeValue.RagValue, fromImport);
        }

        public void ClearValues()
        {
            foreach (var control in _moduleControls)
            {
                // Only module rows are cleared. The set-all row keeps its last value.
                control.ClearValue();
            }
        }
        #endregion

        #region Control events
        private void SetAllControlOnValueChanged(AttributeControl control, SingleAttribute attribute, AttributeValue value)
        {
            foreach (var moduleControl in _moduleControls)
            {
                // Overwrites every module row and passes true as the import flag, the same way
                // PropertiesForm loads imported values.
                moduleControl.SetValue(moduleControl.ModuleId, value.TextValue, value.FloatValue, value.BoolValue,
                                       value.PickValueId, value.DateValue, value.RagValue, true);
            }
        }

        private void ModuleAttributesForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (ModulePropertiesFormClosed != null)
                ModulePropertiesFormClosed(ReturnValues);
        }
        #endregion
    }
}
