using System;
using System.Collections.Generic;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries
{
    /// <summary>
    /// The applications' RAGs of AppModuleRAG, over the reports of every rule module (or of the modules given).
    /// </summary>
    internal class AppAllModuleRAG : ReportQuery
    {
        internal AppAllModuleRAG()
        {
        }

        /// <summary>
        /// Runs the AppModuleRAG query over the reports of the given modules, or of every module
        /// when module_ids is null or empty. An empty app_id_filter means every sticky application.
        /// </summary>
        internal int Execute(Transaction cbol_tran, string app_id_filter, List<int> module_ids)
        {
            int rowsaffected;

            using (AxisMappings mappings = new AxisMappings(cbol_tran))
            {
                string sql = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.AppModuleRAGQuery.sql");

                // Mappings are uploaded under a new GUID each run, inside the using, so they are
                // disposed once the query has run.
                string uploadId = Guid.NewGuid().ToString();

                mappings.UploadAssessmentMappings(uploadId);

                if (app_id_filter == "")
                {
                    app_id_filter = "select sticky_application_id from asm_sticky_application";
                }

                // report_ids is a subquery; it fills {REPORT_ID} and also the IN filter that takes
                // the place of the module join.
                string report_ids = "select rr.[report_id] from [dbo].[rep_report] rr inner join [dbo].[asm_rule_module] rm on rm.[identifier] = rr.[identifier]";
                if (module_ids != null && module_ids.Count > 0)
                {
                    report_ids += string.Format(" where rm.[rule_module_id] in ({0})", string.Join(",", module_ids.ConvertAll(id => id.ToString()).ToArray()));
                }

                // Placeholders this variant does not use are replaced with empty text so no brace
                // token is left in the SQL.
                sql = sql.Replace("{UPDATE_TO_99}", "");
                sql = sql.Replace("{REPORT_ID}", report_ids);
                sql = sql.Replace("{APP_IDS}", app_id_filter);

                sql = sql.Replace("{ADD_MODULE_ID}", "");
                sql = sql.Replace("{ADD_MODULE_JOIN}", string.Format(" WHERE ar.[report_id] IN ({0}) ", report_ids));
                sql = sql.Replace("{ADD_ORDER_BY}", "");
                sql = sql.Replace("{ADD_PRODUCT_RAGS}", "");
                sql = sql.Replace("{ADD_PRODUCT_RAGS_JOIN}", "");

                rowsaffected = Execute(cbol_tran, sql);
            }
            return rowsaffected;
        }
    }
}
