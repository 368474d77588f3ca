/*
 * Host-side contracts: IPluginHolder lets a solution template switch the shown form, show reports,
 * run analysis and refresh the side menu, while IPluginFactory builds plugin instances.
 */
using System.Windows.Forms;
using BriveTor.ASM.Common.Extensions.Analysis;
using BriveTor.ASM.Common.Reporting;

namespace BriveTor.ASM.Common.Extensions
{
    public interface IPluginHolder
    {
        ISolutionTemplate SolutionTemplate { get; set; }
        UserControl PluginHolder { get; set; }
        void SwitchForm(System.Type formType);
        void ShowReport(ISolution solution);
        void RefreshSideMenu();
        void Analyze(ISolution solution);
        IApplicationSelection IApplicationSelection { get; }
        bool IsActive { get; }
    }

    public interface IPluginFactory
    {
        IPlugin Create();
    }
}
