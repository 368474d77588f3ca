using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Controls.InnerControls;
using BriveTor.ASM.Properties;

namespace BriveTor.ASM.Applications.Controls
{
    public partial class AttributeControl
    {
        private System.Windows.Forms.TextBox textValueControl;
        private System.Windows.Forms.NumericUpDown numberValueControl;
        private System.Windows.Forms.DateTimePicker dateValueControl;
        private System.Windows.Forms.ComboBox boolValueControl;
        private System.Windows.Forms.ComboBox listValueControl;
        private System.Windows.Forms.ComboBox RAGValueControl;
        private readonly System.Windows.Forms.Button moduleValuesControl;
        private ModuleAttributesForm _modulesForm;
        
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lTitle;
        private readonly SingleAttribute _attributeDefinition;
        private readonly List<AttributeListValue> _pickListValues;
        private System.Windows.Forms.CheckBox multicheck;
        private readonly List<KeyValuePair<string, int>> rags = new List<KeyValuePair<string, int>>
            {
                new KeyValuePair<string, int>(String.Empty , -1), 
                new KeyValuePair<string, int>("Unknown", 150), 
                new KeyValuePair<string, int>("Green", 400), 
                new KeyValuePair<string, int>("Amber", 6000), 
                new KeyValuePair<string, int>("Red", 11600), 
            };

        private System.Windows.Forms.Panel _panel1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel pContainer;

        public delegate void ValueChangedEventHandler(AttributeControl control, SingleAttribute attribute, AttributeValue value);
        public event ValueChangedEventHandler ValueChanged;

        public delegate void CheckedChangedEventHandler(bool checked_status);
        public event CheckedChangedEventHandler CheckedChanged;

        public bool IsSystem
        {
            get { return _attributeDefinition.IsSystem; }
        }

        public int? ModuleId { get; set; }

        public bool ModuleDependant
        {
            get { return _attributeDefinition.ModuleDependant; }
        }

        public string UniqueIdentifier
        {
            get { return _attributeDefinition.UniqueIdentifier; }
        }

        private AttributeControl()
        {
            InitializeComponent();
        }

        public AttributeControl(SingleAttribute attributeDefinition, List<AttributeListValue> pickListValues)
        {
            InitializeComponent();

            _pickListValues = pickListValues;
            multicheck.CheckedChanged += delegate(object sender, EventArgs args)
                                             {
                                                 if (CheckedChanged != null)
                                                     CheckedChanged((sender as CheckBox).Checked);
                                             };

            if (pickListValues != null && (!pickListValues.Any() || pickListValues.First().PickvalueID != -1))
            {
                pickListValues.Insert(0,
                                      new AttributeListValue {Value = String.Empty, PickvalueID = -1});
                pickListValues = pickListValues.OrderBy(item => item.Order).ToList();
            }

            _attributeDefinition = attributeDefinition;
            lTitle.Text = _attributeDefinition.Name;
            if(_attributeDefinition.UniqueIdentifier == ModuleAttributesForm.SETALL_UNIQUE_ID)
            {
                lTitle.Font = new System.Drawing.Font(lTitle.Font, System.Drawing.FontStyle.Bold);
            }
            multicheck.Visible = !_attributeDefinition.Locked;

            if (_attributeDefinition.ModuleDependant)
            {
                moduleValuesControl = new Button
                                          {
                                              Text = Resources.Reports___,
                                              Dock = DockStyle.Left,
                                              Margin = new Padding(5),
                                              AutoSize = true,
                                              Size = new System.Drawing.Size(75, 30),
                                              Image = Images.edit,
                                              ImageAlign = System.Drawing.ContentAlignment.MiddleLeft,
                                              TextImageRelation = TextImageRelation.ImageBeforeText
                                          };
                moduleValuesControl.Click += delegate(object sender, EventArgs args)
                                                 {
                                                     multicheck.Checked = true;
                                                     if (CheckedChanged != null)
                                                         CheckedChanged(multicheck.Checked);
                                                     _modulesForm.ShowDialog();
                                                 };
                pContainer.Controls.Add(moduleValuesControl);
                return;
            }

            switch (_attributeDefinition.Datatype)
            {
                case AttributeDataType.STRING:
                    CreateTextControl();
                    break;
                case AttributeDataType.FLOAT:
                    CreateNumberValueControl();
                    break;
                case AttributeDataType.DATE:
                    CreateDateControl(attributeDefinition);
                    break;
                case AttributeDataType.BOOLEAN:
                    CreateBoolControl();
                    break;
                case AttributeDataType.LIST:
                    CreateListControl(pickListValues);
                    break;
                case AttributeDataType.RAG:
                    CreateRAGControl();
                    break;
            }
        }

