using System.Windows.Forms;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.Settings.Controls
{
    /// <summary>
    /// A page of the settings dialog (SettingsForm): the title it is listed under, the context it is
    /// opened for and its help page. The page lays its settings out on the tabs of tabControl1, the
    /// first being tabGeneral.
    /// </summary>
    public class BaseSettingsControl : UserControl
    {
        /// <summary>
        /// Protected so that derived pages can add their own tabs after tabGeneral, or fill
        /// tabGeneral itself.
        /// </summary>
        protected TabControl tabControl1;
        protected TabPage tabGeneral;

        public BaseSettingsControl(string title, SettingsContext context, UIHelper.HelpMapping helpMapping)
        {
            Title = title;
            Context = context;
            HelpMapping = helpMapping;
            InitializeComponent();
        }

        /// <summary>
        /// Title of the page in the settings dialog
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// The context the page is shown for (ASMParent.ShowSettings)
        /// </summary>
        public SettingsContext Context { get; private set; }

        /// <summary>
        /// The help page of the settings page
        /// </summary>
        public UIHelper.HelpMapping HelpMapping { get; private set; }

        /// <summary>
        /// Builds tabControl1 with the single General tab. The control is docked to Fill, so the
        /// tabs take whatever size the dialog gives the page, not the 486x509 design size.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl1 = new TabControl();
            this.tabGeneral = new TabPage();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabGeneral);
            this.tabControl1.Dock = DockStyle.Fill;
            this.tabControl1.Name = "tabControl1";
            // 
            // tabGeneral
            // 
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.Padding = new Padding(3);
            this.tabGeneral.Text = "General";
            this.tabGeneral.UseVisualStyleBackColor = true;
            // 
            // BaseSettingsControl
            // 
            this.Controls.Add(this.tabControl1);
            this.Name = "BaseSettingsControl";
            this.Size = new System.Drawing.Size(486, 509);
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
