using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common.WebServices;
using Size = System.Drawing.Size;

namespace BriveTor.ASM.Settings.Application_Attributes
{
    /// <summary>
    /// Edits the values of an attribute list, one a line, in their order. A value the list had keeps its id;
    /// a new one has none (-1) until the settings save it. Cancel leaves the list's values as they were.
    /// </summary>
    public class AddPickListValues : Form
    {
        /// <summary>
        /// Only the list's values are read here; the values chosen on OK go to ListValues, not into
        /// the list.
        /// </summary>
        private readonly LocalAttributeList _list;
        private List<AttributeListValue> _values;

        public AddPickListValues(LocalAttributeList list)
        {
            InitializeComponent();
            _list = list;
            _values = list.Values;
            Text = "Values of " + list.Name;
            // Values may be null; the box then starts empty.
            tbValues.Lines = (list.Values ?? new List<AttributeListValue>()).OrderBy(v => v.Order).Select(v => v.Value).ToArray();
        }

        /// <summary>
        /// The values of the list
        /// </summary>
        public List<AttributeListValue> ListValues
        {
            get { return _values; }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            List<AttributeListValue> values = new List<AttributeListValue>();
            foreach (string line in tbValues.Lines.Select(l => l.Trim()).Where(l => l.Length > 0).Distinct())
            {
                // Matched by exact, case-sensitive text, so a renamed value or a change of case
                // gets -1 as a new one.
                AttributeListValue existing = (_list.Values ?? new List<AttributeListValue>()).FirstOrDefault(v => v.Value == line);
                // Order follows the kept lines, after blank and duplicate lines are dropped: "a",
                // "", "b", "a" gives a 0 and b 1.
                values.Add(new AttributeListValue { PickvalueID = existing != null ? existing.PickvalueID : -1, Value = line, Order = values.Count });
            }
            // Until OK, ListValues returns the list's own Values, which may be null.
            _values = values;
            DialogResult = DialogResult.OK;
        }

        #region Windows Form Designer generated code

        private Label lblValues;
        private TextBox tbValues;
        private Button btnOK;
        private Button btnCancel;

        private void InitializeComponent()
        {
            this.lblValues = new Label();
            this.tbValues = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblValues
            // 
            this.lblValues.AutoSize = true;
            this.lblValues.Location = new Point(12, 9);
            this.lblValues.Name = "lblValues";
            this.lblValues.Text = "Values (one a line, in their order)";
            // 
            // tbValues
            // 
            this.tbValues.AcceptsReturn = true;
            this.tbValues.Location = new Point(12, 28);
            this.tbValues.Multiline = true;
            this.tbValues.Name = "tbValues";
            this.tbValues.ScrollBars = ScrollBars.Vertical;
            this.tbValues.Size = new Size(300, 200);
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(156, 238);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(237, 238);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "Cancel";
            // 
            // AddPickListValues
            // 
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(324, 273);
            this.Controls.Add(this.lblValues);
            this.Controls.Add(this.tbValues);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddPickListValues";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