        private void CreateRAGControl()
        {
            rags.Sort((val1, val2) => val1.Value.CompareTo(val2.Value));
            RAGValueControl = new ComboBox
            {
                Dock = DockStyle.Fill,
                DropDownStyle = ComboBoxStyle.DropDownList,
                Enabled = !_attributeDefinition.Locked,
                DataSource = new BindingSource(rags, null),
                DisplayMember = "Key",
                ValueMember = "Value",
                DrawMode = DrawMode.OwnerDrawFixed
            };
            RAGValueControl.SelectedIndexChanged += delegate
                                                        {
                                                            multicheck.Checked = true;
                                                            RaiseChangeEvents();
                                                        };

            RAGValueControl.DrawItem += delegate(object sender, DrawItemEventArgs e)
            {
                if (e.Index < 0)
                {
                    e.DrawBackground();
                    return;
                }
                var rag = rags.ElementAt(e.Index);
                var value = rag.Value;
                var key = rag.Key;
                System.Drawing.Image image = null;
                
                e.DrawBackground();
                e.DrawFocusRectangle();

                if (value == 0 || value == 400)
                {
                    image = Images.rag_0;
                }
                else if (value == 5 || value == 6000)
                {
                    image = Images.rag_5;
                }
                else if (value == 10 || value == 11600)
                {
                    image = Images.rag_10;
                }
                else if (value == 150)
                {
                    image = Images.rag_99;
                }
                else if (value == 99 || value == -1)
                {
                    image = new System.Drawing.Bitmap(14, 14);
                }

                if (image == null)
                {
                    throw new Exception("Unable to retrive image for RAG value");
                }

                e.Graphics.DrawImage(image.GetThumbnailImage(14, 14, null, IntPtr.Zero), new System.Drawing.Point(e.Bounds.X, e.Bounds.Y));
                e.Graphics.DrawString(key,
                                      e.Font,
                                      new System.Drawing.SolidBrush(e.ForeColor),
                                      e.Bounds.Left + Images.rag_0.Width,
                                      e.Bounds.Top + 2);

                e.DrawFocusRectangle();
            };

            pContainer.Controls.Add(RAGValueControl);

        }

        private void CreateListControl(List<AttributeListValue> pickListValues)
        {
            listValueControl = new ComboBox
            {
                Dock = DockStyle.Fill,
                DropDownStyle = ComboBoxStyle.DropDownList,
                Enabled = !_attributeDefinition.Locked,
                DataSource = new BindingSource(pickListValues, null),
                DisplayMember = "Value",
                ValueMember = "PickValueID"
            };
            listValueControl.SelectedIndexChanged += delegate
                                                         {
                                                             multicheck.Checked = true;
                                                             RaiseChangeEvents();
                                                         };
            pContainer.Controls.Add(listValueControl);
        }

        private void CreateBoolControl()
        {
            boolValueControl = new ComboBox
                {
                    DropDownStyle = ComboBoxStyle.DropDownList,
                    Dock = DockStyle.Left,
                    Size = new System.Drawing.Size(75, 0),
                    Enabled = !_attributeDefinition.Locked
                };
            var boolValues = new Dictionary<bool, string>
                    {
                        {false, Resources.No},
                        {true, Resources.Yes}
                    };
            boolValueControl.DataSource = new BindingSource(boolValues, null);
            boolValueControl.DisplayMember = "Value";
            boolValueControl.ValueMember = "Key";
            boolValueControl.SelectedIndexChanged += delegate
                                                         {
                                                             multicheck.Checked = true;
                                                             RaiseChangeEvents();
                                                         };
            pContainer.Controls.Add(boolValueControl);
        }

