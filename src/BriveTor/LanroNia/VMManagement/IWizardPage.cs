/*
 * Contract for one wizard page: activation with direction, Next/Previous handlers, cleanup, help
 * id and titles.
 */
using System.Windows.Forms;


namespace BriveTor.LanroNia.VMManagement 
{
    public interface IWizardPage
    {
        bool Activate(bool forward);
        bool Previous();
        bool Next();
 
        void Cleanup();

        int HelpContext { get; }
        string Title { get; }
        string SubTitle { get; }
    }
}
