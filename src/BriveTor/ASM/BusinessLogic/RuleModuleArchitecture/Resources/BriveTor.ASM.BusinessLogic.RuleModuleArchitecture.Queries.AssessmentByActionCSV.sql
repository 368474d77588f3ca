-- AssessmentByAction's CSV: a line an application of {APP_TIDS} (transient ids) in report {REPORT_ID}: name,
-- manufacturer, version, its RAG, the worst RAG after the actions, the worst action RAG, then the number of rules whose
-- action is of each kind (testing, automatic fix, change of OS, exception, redevelopment, repackaging, shim), the total
-- and the rules with no remediation.
DECLARE @report_id INT = {REPORT_ID}

SELECT      N'"' + REPLACE(ISNULL(a.[product_name], N''), N'"', N'""') + N'","' + REPLACE(ISNULL(a.[manufacturer], N''), N'"', N'""')
            + N'","' + REPLACE(ISNULL(a.[version], N''), N'"', N'""') + N'",'
            + CAST(ISNULL(ISNULL(ar.[custom_rag], ar.[standard_rag]), 99) AS NVARCHAR(16)) + N','
            + CAST(ISNULL(ar.[max_post_action_rag], 99) AS NVARCHAR(16)) + N','
            + CAST(ISNULL(MAX(act.[rag]), -1) AS NVARCHAR(16)) + N','
            + CAST(COUNT(CASE WHEN act.[identifier] LIKE N'%test%' THEN 1 END) AS NVARCHAR(16)) + N','
            + CAST(COUNT(CASE WHEN act.[identifier] LIKE N'%auto%' THEN 1 END) AS NVARCHAR(16)) + N','
            + CAST(COUNT(CASE WHEN act.[identifier] LIKE N'%os%' THEN 1 END) AS NVARCHAR(16)) + N','
            + CAST(COUNT(CASE WHEN act.[identifier] LIKE N'%exception%' THEN 1 END) AS NVARCHAR(16)) + N','
            + CAST(COUNT(CASE WHEN act.[identifier] LIKE N'%redev%' THEN 1 END) AS NVARCHAR(16)) + N','
            + CAST(COUNT(CASE WHEN act.[identifier] LIKE N'%repackag%' THEN 1 END) AS NVARCHAR(16)) + N','
            + CAST(COUNT(CASE WHEN act.[identifier] LIKE N'%shim%' THEN 1 END) AS NVARCHAR(16)) + N','
            + CAST(COUNT(act.[identifier]) AS NVARCHAR(16)) + N','
            + CAST(COUNT(CASE WHEN rc.[rule_id] IS NOT NULL AND act.[identifier] IS NULL THEN 1 END) AS NVARCHAR(16)) AS [line]
FROM        [dbo].[asm_sticky_application] AS s
INNER JOIN  [dbo].[asm_application] AS a ON a.[application_id] = s.[application_id]
OUTER APPLY (SELECT * FROM [dbo].[fn_report_app_rags](@report_id, NULL, NULL) AS x
             WHERE x.[sticky_application_id] = s.[sticky_application_id]) AS ar
LEFT JOIN   [dbo].[fn_report_rule_cells](@report_id, NULL, NULL) AS rc ON rc.[sticky_application_id] = s.[sticky_application_id]
LEFT JOIN   [dbo].[act_choice] AS ch ON ch.[rule_id] = rc.[rule_id]
LEFT JOIN   [dbo].[act_sub_action] AS sa ON sa.[sub_action_id] = ch.[sub_action_id]
LEFT JOIN   [dbo].[act_action] AS act ON act.[action_id] = sa.[action_id]
WHERE       a.[application_id] IN ({APP_TIDS})
GROUP BY    a.[product_name], a.[manufacturer], a.[version], ar.[custom_rag], ar.[standard_rag], ar.[max_post_action_rag]
ORDER BY    a.[product_name], a.[version]
