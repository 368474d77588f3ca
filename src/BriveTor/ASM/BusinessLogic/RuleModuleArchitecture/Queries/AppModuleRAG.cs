/*
 * Runs the application module RAG query inside a using block that owns an AxisMappings helper for
 * the caller's transaction. It uploads assessment mappings under a fresh GUID. Outside estate view
 * it also deletes and recreates axis mappings and enables extra update statements in the script.
 * The remaining placeholders are then filled, and the batch goes to the inherited Execute. That
 * call's result is returned after the mappings object is disposed.
 */
using System;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries
{
    internal class AppModuleRAG : ReportQuery
    {
        internal AppModuleRAG()
        {
        }

        internal int Execute(Transaction cbol_tran, int report_id, string app_id_filter, bool is_estateview)
        {
            int rowsaffected;

            using (AxisMappings mappings = new AxisMappings(cbol_tran))
            {
                string sql = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.AppModuleRAGQuery.sql");

                // A new GUID per call tags this upload, and the same id is passed to
                // DeleteAxisMappings below.
                string uploadId = Guid.NewGuid().ToString();

                mappings.UploadAssessmentMappings(uploadId);

                // Only an exact empty string is replaced, not null. It becomes a subquery over all
                // sticky applications.
                if (app_id_filter == "")
                {
                    app_id_filter = "select sticky_application_id from asm_sticky_application";
                }

                if (!is_estateview)
                {
                    mappings.DeleteAxisMappings(uploadId);
                    mappings.CreateAxisMappings();
                }

                if (!is_estateview)
                {
                    // The first update sets 99 for apps whose identifier is absent from the
                    // report's cells. The second then sets -1 for apps whose sticky state is
                    // neither Analysed nor Stale, overriding 99 where both apply. The inserted
                    // text carries its own {REPORT_ID}, so it must be inserted before the replace
                    // below.
                    sql = sql.Replace("{UPDATE_TO_99}",
                        "update #app_rag  set standard_rag = 99, custom_rag = 99 FROM asm_application aa INNER JOIN #app_rag a ON aa.application_id = a.app_tid WHERE aa.identifier NOT IN ( select DISTINCT ra1.identifier \tfrom   #cells AS c                                 \tINNER JOIN  [dbo].[rep_axis_one] AS ra1                 ON  c.axis_one_id  = ra1.axis_one_id \twhere ra1.[report_id] IN ({REPORT_ID} ) )  /*update the apps that are not analysed as -1*/ update #app_rag set standard_rag = -1, custom_rag = -1 FROM asm_application aa INNER JOIN #app_rag a ON aa.application_id = a.app_tid INNER JOIN asm_sticky_application sa ON aa.application_id = sa.application_id INNER JOIN asm_sticky_application_state  asa ON sa.sticky_application_state_id = asa.sticky_application_state_id WHERE (asa.[sticky_application_state] NOT IN ( 'Analysed', 'Stale' ) ) ");


                }
                else
                {
                    sql = sql.Replace("{UPDATE_TO_99}", "");
                }

                sql = sql.Replace("{REPORT_ID}", report_id.ToString());
                sql = sql.Replace("{APP_IDS}", app_id_filter);


                sql = sql.Replace("{ADD_MODULE_ID}", "");
                // This token becomes a WHERE clause restricting ar rows to the current report id.
                // The other module and product tokens are blanked.
                sql = sql.Replace("{ADD_MODULE_JOIN}", string.Format(" WHERE ar.[report_id] =  {0} ", report_id.ToString()));
                sql = sql.Replace("{ADD_ORDER_BY}", "");
                sql = sql.Replace("{ADD_PRODUCT_RAGS}", "");
                sql = sql.Replace("{ADD_PRODUCT_RAGS_JOIN}", "");


                rowsaffected = Execute(cbol_tran, sql);
            }
            return rowsaffected;
        }
    }
}
