using System.Data;
using BriveTor.ASM.Common;
using BriveTor.ASM.Facades;

namespace BriveTor.ASM.Gui.Licensing
{
    /// <summary>
    /// Manage - Licenses: the modules the licence entitles and the licences used
    /// </summary>
    public partial class LicensingForm : BaseForm
    {
        public LicensingForm() : base(UIHelper.HelpMapping.LicensingForm)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads the entitlements and the licence usage from the server
        /// </summary>
        public void InitialiseLicenseView()
        {
            gridEntitlements.DataSource = LicensingFacade.AllEntitlements();

            DataSet details = LicensingFacade.ReadLicensingDetails(TopParent);
            gridDetails.DataSource = details != null && details.Tables.Count > 0 ? details.Tables[0] : null;
        }
    }
}
