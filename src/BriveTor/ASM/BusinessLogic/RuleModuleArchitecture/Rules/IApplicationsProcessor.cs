/*
 * Internal contract for processing applications in a Transaction for a Child, either as a set
 * reported through the caller or one asm_application at a time.
 */
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
    internal interface IApplicationsProcessor
    {
        void IntraProcessApplications(Transaction tran, Child child, ReportDataGenerator caller);
        void IntraProcessApplication(Transaction tran, Child child, asm_application app);
    }
}
