-- AppGroupSummary: each application's module RAG in report {REPORT_ID}, standard and customised (#module_rag).
SELECT      ar.[sticky_application_id], ar.[standard_rag] AS [module_rag], ISNULL(ar.[custom_rag], ar.[standard_rag]) AS [cst_mod_rag]
INTO        #module_rag
FROM        [dbo].[fn_report_app_rags]({REPORT_ID}, NULL, NULL) AS ar
