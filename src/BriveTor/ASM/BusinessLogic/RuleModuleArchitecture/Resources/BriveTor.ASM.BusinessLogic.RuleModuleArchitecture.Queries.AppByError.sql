-- AppByError (the issues by rule, the quick start and the estate view): the rules of module {MODULE_NAME} that the
-- applications {APP_SIDS} (sticky ids) triggered.
DECLARE @report_id INT = (SELECT [report_id] FROM [dbo].[rep_report] WHERE [identifier] = N'{MODULE_NAME}')

SELECT      rc.[group_identifier], rc.[rule_identifier], rc.[application_id], rc.[sticky_application_id], rc.[assessment_only],
            rc.[cell_id], rc.[group_identifier] AS [rule_group_identifier], rc.[std_rule_rag], rc.[cst_rule_rag]
INTO        #rule_apps
FROM        [dbo].[fn_report_rule_cells](@report_id, NULL, NULL) AS rc
WHERE       rc.[sticky_application_id] IN ({APP_SIDS})

-- each triggered rule with an application: its group, the rule, the application (transient, sticky) and the rule's RAGs;
-- an application licensed to assessment level only has no transient id here
SELECT      ra.[group_identifier], ra.[rule_identifier], CASE WHEN ra.[assessment_only] = 1 THEN NULL ELSE ra.[application_id] END AS [application_id],
            ra.[sticky_application_id], ra.[rule_group_identifier], ra.[std_rule_rag], ra.[cst_rule_rag]
FROM        #rule_apps AS ra
ORDER BY    ra.[rule_identifier], ra.[sticky_application_id]

-- each rule of the module with the action chosen for it: its name, the sub-action's name and the action's RAG
SELECT      g.[identifier] AS [rule_group_identifier], r.[identifier] AS [rule_identifier], r.[rule_id],
            a.[name] AS [action_name], sa.[name] AS [sub_action_name], a.[rag] AS [action_rag]
FROM        [dbo].[asm_rule_module] AS m
INNER JOIN  [dbo].[asm_rule_group] AS g ON g.[rule_module_id] = m.[rule_module_id]
INNER JOIN  [dbo].[asm_rule] AS r ON r.[rule_group_id] = g.[rule_group_id]
INNER JOIN  [dbo].[act_choice] AS ch ON ch.[rule_id] = r.[rule_id]
INNER JOIN  [dbo].[act_sub_action] AS sa ON sa.[sub_action_id] = ch.[sub_action_id]
INNER JOIN  [dbo].[act_action] AS a ON a.[action_id] = sa.[action_id]
WHERE       m.[identifier] = N'{MODULE_NAME}'
ORDER BY    r.[identifier], a.[rag] DESC

-- the applications: transient id, name, manufacturer, version, sticky id
SELECT      a.[application_id], ISNULL(a.[product_name], N'') AS [product_name], ISNULL(a.[manufacturer], N'') AS [manufacturer],
            ISNULL(a.[version], N'') AS [version], s.[sticky_application_id]
FROM        [dbo].[asm_sticky_application] AS s
INNER JOIN  [dbo].[asm_application] AS a ON a.[application_id] = s.[application_id]
WHERE       s.[sticky_application_id] IN ({APP_SIDS})

-- the number of applications each rule was triggered by
SELECT      ra.[rule_identifier], COUNT(DISTINCT ra.[sticky_application_id]) AS [app_count]
FROM        #rule_apps AS ra
GROUP BY    ra.[rule_identifier]

-- each action and sub-action chosen for the triggered rules: the applications it touches, and of those the ones licensed
-- to assessment level only
SELECT      a.[identifier] + N':' + sa.[identifier] AS [action_subaction_id], COUNT(DISTINCT ra.[sticky_application_id]) AS [total_apps],
            COUNT(DISTINCT CASE WHEN ra.[assessment_only] = 1 THEN ra.[sticky_application_id] END) AS [assessment_count]
FROM        #rule_apps AS ra
INNER JOIN  [dbo].[asm_rule_group] AS g ON g.[identifier] = ra.[group_identifier]
INNER JOIN  [dbo].[asm_rule_module] AS m ON m.[rule_module_id] = g.[rule_module_id] AND m.[identifier] = N'{MODULE_NAME}'
INNER JOIN  [dbo].[asm_rule] AS r ON r.[rule_group_id] = g.[rule_group_id] AND r.[identifier] = ra.[rule_identifier]
INNER JOIN  [dbo].[act_choice] AS ch ON ch.[rule_id] = r.[rule_id]
INNER JOIN  [dbo].[act_sub_action] AS sa ON sa.[sub_action_id] = ch.[sub_action_id]
INNER JOIN  [dbo].[act_action] AS a ON a.[action_id] = sa.[action_id]
GROUP BY    a.[identifier], sa.[identifier]

-- the applications by their customised RAG, then by their standard RAG
SELECT      ISNULL(ar.[custom_rag], ar.[standard_rag]) AS [rag], COUNT(*) AS [app_count]
FROM        [dbo].[fn_report_app_rags](@report_id, NULL, NULL) AS ar
WHERE       ar.[sticky_application_id] IN ({APP_SIDS})
GROUP BY    ISNULL(ar.[custom_rag], ar.[standard_rag])

SELECT      ar.[standard_rag] AS [rag], COUNT(*) AS [app_count]
FROM        [dbo].[fn_report_app_rags](@report_id, NULL, NULL) AS ar
WHERE       ar.[sticky_application_id] IN ({APP_SIDS})
GROUP BY    ar.[standard_rag]

-- the applications asked for, and how many of them the module analysed
SELECT      COUNT(*) AS [total_apps],
            (SELECT COUNT(DISTINCT ar.[sticky_application_id]) FROM [dbo].[fn_report_app_rags](@report_id, NULL, NULL) AS ar
             WHERE ar.[sticky_application_id] IN ({APP_SIDS})) AS [analysed_apps]
FROM        [dbo].[asm_sticky_application] AS s
WHERE       s.[sticky_application_id] IN ({APP_SIDS})

DROP TABLE #rule_apps
