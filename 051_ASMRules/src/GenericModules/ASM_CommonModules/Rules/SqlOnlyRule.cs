using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.webapps;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.Common.RuleModules.Rules
{
    /// <summary>
    /// A rule whose findings are the rows of one SQL resource of its module: the first column is the
    /// application, the columns CellFields names become the microcells of the application's cell.
    /// </summary>
    public abstract class SqlOnlyRule : RulePropertiesImplementation
    {
        protected string sqlResourceName;

        protected SqlOnlyRule(RuleGroup ruleGroup)
            : base(ruleGroup)
        {
        }

        protected abstract SQLOnlyRule.MicrocellFormat[] CellFields { get; }

        public virtual string SqlResource
        {
            get { return WebAppModule.GetStringResource(GetType().Assembly, sqlResourceName); }
        }

        protected virtual string PerformSqlSubstitution(IReportDataGenerator dataGenerator)
        {
            return SqlResource.Replace("{APP_IDS}", dataGenerator.ApplicationIDs);
        }

        protected virtual void WriteToCells(Microcell microcell, object[] dataObjects)
        {
            foreach (SQLOnlyRule.MicrocellFormat format in CellFields)
            {
                object obj = dataObjects[format.view_index];
                microcell[format.name] = obj == DBNull.Value ? null : obj;
            }
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            IReportDataGenerator generator = caller;
            SimpleSqlView[] result = SimpleSqlView.PerformQuery(tran, generator, PerformSqlSubstitution(generator));
            if (result == null || result.Length == 0)
                return;

            Cell cell = new Cell(new CellFields());
            Microcell microcell = new Microcell(SQLOnlyRule.InitCellFields(CellFields));
            int previous_app_id = Int32.MaxValue;
            foreach (SimpleSqlView row_view in result)
            {
                int appId = (int)row_view.DataObjects[0];
                if (previous_app_id != appId)
                {
                    if (previous_app_id != Int32.MaxValue)
                        generator.SetCell(tran, previous_app_id, Parent.Identifier, Identifier, cell);
                    cell.Recycle();
                    cell.RAG = rag;
                    previous_app_id = appId;
                }

                WriteToCells(microcell, row_view.DataObjects);
                cell.Add(microcell);
            }
            generator.SetCell(tran, previous_app_id, Parent.Identifier, Identifier, cell);
        }
    }
}
