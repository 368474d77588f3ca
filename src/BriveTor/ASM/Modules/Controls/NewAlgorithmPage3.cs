using System.Windows.Forms;

namespace BriveTor.ASM.Modules.Controls
{
    /// <summary>
    /// Third page of the new rule wizard: the RAG status the rule gives an application it matches
    /// </summary>
    public partial class NewAlgorithmPage3 : UserControl
    {
        public enum RAG
        {
            Green,
            Amber,
            Red
        }

        public NewAlgorithmPage3()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Red takes priority over Amber, and nothing checked reads as Green. The setter writes all
        /// three buttons so exactly one stays checked.
        /// </summary>
        public RAG SelectedRAG
        {
            get
            {
                if (rbRed.Checked)
                    return RAG.Red;
                if (rbAmber.Checked)
                    return RAG.Amber;
                return RAG.Green;
            }
            set
            {
                rbRed.Checked = value == RAG.Red;
                rbAmber.Checked = value == RAG.Amber;
                rbGreen.Checked = value == RAG.Green;
            }
        }
    }
}