        private void CreateDateControl(SingleAttribute attributeDefinition)
        {
            dateValueControl = new DateTimePicker
                                   {
                                       Dock = DockStyle.Left,
                                       Format = DateTimePickerFormat.Custom,
                                       Enabled = !_attributeDefinition.Locked,
                                       Width = 100
                                   };
            dateValueControl.DropDown += delegate
                                             {
                                                 if (dateValueControl.Value == dateValueControl.MinDate)
                                                 {
                                                     dateValueControl.Value = DateTime.Now;
                                                 }
                                             };
            dateValueControl.ValueChanged += delegate
                                                 {
                                                     if (dateValueControl.Value == dateValueControl.MinDate)
                                                     {
                                                         dateValueControl.CustomFormat = String.Format(" ");
                                                         return;
                                                     }
                                                     multicheck.Checked = true;
                                                     var isAnalyzedDate = attributeDefinition.UniqueIdentifier.Equals("analyzed_date");
                                                     if (isAnalyzedDate)
                                                     {
                                                         dateValueControl.CustomFormat = String.Format("{0} {1}", CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern, CultureInfo.CurrentUICulture.DateTimeFormat.ShortTimePattern);
                                                     }
                                                     else
                                                     {
                                                         dateValueControl.CustomFormat = String.Format("{0}", CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern);
                                                     }


                                                     RaiseChangeEvents();
                                                 };
            pContainer.Controls.Add(dateValueControl);
        }

        private void CreateNumberValueControl()
        {
            numberValueControl = new AttributeNumericUpDown
            {
                Dock = DockStyle.Left,
                Size = new System.Drawing.Size(100, 10),
                ReadOnly = _attributeDefinition.Locked,
                Maximum = 2147483647,
                Minimum = -2147483648,
                DecimalPlaces = 1,
                Increment = (decimal) 0.1,    
            };
            numberValueControl.TextChanged += delegate
                                                  {
                                                      multicheck.Checked = true;
                                                      RaiseChangeEvents();
                                                  };
            pContainer.Controls.Add(numberValueControl);
        }

        private void CreateTextControl()
        {
            textValueControl = new System.Windows.Forms.TextBox
                                   {
                                       Dock = DockStyle.Fill,
                                       ReadOnly = _attributeDefinition.Locked
                                   };
            textValueControl.TextChanged += delegate
                                                {
                                                    multicheck.Checked = true;
                                                    RaiseChangeEvents();
                                                };
            pContainer.Controls.Add(textValueControl);
        }

        private void RaiseChangeEvents()
        {
            if (CheckedChanged != null)
                CheckedChanged(multicheck.Checked);

            if (ValueChanged != null)
                ValueChanged(this, _attributeDefinition, MakeAttributeValueObject());
        }

        /// <summary>
        /// Sets the parent form to be used
        /// </summary>
        /// <param name="modulesForm"></param>
        public void SetModuleForm(ModuleAttributesForm modulesForm)
        {
            _modulesForm = modulesForm;
        }

        public void AddModulePreview(AttributeValue value, System.Drawing.Image image)
        {
            if (value.ModuleDependant && value.ModuleID == null)
                throw new Exception(Common.Properties.Resources.Module_dependent_attribute_value_found_without_a_module_);

            var button = new Label
                             {
                                 Image = image,
                                 Dock = DockStyle.Right,
                                 Size = new System.Drawing.Size(24, 24),
                                 Name = value.ModuleID.ToString()
                             };

            if (PropertiesForm._ruleModuleNames == null)
                throw new Exception(Common.Properties.Resources.Expected_the_list_of_report_names_to_be_populated);

            var moduleName = PropertiesForm._ruleModuleNames[value.ModuleID.Value];
            string prefix = moduleName + ": ";
            if (!String.IsNullOrEmpty(SetTooltip(value, button, prefix)))
            {
                if (!pContainer.Controls.ContainsKey(value.ModuleID.ToString()))
                {
                    pContainer.Controls.Add(button);
                }
                else
                {
                    pContainer.Controls.RemoveByKey(value.ModuleID.ToString());
                    pContainer.Controls.Add(button);
                }
            }
            else
            {
                pContainer.Controls.RemoveByKey(value.ModuleID.ToString());
            }
        }

