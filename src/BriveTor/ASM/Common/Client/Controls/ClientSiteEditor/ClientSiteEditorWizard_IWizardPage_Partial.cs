/*
 * Wizard page contract: bool-returning Previous and Next steps, plus Undo.
 */
using System.Windows.Forms;

namespace BriveTor.ASM.Common.Client.Controls.ClientSiteEditor
{
    public interface IWizardPage
    {
        bool Previous();
        bool Next();
        void Undo();
    }
}
