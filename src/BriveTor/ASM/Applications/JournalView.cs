using System;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Facades;
using Application = BriveTor.ASM.Common.WebServices.Application;

namespace BriveTor.ASM.Applications
{
    /// <summary>
    /// The journal: pick an application and read or record its compatibility status and comments per module
    /// (JournalModule).
    /// </summary>
    internal partial class JournalView : BaseForm
    {
        public JournalView()
            : base(UIHelper.HelpMapping.JournalView)
        {
            InitializeComponent();
        }

        public override void Activated()
        {
            try
            {
                base.Activated();
                bool is_up_to_date;
                // A null result means there is nothing to show, so the list and the module keep
                // whatever they held before.
                Application[] apps = ApplicationFacade.GetAllApplicationsWithGui(ParentForm, true, "journal", out is_up_to_date);
                if (apps == null) return;
                // Set before DataSource, because binding the list raises SelectedIndexChanged and
                // hands the first application to the module straight away.
                journalModule.AllApps = apps;
                lstApplications.DataSource = apps.OrderBy(a => a.Name).ToList();
                lstApplications.DisplayMember = "Name";
            }
            catch (ServiceCallForm.CancelledException)
            {
                // The user cancelled - so just let him!
            }
            catch (Exception ex)
            {
                new ThemedMessageBox("Error", "Failed to initialise the Journal View", ex.Message).ShowDialog(this);
            }
        }

        private void lstApplications_SelectedIndexChanged(object sender, EventArgs e)
        {
            Application app = lstApplications.SelectedItem as Application;
            // SelectedItem is null while the list is empty or being rebound.
            if (app == null) return;
            // Reset comes before ChangeApp so nothing from the previous application is carried
            // over.
            journalModule.Reset();
            journalModule.ChangeApp(app);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            journalModule.Save();
        }
    }
}
