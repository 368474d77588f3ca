using System;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.Administration
{
    /// <summary>
    /// Administration - Sites: edits the list of sites (server and database) the client can log on to
    /// </summary>
    public partial class ClientSiteListForm : BaseForm
    {
        public ClientSiteListForm() : base(UIHelper.HelpMapping.ClientSiteListForm)
        {
            InitializeComponent();
        }

        public override void Activated()
        {
            base.Activated();
            // Runs after the base activation on every activation, so the editor is initialised
            // again each time the form is shown.
            siteListEditor.Init(false);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            siteListEditor.SiteList.Save(siteListEditor.SiteList.DefaultClientSiteListFilePath(false));
        }
    }
}
