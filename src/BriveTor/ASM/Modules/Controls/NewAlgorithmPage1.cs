using System.Windows.Forms;

namespace BriveTor.ASM.Modules.Controls
{
    /// <summary>
    /// First page of the new rule wizard: the rule's identifier and name, both needed to go on
    /// </summary>
    public partial class NewAlgorithmPage1 : UserControl
    {
        public NewAlgorithmPage1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both fields must hold more than whitespace, so a blank or spaces-only identifier or name
        /// keeps the wizard from going on.
        /// </summary>
        public bool IsValid
        {
            get { return txtIdentifier.Text.Trim().Length > 0 && txtName.Text.Trim().Length > 0; }
        }

        /// <summary>
        /// The identifier can't be changed once the rule exists
        /// </summary>
        public bool IdentifierEnabled
        {
            get { return txtIdentifier.Enabled; }
            set { txtIdentifier.Enabled = value; }
        }

        /// <summary>
        /// The getter trims but the setter stores the text as given, so spaces around the text
        /// never reach the rule.
        /// </summary>
        public string RuleIdentifier
        {
            get { return txtIdentifier.Text.Trim(); }
            set { txtIdentifier.Text = value; }
        }

        public string RuleName
        {
            get { return txtName.Text.Trim(); }
            set { txtName.Text = value; }
        }
    }
}
