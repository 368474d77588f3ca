/*
 * Shows a fixed, non-resizable dialog of read-only text boxes for a rule's identifier, name,
 * manifestation and remediation, next to a RAG image; callers set the properties, then show the
 * form, and Ok closes it.
 */
using System;

using BriveTor.ASM;
using BriveTor.ASM.Common.Controls;

namespace BriveTor.ASM.Modules.Controls
{
    public partial class AlgorithmDetails : BannerForm
    {
        public AlgorithmDetails()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Write-only: only 0, 5 and 10 swap the image, and any other value (say 7) leaves the
        /// current one, which is rag_0 from the designer unless changed.
        /// </summary>
        public int RAG
        {
            set
            {
                if (value == 0)
                {
                    this.picRAG.Image = Images.rag_0;
                }
                if (value == 5)
                {
                    this.picRAG.Image = Images.rag_5;
                }
                if (value == 10)
                {
                    this.picRAG.Image = Images.rag_10;
                }
            }
        }

        /// <summary>
        /// Each string property keeps no field of its own: it reads and writes its text box
        /// directly.
        /// </summary>
        public string RuleIdentifier
        {
            get
            {
                return this.txtIdentifier.Text;
            }
            set
            {
                this.txtIdentifier.Text = value;
            }
        }

        public string RuleName
        {
            get
            {
                return this.txtName.Text;
            }
            set
            {
                this.txtName.Text = value;
            }
        }

        public string RuleManifestation
        {
            get
            {
                return this.txtManifestation.Text;
            }
            set
            {
                this.txtManifestation.Text = value;
            }
        }

        public string RuleRemediation
        {
            get
            {
                return this.txtRemediation.Text;
            }
            set
            {
                this.txtRemediation.Text = value;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
