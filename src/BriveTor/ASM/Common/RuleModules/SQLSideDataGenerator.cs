using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.RuleModules.Auxiliary;

namespace BriveTor.ASM.Common.RuleModules
{
    /// <summary>
    /// Generates a rule's data on the SQL side: the rows of its query, by application.
    /// </summary>
    public class SQLSideDataGenerator : DataGeneratorBase
    {
        private readonly SQLQuery _query;

        public SQLSideDataGenerator(SQLQuery query)
        {
            _query = query;
        }

        public override ReportData<Microcell> Generate(Transaction transaction, IReportDataGenerator caller)
        {
            // The transaction and caller are also kept in the base class's fields; the query
            // itself gets them as arguments.
            _transaction = transaction;
            _report = caller;

            return _query.Perform(transaction, caller);
        }
    }
}
