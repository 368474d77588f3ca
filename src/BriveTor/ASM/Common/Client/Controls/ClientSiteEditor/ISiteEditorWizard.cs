/*
 * State a site-editor wizard shares with its pages: the site list, the edited site and its
 * original, a new-site flag and the last enumerated database names.
 */
using System.Windows.Forms;

namespace BriveTor.ASM.Common.Client.Controls.ClientSiteEditor
{
    public interface ISiteEditorWizard
    {
        ClientSiteList SiteList { get; }

        ClientSite EditedSite { get; set; }

        ClientSite EditedSiteOriginal { get; set; }

        bool EditedSiteIsNewSite { get; set; }

        string[] LastEnumeratedDatabases { get; set; }
    }
}
