using System.Windows.Forms;

namespace BriveTor.ASM.Modules.Controls
{
    /// <summary>
    /// Second page of the new rule wizard: what the rule's manifestation is and how it is remediated,
    /// both needed to go on
    /// </summary>
    public partial class NewAlgorithmPage2 : UserControl
    {
        public NewAlgorithmPage2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Spaces-only text counts as empty, so it fails this check.
        /// </summary>
        public bool IsValid
        {
            get { return txtManifestation.Text.Trim().Length > 0 && txtRemediation.Text.Trim().Length > 0; }
        }

        /// <summary>
        /// Unlike the IsValid check, these getters don't trim, so spaces and line breaks around the
        /// text are kept.
        /// </summary>
        public string Manifestation
        {
            get { return txtManifestation.Text; }
            set { txtManifestation.Text = value; }
        }

        public string Remediation
        {
            get { return txtRemediation.Text; }
            set { txtRemediation.Text = value; }
        }
    }
}
