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
        /// <summary>
        /// Name of an embedded resource, looked up in the assembly of the concrete rule
        /// (GetType().Assembly), so the SQL must be embedded next to the subclass rather than this
        /// base class.
        /// </summary>
        protected string sqlResourceName;

        protected SqlOnlyRule(RuleGroup ruleGroup)
            : base(ruleGroup)
        {
        }

        // the columns after the application's id, by default those of SQLQuery's: the file, its path and the class id
        protected virtual SQLOnlyRule.MicrocellFormat[] CellFields
        {
            get
            {
                return new SQLOnlyRule.MicrocellFormat[]
                {
                    new SQLOnlyRule.MicrocellFormat(1, typeof(string), "filename"),
                    new SQLOnlyRule.MicrocellFormat(2, typeof(string), "Path"),
                    new SQLOnlyRule.MicrocellFormat(3, typeof(string), "ClassId")
                };
            }
        }

        public virtual string SqlResource
        {
            get { return WebAppModule.GetStringResource(GetType().Assembly, sqlResourceName); }
        }

        protected virtual string PerformSqlSubstitution(IReportDataGenerator dataGenerator)
        {
            // Every "{APP_IDS}" in the SQL text is replaced by the generator's ApplicationIDs
            // string as it stands.
            return SqlResource.Replace("{APP_IDS}", dataGenerator.ApplicationIDs);
        }

        protected virtual void WriteToCells(Microcell microcell, object[] dataObjects)
        {
            foreach (SQLOnlyRule.MicrocellFormat format in CellFields)
            {
                object obj = dataObjects[format.view_index];
                // DBNull values are stored as null, so an empty column gives a null microcell
                // value rather than DBNull.
                microcell[format.name] = obj == DBNull.Value ? null : obj;
            }
        }

        // a row's finding: its microcell in the application's cell
        protected virtual void WriteToCells(Cell cell, object[] dataObjects)
        {
            Microcell microcell = new Microcell(SQLOnlyRule.InitCellFields(CellFields));
            WriteToCells(microcell, dataObjects);
            cell.Add(microcell);
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            IReportDataGenerator generator = caller;
            SimpleSqlView[] result = SimpleSqlView.PerformQuery(tran, generator, PerformSqlSubstitution(generator));
            if (result == null || result.Length == 0)
                return;

            Cell cell = new Cell(new CellFields());
            // Int32.MaxValue means no application has been seen yet. Rows of one application must
            // come one after another, because a cell is reported each time the id in the first
            // column changes.
            int previous_app_id = Int32.MaxValue;
            foreach (SimpleSqlView row_view in result)
            {
                // The first column must be a non-null int; any other value makes this cast throw.
                int appId = (int)row_view.DataObjects[0];
                if (previous_app_id != appId)
                {
                    if (previous_app_id != Int32.MaxValue)
                        generator.SetCell(tran, previous_app_id, Parent.Identifier, Identifier, cell);
                    // One Cell object is reused for every application and recycled after it has
                    // been reported.
                    cell.Recycle();
                    cell.RAG = rag;
                    previous_app_id = appId;
                }

                WriteToCells(cell, row_view.DataObjects);
            }
            // The result is non-empty here, so previous_app_id holds a real id and the last
            // application's cell is reported.
            generator.SetCell(tran, previous_app_id, Parent.Identifier, Identifier, cell);
        }

        // for rules that build their cells themselves: the previous application's cell is reported and a new one started
        protected void SaveCell(Transaction tran, IReportDataGenerator caller, int lastAppID, ref Cell cell)
        {
            // On the first call the cell is still null, so nothing is reported and a cell is only
            // created.
            if (cell != null)
                PropagateCell(tran, caller, cell, lastAppID);
            else
                cell = new Cell(new CellFields());

            cell.Recycle();
            cell.RAG = rag;
        }

        protected void PropagateCell(Transaction tran, IReportDataGenerator caller, Cell cell, int lastAppId)
        {
            caller.SetCell(tran, lastAppId, Parent.Identifier, Identifier, cell);
        }
    }
}
