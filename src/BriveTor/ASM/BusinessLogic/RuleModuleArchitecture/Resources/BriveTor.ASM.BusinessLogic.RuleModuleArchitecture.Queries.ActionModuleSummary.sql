-- ActionModuleSummary: for each module, the actions chosen for the rules the applications triggered (the selected
-- applications, #selectedapps, or all), with how many applications each action touches and the worst RAG it leaves.
CREATE TABLE #selectedapps ([sticky_application_id] INT)
{SELECTEDAPPS}

SELECT      m.[identifier] AS [rule_module_identifier], m.[name] AS [module_name], m.[product] AS [module_group],
            a.[identifier] AS [action_identifier], a.[name] AS [action_name], a.[rag] AS [action_rag],
            COUNT(DISTINCT asa.[sticky_application_id]) AS [application_count]
FROM        [dbo].[rep_report] AS rr
CROSS APPLY [dbo].[fn_report_rule_cells](rr.[report_id], NULL, NULL) AS rc
INNER JOIN  [dbo].[asm_sticky_application] AS asa ON asa.[sticky_application_id] = rc.[sticky_application_id]
{SELECTEDAPPSJOIN}
INNER JOIN  [dbo].[asm_rule_module] AS m ON m.[rule_module_id] = rc.[rule_module_id]
INNER JOIN  [dbo].[act_choice] AS ch ON ch.[rule_id] = rc.[rule_id]
INNER JOIN  [dbo].[act_sub_action] AS sa ON sa.[sub_action_id] = ch.[sub_action_id]
INNER JOIN  [dbo].[act_action] AS a ON a.[action_id] = sa.[action_id]
GROUP BY    m.[identifier], m.[name], m.[product], a.[identifier], a.[name], a.[rag]
ORDER BY    m.[product], m.[name], a.[rag] DESC, a.[name]

DROP TABLE #selectedapps
