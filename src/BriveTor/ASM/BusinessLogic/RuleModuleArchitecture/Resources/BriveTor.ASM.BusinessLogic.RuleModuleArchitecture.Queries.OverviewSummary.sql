-- OverviewSummary: the overview of the applications {APP_SIDS} (sticky ids) over the licensed modules (@rule_modules,
-- {LICENSED_MODULES}): each application's RAG in each module (99 where the module did not analyse it), then the modules,
-- then the number of applications at each RAG by module, then the same rows as the first for each application group the
-- application belongs to.
DECLARE @rule_modules TABLE ([id] INT, [name] NVARCHAR(2000), [identifier] NVARCHAR(128), [module_group] NVARCHAR(128))
{INSERT_RULE_MODULES}

SELECT      s.[sticky_application_id], a.[application_id], rm.[id] AS [rule_module_id], rm.[name], rm.[module_group],
            ISNULL(ISNULL(ar.[custom_rag], ar.[standard_rag]), 99) AS [custom_rag], ar.[ext_rag], ar.[ext_trust] AS [trust]
INTO        #module_app_rags
FROM        [dbo].[asm_sticky_application] AS s
INNER JOIN  [dbo].[asm_application] AS a ON a.[application_id] = s.[application_id]
CROSS JOIN  @rule_modules AS rm
LEFT JOIN   [dbo].[rep_report] AS rr ON rr.[identifier] = rm.[identifier]
OUTER APPLY (SELECT * FROM [dbo].[fn_report_app_rags](rr.[report_id], NULL, NULL) AS x
             WHERE x.[sticky_application_id] = s.[sticky_application_id]) AS ar
WHERE       s.[sticky_application_id] IN ({APP_SIDS})
AND         rm.[identifier] IN ({LICENSED_MODULES})

SELECT      a.[application_id], mr.[sticky_application_id], ISNULL(a.[product_name], N'') AS [product_name],
            ISNULL(a.[manufacturer], N'') AS [manufacturer], ISNULL(a.[version], N'') AS [version], sc.[source_category] AS [type],
            mr.[name], mr.[custom_rag], a.[original_src_file], mr.[ext_rag], g.[name] AS [application_group_name],
            g.[application_group_id], mr.[trust], mr.[module_group],
            (SELECT ISNULL(MAX(NULLIF(o.[custom_rag], 99)), 99) FROM #module_app_rags AS o
             WHERE o.[sticky_application_id] = mr.[sticky_application_id]) AS [overall_rag],
            tc.[complexity_rag]
FROM        #module_app_rags AS mr
INNER JOIN  [dbo].[asm_application] AS a ON a.[application_id] = mr.[application_id]
LEFT JOIN   [dbo].[asm_source_category] AS sc ON sc.[source_category_id] = a.[source_category_id]
LEFT JOIN   [dbo].[asm_application_threshold_complexity] AS tc ON tc.[application_id] = a.[application_id]
OUTER APPLY (SELECT TOP 1 ag.[application_group_id], ag.[name]
             FROM [dbo].[asm_application_group_application] AS aga
             INNER JOIN [dbo].[asm_application_group] AS ag ON ag.[application_group_id] = aga.[application_group_id]
             WHERE aga.[sticky_application_id] = mr.[sticky_application_id]
             ORDER BY ag.[name]) AS g
ORDER BY    a.[product_name], mr.[module_group], mr.[name]

SELECT      rm.[id], rm.[name], rm.[identifier], rm.[module_group]
FROM        @rule_modules AS rm
WHERE       rm.[identifier] IN ({LICENSED_MODULES})
ORDER BY    rm.[module_group], rm.[name]

SELECT      mr.[rule_module_id], mr.[name], mr.[custom_rag] AS [rag], COUNT(*) AS [app_count]
FROM        #module_app_rags AS mr
GROUP BY    mr.[rule_module_id], mr.[name], mr.[custom_rag]

SELECT      a.[application_id], mr.[sticky_application_id], ISNULL(a.[product_name], N'') AS [product_name],
            ISNULL(a.[manufacturer], N'') AS [manufacturer], ISNULL(a.[version], N'') AS [version], sc.[source_category] AS [type],
            mr.[name], mr.[custom_rag], a.[original_src_file], mr.[ext_rag], ag.[name] AS [application_group_name],
            ag.[application_group_id], mr.[trust], mr.[module_group],
            (SELECT ISNULL(MAX(NULLIF(o.[custom_rag], 99)), 99) FROM #module_app_rags AS o
             WHERE o.[sticky_application_id] = mr.[sticky_application_id]) AS [overall_rag],
            tc.[complexity_rag]
FROM        #module_app_rags AS mr
INNER JOIN  [dbo].[asm_application] AS a ON a.[application_id] = mr.[application_id]
INNER JOIN  [dbo].[asm_application_group_application] AS aga ON aga.[sticky_application_id] = mr.[sticky_application_id]
INNER JOIN  [dbo].[asm_application_group] AS ag ON ag.[application_group_id] = aga.[application_group_id]
LEFT JOIN   [dbo].[asm_source_category] AS sc ON sc.[source_category_id] = a.[source_category_id]
LEFT JOIN   [dbo].[asm_application_threshold_complexity] AS tc ON tc.[application_id] = a.[application_id]
ORDER BY    ag.[name], a.[product_name], mr.[module_group], mr.[name]

DROP TABLE #module_app_rags
