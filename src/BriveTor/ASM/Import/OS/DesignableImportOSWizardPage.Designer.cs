using BriveTor.ASM.EmbeddedWizard;
using System.ComponentModel;

namespace BriveTor.ASM.Import.OS
{
    public class DesignableImportOSWizardPage : WizardPage<ImportOSData>
    {
        private IContainer components;

        public DesignableImportOSWizardPage()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
