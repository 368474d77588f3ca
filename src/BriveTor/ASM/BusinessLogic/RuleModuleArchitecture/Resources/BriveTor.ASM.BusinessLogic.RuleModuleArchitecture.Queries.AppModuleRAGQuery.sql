-- AppModuleRAG and AppAllModuleRAG: the module RAGs of the applications {APP_IDS} (sticky ids) in the reports {REPORT_ID}:
-- a row when a customisation changes an application's RAG, then a row an application and report.
-- #cells holds the reports' cells; #app_rag an application's RAGs in each report (99 where the module did not analyse
-- it), which the caller's update may mark further.
SELECT      c.[cell_id], c.[report_id], c.[axis_one_id], c.[axis_two_id], c.[axis_three_id], c.[sticky_application_id]
INTO        #cells
FROM        [dbo].[rep_report] AS rr
CROSS APPLY [dbo].[fn_report_cells](rr.[report_id], NULL, NULL) AS c
WHERE       rr.[report_id] IN ({REPORT_ID})

SELECT      s.[application_id] AS [app_tid], ISNULL(ar.[standard_rag], 99) AS [standard_rag], ar.[custom_rag],
            s.[sticky_application_id], ar.[journal_rag], ar.[ext_trust], ar.[ext_rag], rr.[report_id],
            ISNULL(ar.[max_post_action_rag], ISNULL(ar.[standard_rag], 99)) AS [max_post_action_rag], m.[rule_module_id] AS [module_id],
            m.[product] AS [product_name], CAST(ISNULL(ar.[custom_rag], ISNULL(ar.[standard_rag], 99)) AS NVARCHAR(16)) AS [product_rag]
INTO        #app_rag
FROM        [dbo].[asm_sticky_application] AS s
CROSS JOIN  [dbo].[rep_report] AS rr
INNER JOIN  [dbo].[asm_rule_module] AS m ON m.[identifier] = rr.[identifier]
OUTER APPLY (SELECT * FROM [dbo].[fn_report_app_rags](rr.[report_id], NULL, NULL) AS x
             WHERE x.[sticky_application_id] = s.[sticky_application_id]) AS ar
WHERE       rr.[report_id] IN ({REPORT_ID})
AND         s.[sticky_application_id] IN ({APP_IDS})
AND         s.[application_id] IS NOT NULL

{UPDATE_TO_99}

-- a row when a customisation changes an application's RAG
SELECT TOP 1 ar.[custom_rag] {ADD_MODULE_ID}
FROM        #app_rag AS ar
WHERE       ar.[custom_rag] IS NOT NULL

SELECT      ar.[app_tid], ar.[standard_rag], ar.[custom_rag], ar.[sticky_application_id] AS [app_sid], ar.[journal_rag], ar.[ext_trust],
            ar.[ext_rag], ar.[report_id], ar.[max_post_action_rag], ar.[module_id], ar.[product_name], ar.[product_rag] {ADD_PRODUCT_RAGS}
FROM        #app_rag AS ar {ADD_PRODUCT_RAGS_JOIN}
{ADD_MODULE_JOIN}
ORDER BY    ar.[sticky_application_id] {ADD_ORDER_BY}

DROP TABLE #app_rag
DROP TABLE #cells
