-- AllAppActionDetails (the actions CSV): for the applications {APP_TIDS} (transient ids), a row for each rule of report
-- {REPORT_IDENTIFIER} they triggered that has an action chosen, with the action, the sub-action, its cost and the RAGs.
SELECT      ISNULL(a.[product_name], N'') AS [Product Name], ISNULL(a.[manufacturer], N'') AS [Manufacturer],
            ISNULL(a.[version], N'') AS [Version], rc.[group_identifier] AS [Rule Group], rc.[rule_identifier] AS [Rule],
            CAST(rc.[std_rule_rag] AS NVARCHAR(16)) AS [Standard Risk],
            CAST(ISNULL(rc.[cst_rule_rag], rc.[std_rule_rag]) AS NVARCHAR(16)) AS [Custom Risk],
            ac.[name] AS [Action], CAST(ac.[rag] AS NVARCHAR(16)) AS [Action Risk], cx.[name] AS [Action Complexity],
            sa.[name] AS [Sub Action], CAST(sa.[cost] AS NVARCHAR(16)) AS [Cost]
FROM        [dbo].[rep_report] AS rr
CROSS APPLY [dbo].[fn_report_rule_cells](rr.[report_id], NULL, NULL) AS rc
INNER JOIN  [dbo].[asm_application] AS a ON a.[application_id] = rc.[application_id]
INNER JOIN  [dbo].[act_choice] AS ch ON ch.[rule_id] = rc.[rule_id]
INNER JOIN  [dbo].[act_sub_action] AS sa ON sa.[sub_action_id] = ch.[sub_action_id]
INNER JOIN  [dbo].[act_action] AS ac ON ac.[action_id] = sa.[action_id]
LEFT JOIN   [dbo].[act_action_complexity] AS cx ON cx.[action_complexity_id] = ac.[action_complexity_id]
WHERE       rr.[identifier] = N'{REPORT_IDENTIFIER}'
AND         rc.[application_id] IN ({APP_TIDS})
ORDER BY    a.[product_name], a.[version], ac.[name], rc.[rule_identifier]