        private string SetTooltip(AttributeValue value, Label label, string prefix)
        {
            var toolTip = "";
            switch (value.DataType)
            {
                case AttributeDataType.STRING:
                    toolTip = value.TextValue;
                    toolTip1.SetToolTip(label, (prefix + toolTip));
                    return toolTip;

                case AttributeDataType.DATE:
                    toolTip = value.DateValue.ToShortDateString();
                    toolTip1.SetToolTip(label, (prefix + toolTip ));
                    return toolTip;

                case AttributeDataType.FLOAT:
                    if (value.FloatValue != null)
                    {
                        toolTip = value.FloatValue.Value.ToString(CultureInfo.InvariantCulture);
                        toolTip1.SetToolTip(label, (prefix + toolTip  ));
                    }
                    return toolTip;

                case AttributeDataType.BOOLEAN:
                    if (value.BoolValue != null)
                    {
                        toolTip = (value.BoolValue.Value ? Resources.Yes : Resources.No);
                        toolTip1.SetToolTip(label, (prefix + toolTip ));
                    }
                    return toolTip;

                case AttributeDataType.LIST:
                    toolTip = value.PickValue;
                    toolTip1.SetToolTip(label, (prefix + toolTip  ));
                    return toolTip;

                case AttributeDataType.RAG:
                    if (value.RagValue != null)
                    {
                        var matchingRag = rags.SingleOrDefault(defs => defs.Value.ToString(CultureInfo.InvariantCulture) == value.RagValue.Value.ToString(CultureInfo.InvariantCulture));
                        toolTip = matchingRag.Key;
                        toolTip1.SetToolTip(label, (prefix + toolTip ));
                    }
                    return toolTip;

                default:
                    return toolTip;
            }
        }

        public List<AttributeValue> ReturnValues
        {
            get
            {
                var values = new List<AttributeValue>();
                if (!multicheck.Checked)
                    return values;

                if (_modulesForm != null)
                    values.AddRange(_modulesForm.ReturnValues);
                else
                {
                    var value = MakeAttributeValueObject();
                    values.Add(value);
                }

                return values;
            }
        }

        private AttributeValue MakeAttributeValueObject()
        {
            var attributeValue = new AttributeValue
                                     {
                                         UniqueIdentifier = _attributeDefinition.UniqueIdentifier,
                                         ModuleID = ModuleId,
                                         DataType = _attributeDefinition.Datatype
                                     };
            switch (_attributeDefinition.Datatype)
            {
                case AttributeDataType.STRING:
                    attributeValue.TextValue = textValueControl.Text;
                    break;

                case AttributeDataType.FLOAT:
                    attributeValue.FloatValue = Convert.ToDouble(numberValueControl.Value);
                    break;

                case AttributeDataType.DATE:
                    attributeValue.DateValue = dateValueControl.Value;
                    break;

                case AttributeDataType.BOOLEAN:
                    attributeValue.BoolValue = Convert.ToBoolean(boolValueControl.SelectedValue);
                    break;

                case AttributeDataType.LIST:
                    if (listValueControl.SelectedValue != null)
                    {
                        attributeValue.PickValueId = Convert.ToInt32(listValueControl.SelectedValue);
                        attributeValue.PickValue = ((AttributeListValue) listValueControl.SelectedItem).Value;
                    }
                    break;

                case AttributeDataType.RAG:
                    attributeValue.RagValue = Convert.ToInt32(RAGValueControl.SelectedValue);
                    break;
            }
            return attributeValue;
        }

