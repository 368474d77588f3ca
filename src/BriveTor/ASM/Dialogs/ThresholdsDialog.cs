using System;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;

namespace BriveTor.ASM.Dialogs
{
    /// <summary>
    /// Edits the complexity thresholds (per measure, e.g. file and registry counts: from which count an
    /// application is of medium complexity and from which it is complex) and saves them on OK.
    /// </summary>
    public class ThresholdsDialog : Form
    {
        private Threshold[] thresholds;
        private NumericUpDown[] mediumValues;
        private NumericUpDown[] complexValues;
        private TableLayoutPanel tlpThresholds;
        private Button btnOK;
        private Button btnCancel;

        public ThresholdsDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The thresholds are read when the dialog loads, not when it is constructed.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Threshold.Amber == medium, Threshold.Red == complex
            this.thresholds = ModuleFacade.ReadComplexityThresholds();
            // These arrays run parallel to thresholds by index. Row i + 1 is used because row 0
            // holds the headers.
            this.mediumValues = new NumericUpDown[this.thresholds.Length];
            this.complexValues = new NumericUpDown[this.thresholds.Length];
            for (int i = 0; i < this.thresholds.Length; i++)
            {
                this.tlpThresholds.Controls.Add(new Label { Text = this.thresholds[i].Algorithm, AutoSize = true, Anchor = AnchorStyles.Left }, 0, i + 1);
                this.mediumValues[i] = NewValue(this.thresholds[i].Amber);
                this.complexValues[i] = NewValue(this.thresholds[i].Red);
                this.tlpThresholds.Controls.Add(this.mediumValues[i], 1, i + 1);
                this.tlpThresholds.Controls.Add(this.complexValues[i], 2, i + 1);
            }
        }

        private static NumericUpDown NewValue(int value)
        {
            // Minimum stays at its default of 0, and a Value below it would throw. So a stored -5
            // is shown as 0 and saved as 0 on OK. A Maximum of int.MaxValue keeps the later cast
            // to int in range.
            return new NumericUpDown { Maximum = int.MaxValue, Value = Math.Max(0, value), Width = 100 };
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The edits go into the same Threshold objects read on load, and then the whole array
            // is sent. Cancel closes through its DialogResult without saving.
            for (int i = 0; i < this.thresholds.Length; i++)
            {
                this.thresholds[i].Amber = (int)this.mediumValues[i].Value;
                this.thresholds[i].Red = (int)this.complexValues[i].Value;
            }

            // If the update throws, DialogResult stays unset and the dialog remains open.
            ModuleFacade.UpdateComplexityThresholds(this.thresholds);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.tlpThresholds = new TableLayoutPanel();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // tlpThresholds
            // 
            this.tlpThresholds.AutoSize = true;
            this.tlpThresholds.ColumnCount = 3;
            this.tlpThresholds.Location = new Point(12, 12);
            this.tlpThresholds.Name = "tlpThresholds";
            this.tlpThresholds.Controls.Add(new Label { Text = "Measure", AutoSize = true, Font = new Font(Font, System.Drawing.FontStyle.Bold) }, 0, 0);
            this.tlpThresholds.Controls.Add(new Label { Text = "Medium from", AutoSize = true, Font = new Font(Font, System.Drawing.FontStyle.Bold) }, 1, 0);
            this.tlpThresholds.Controls.Add(new Label { Text = "Complex from", AutoSize = true, Font = new Font(Font, System.Drawing.FontStyle.Bold) }, 2, 0);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Location = new Point(216, 136);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(297, 136);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "Cancel";
            // 
            // ThresholdsDialog
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(384, 171);
            this.Controls.Add(this.tlpThresholds);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ThresholdsDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Complexity Thresholds";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
