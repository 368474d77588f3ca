-- AssessmentByAction: the actions the applications {APP_TIDS} (sticky ids) need in report {REPORT_ID}. First a row an
-- application: transient id, identifier, sticky id, name, manufacturer, version, source, complexity RAG, state, the
-- worst RAG after the actions, the most complex action, then a column an action (the rules it answers) and TOTAL; then a
-- row for each application in each collection it belongs to. The web modules add the site completion.
DECLARE @report_id INT = {REPORT_ID}

SELECT      a.[application_id] AS [app_tid], a.[identifier], s.[sticky_application_id] AS [app_sid],
            ISNULL(a.[product_name], N'') AS [product_name], ISNULL(a.[manufacturer], N'') AS [manufacturer],
            ISNULL(a.[version], N'') AS [version], ISNULL(sc.[source_category], N'') AS [source], tc.[complexity_rag] AS [app_comp_rag],
            st.[sticky_application_state] AS [sticky_app_state], ISNULL(ar.[max_post_action_rag], 99) AS [max_post_action_rag],
            g.[application_group_id]
INTO        #apps
FROM        [dbo].[asm_sticky_application] AS s
INNER JOIN  [dbo].[asm_application] AS a ON a.[application_id] = s.[application_id]
LEFT JOIN   [dbo].[asm_source_category] AS sc ON sc.[source_category_id] = a.[source_category_id]
LEFT JOIN   [dbo].[asm_application_threshold_complexity] AS tc ON tc.[application_id] = a.[application_id]
LEFT JOIN   [dbo].[asm_sticky_application_state] AS st ON st.[sticky_application_state_id] = s.[sticky_application_state_id]
OUTER APPLY (SELECT * FROM [dbo].[fn_report_app_rags](@report_id, NULL, NULL) AS x
             WHERE x.[sticky_application_id] = s.[sticky_application_id]) AS ar
OUTER APPLY (SELECT TOP 1 aga.[application_group_id] FROM [dbo].[asm_application_group_application] AS aga
             WHERE aga.[sticky_application_id] = s.[sticky_application_id] ORDER BY aga.[application_group_id]) AS g
WHERE       s.[sticky_application_id] IN ({APP_TIDS})

SELECT      rc.[sticky_application_id], rc.[rule_id], ac.[name] AS [action_name], ac.[action_complexity_id]
INTO        #app_actions
FROM        [dbo].[fn_report_rule_cells](@report_id, NULL, NULL) AS rc
INNER JOIN  [dbo].[act_choice] AS ch ON ch.[rule_id] = rc.[rule_id]
INNER JOIN  [dbo].[act_sub_action] AS sa ON sa.[sub_action_id] = ch.[sub_action_id]
INNER JOIN  [dbo].[act_action] AS ac ON ac.[action_id] = sa.[action_id]
WHERE       rc.[sticky_application_id] IN (SELECT [app_sid] FROM #apps)

DECLARE @actions NVARCHAR(MAX) = ISNULL((SELECT DISTINCT N', ' + QUOTENAME(aa.[action_name]) FROM #app_actions AS aa
                                         FOR XML PATH(''), TYPE).value('.', 'NVARCHAR(MAX)'), N'')
DECLARE @action_counts NVARCHAR(MAX) = ISNULL((SELECT DISTINCT N', ISNULL(p.' + QUOTENAME(aa.[action_name]) + N', 0) AS ' + QUOTENAME(aa.[action_name])
                                               FROM #app_actions AS aa FOR XML PATH(''), TYPE).value('.', 'NVARCHAR(MAX)'), N'')

DECLARE @sql NVARCHAR(MAX) = N'SELECT a.[app_tid], a.[identifier], a.[app_sid], a.[product_name], a.[manufacturer], a.[version], a.[source],
        a.[app_comp_rag], a.[sticky_app_state], a.[max_post_action_rag],
        CAST((SELECT TOP 1 c.[name] FROM #app_actions AS x INNER JOIN [dbo].[act_action_complexity] AS c ON c.[action_complexity_id] = x.[action_complexity_id]
              WHERE x.[sticky_application_id] = a.[app_sid] ORDER BY c.[action_complexity_id] DESC) AS NVARCHAR(128)) AS [max_act_comp_rag]'
    + @action_counts + N', (SELECT COUNT(*) FROM #app_actions AS t WHERE t.[sticky_application_id] = a.[app_sid]) AS [TOTAL],
        {IE_MODULE_COLUMNS} a.[application_group_id]
    FROM #apps AS a'
    + CASE WHEN @actions = N'' THEN N'' ELSE N' LEFT JOIN (SELECT [sticky_application_id]' + @actions + N' FROM (SELECT [sticky_application_id], [action_name], [rule_id] FROM #app_actions) AS src
        PIVOT (COUNT([rule_id]) FOR [action_name] IN (' + STUFF(@actions, 1, 2, N'') + N')) AS pv) AS p ON p.[sticky_application_id] = a.[app_sid]' END
    {IE_MODULE_JOIN} + N'
    ORDER BY a.[product_name], a.[version]{IE_MODULE_GROUP_BY}'
EXEC sp_executesql @sql

-- the applications in each collection they belong to
SELECT      ag.[application_group_id], ag.[name] AS [application_group_name], a.[app_tid], a.[app_sid], a.[product_name],
            a.[manufacturer], a.[version], a.[source], a.[app_comp_rag], a.[sticky_app_state], a.[max_post_action_rag],
            CAST(NULL AS NVARCHAR(128)) AS [max_act_comp_rag]
FROM        #apps AS a
INNER JOIN  [dbo].[asm_application_group_application] AS aga ON aga.[sticky_application_id] = a.[app_sid]
INNER JOIN  [dbo].[asm_application_group] AS ag ON ag.[application_group_id] = aga.[application_group_id]
INNER JOIN  [dbo].[asm_application_group_type] AS gt ON gt.[application_group_type_id] = ag.[application_group_type_id]
            AND gt.[application_group_name] = N'Collection'
ORDER BY    ag.[name], a.[product_name]

DROP TABLE #app_actions
DROP TABLE #apps
