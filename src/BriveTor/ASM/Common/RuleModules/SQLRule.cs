/*
 * Rule backed by one SQL-side generator built from a named SQL resource, optionally with microcell
 * format definitions; the generator is registered at construction, so Process runs it unless
 * ClearGenerators removes it.
 */
using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

namespace BriveTor.ASM.Common.RuleModules
{
    public class SQLRule : ProcessedRule
    {
        private readonly SQLSideDataGenerator _sqlDataGenerator;

        public SQLRule(RuleGroup ruleGroup, string sqlResource,
            IEnumerable<SQLOnlyRule.MicrocellFormat> cellDefinitions)
            : base(ruleGroup)
        {
            _sqlDataGenerator = new SQLSideDataGenerator(new SQLQuery(sqlResource, cellDefinitions));
            AddGenerator(_sqlDataGenerator);
        }

        public SQLRule(RuleGroup ruleGroup, string sqlResource)
            : base(ruleGroup)
        {
            // Same wiring, using the SQLQuery overload that takes only the resource name.
            _sqlDataGenerator = new SQLSideDataGenerator(new SQLQuery(sqlResource));
            AddGenerator(_sqlDataGenerator);
        }
    }
}
