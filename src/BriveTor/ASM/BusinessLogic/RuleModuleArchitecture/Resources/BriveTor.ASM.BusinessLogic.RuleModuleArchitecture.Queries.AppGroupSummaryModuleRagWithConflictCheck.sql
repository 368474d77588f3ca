-- OverviewSummary's raw data: each application's module RAG in report {REPORT_ID}, raised to the RAG of its conflicts
-- where #app_conflicts (AppConflictsBuild) holds a worse one (#module_rag).
SELECT      ar.[sticky_application_id], ar.[application_id], ar.[standard_rag] AS [module_rag],
            CASE WHEN ac.[conflict_rag] > ISNULL(ar.[custom_rag], ar.[standard_rag]) THEN ac.[conflict_rag]
                 ELSE ISNULL(ar.[custom_rag], ar.[standard_rag]) END AS [cst_mod_rag]
INTO        #module_rag
FROM        [dbo].[fn_report_app_rags]({REPORT_ID}, NULL, NULL) AS ar
LEFT JOIN   #app_conflicts AS ac ON ac.[application_id] = ar.[application_id]