        /// <summary>
        /// Resets the value of the control to a default value
        /// </summary>
        public void ClearValue()
        {
            if (_attributeDefinition.ModuleDependant)
                return;

            if (textValueControl != null)
                textValueControl.Clear();

            if (boolValueControl != null)
                boolValueControl.SelectedIndex = 0;

            if (numberValueControl != null)
                numberValueControl.Value = 0;

            if (RAGValueControl != null)
                RAGValueControl.SelectedIndex = 0;

            if (listValueControl != null && listValueControl.SelectedIndex != -1)
                listValueControl.SelectedIndex = 0;

            if (dateValueControl != null)
                dateValueControl.Value = dateValueControl.MinDate;

            var controlsToRemove = pContainer.Controls.OfType<Label>().ToList();

            foreach (var label in controlsToRemove)
            {
                pContainer.Controls.Remove(label);
            }

            multicheck.Checked = false;

            if (CheckedChanged != null)
                CheckedChanged(multicheck.Checked);

        }


        public void SetValue(int? moduleId,
                             string textValue,
                             double? floatValue,
                             bool? boolValue,
                             int? listValue,
                             DateTime? dateValue,
                             int? RAGValue,
                             bool markDirty)
        {
            ModuleId = moduleId;

            switch (_attributeDefinition.Datatype)
            {
                case AttributeDataType.STRING:
                    if (textValueControl == null)
                        CreateTextControl();
                    textValueControl.Text = textValue;
                    break;
                case AttributeDataType.BOOLEAN:
                    if (boolValueControl == null)
                        CreateBoolControl();
                    if (boolValue != null)
                        boolValueControl.SelectedValue = boolValue.Value;
                    break;
                case AttributeDataType.FLOAT:
                    if (numberValueControl == null)
                        CreateNumberValueControl();
                    if (floatValue != null)
                        numberValueControl.Value = Convert.ToDecimal(floatValue.Value);
                    break;
                case AttributeDataType.LIST:
                    if (listValueControl == null)
                        CreateListControl(_pickListValues);
                    if (listValue != null)
                        listValueControl.SelectedValue = listValue.Value;
                    break;
                case AttributeDataType.DATE:
                    if (dateValueControl == null)
                        CreateDateControl(_attributeDefinition);
                    dateValueControl.Value = (dateValue != null) ? dateValue.Value : dateValueControl.MinDate;
                    break;
                case AttributeDataType.RAG:
                    if (RAGValueControl == null)
                        CreateRAGControl();
                    if (RAGValue != null)
                        RAGValueControl.SelectedValue = RAGValue.Value;
                    break;
            }

            multicheck.Checked = markDirty;
        }

        internal void SetChecked(bool p)
        {
            multicheck.Checked = p;
            if (CheckedChanged != null)
                CheckedChanged(multicheck.Checked);
        }

        public void SetCheckedVisible(bool visibleCheckbox)
        {
            multicheck.Visible = visibleCheckbox;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AttributeControl));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._panel1 = new System.Windows.Forms.Panel();
            this.lTitle = new System.Windows.Forms.Label();
            this.multicheck = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pContainer = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1.SuspendLayout();
            this._panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this._panel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.pContainer, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // _panel1
            // 
            this._panel1.Controls.Add(this.lTitle);
            this._panel1.Controls.Add(this.multicheck);
            resources.ApplyResources(this._panel1, "_panel1");
            this._panel1.Name = "_panel1";
            // 
            // lTitle
            // 
            resources.ApplyResources(this.lTitle, "lTitle");
            this.lTitle.Name = "lTitle";
            // 
            // multicheck
            // 
            resources.ApplyResources(this.multicheck, "multicheck");
            this.multicheck.Name = "multicheck";
            this.toolTip1.SetToolTip(this.multicheck, resources.GetString("multicheck.ToolTip"));
            this.multicheck.UseVisualStyleBackColor = true;
            // 
            // pContainer
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.pContainer, 2);
            resources.ApplyResources(this.pContainer, "pContainer");
            this.pContainer.Name = "pContainer";
            // 
            // AttributeControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "AttributeControl";
            this.tableLayoutPanel1.ResumeLayout(false);
            this._panel1.ResumeLayout(false);
            this._panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
