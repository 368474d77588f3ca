/*
 * Hooks called before and after applications are processed, each given the Transaction and the
 * calling ReportDataGenerator.
 */
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
    public interface IProcessApplications
    {
        void PreProcessApplications(Transaction tran, ReportDataGenerator caller);
        void PostProcessApplications(Transaction tran, ReportDataGenerator caller);
    }
}
