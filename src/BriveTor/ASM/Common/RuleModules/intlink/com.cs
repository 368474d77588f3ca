using System.Data;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.Common.RuleModules.intlink
{
    /// <summary>
    /// Internal links: the COM classes the applications use that the target OS
    /// (the snapshot OSFunction names) does not hold. The module rules name the OS.
    /// </summary>
    public abstract class com : RulePropertiesImplementation
    {
        protected com(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        // the SQL function that gives the os_id of the target OS snapshot, e.g. [dbo].[snap_os_windows_xp]()
        public abstract string OSFunction { get; }

        // the environment of the target OS, as the modules' RequiredEnvironments name it
        public virtual string Environment
        {
            // Empty unless a module rule overrides it, so {ENVIRONMENT} is then replaced by an
            // empty string.
            get { return string.Empty; }
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            string sql = Resource.GetStringResource("BriveTor.ASM.Common.RuleModules.intlink.com.sql");
            sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
            sql = sql.Replace("{OS_FUNC}", OSFunction);
            sql = sql.Replace("{ENVIRONMENT}", Environment);

            // The query runs twice: once in CellFormats to read its column names and types, then
            // again for the rows.
            SQLOnlyRule.ProcessApplications(tran, caller, sql, CellFormats(tran, sql), this);
        }

        // as OQRule does: the microcell of each row holds every column the query returns after the application id
        private SQLOnlyRule.MicrocellFormat[] CellFormats(Transaction tran, string sql)
        {
            // Column 0 holds the application id and is skipped. Format i-1 describes column i, so
            // three extra columns give three microcell fields, in query order.
            DataTable schema = Execute(tran, sql).Table;
            SQLOnlyRule.MicrocellFormat[] formats = new SQLOnlyRule.MicrocellFormat[schema.Columns.Count - 1];
            for (int i = 1; i < schema.Columns.Count; i++)
            {
                formats[i - 1] = new SQLOnlyRule.MicrocellFormat(i, schema.Columns[i].DataType, schema.Columns[i].ColumnName);
            }
            return formats;
        }
    }
}
