/*
 * Base for generators that turn a transaction and its calling report into per-application
 * microcell data; subclasses implement Generate and may keep its two arguments in the protected
 * fields.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.RuleModules.Auxiliary;

namespace BriveTor.ASM.Common.RuleModules
{
    public abstract class DataGeneratorBase : IDataGenerator<ReportData<Microcell>>
    {
        protected Transaction _transaction;
        protected IReportDataGenerator _report;

        #region IDataGenerator Members

        public abstract ReportData<Microcell> Generate(Transaction transaction, IReportDataGenerator caller);

        #endregion
    }
}
