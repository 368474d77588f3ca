-- The rules the application's report cells hold (the rules it triggered), with their group and module, and the action
-- chosen for each (empty where none).
SELECT DISTINCT g.[identifier] AS [rulegroup], ru.[identifier] AS [rule], m.[identifier] AS [module], ru.[rag], ru.[name],
            ru.[manifestation], ru.[remediation],
            ISNULL(aca.[identifier], N'') AS [aca.identifier], ISNULL(aca.[name], N'') AS [aca.name], aca.[rag] AS [aca.rag],
            ISNULL(aac.[name], N'') AS [aac.name], ISNULL(acsa.[identifier], N'') AS [acsa.identifier], ISNULL(acsa.[name], N'') AS [acsa.name]
FROM        [dbo].[asm_sticky_application] AS s
INNER JOIN  [dbo].[asm_application] AS a ON a.[application_id] = s.[application_id]
INNER JOIN  [dbo].[rep_axis_one] AS a1 ON a1.[identifier] = a.[identifier]
INNER JOIN  [dbo].[rep_cell] AS c ON c.[axis_one_id] = a1.[axis_one_id]
INNER JOIN  [dbo].[rep_axis_three] AS a3 ON a3.[axis_three_id] = c.[axis_three_id]
INNER JOIN  [dbo].[rep_report] AS r ON r.[report_id] = c.[report_id]
INNER JOIN  [dbo].[asm_rule_module] AS m ON m.[identifier] = r.[identifier]
INNER JOIN  [dbo].[asm_rule_group] AS g ON g.[rule_module_id] = m.[rule_module_id]
INNER JOIN  [dbo].[asm_rule] AS ru ON ru.[rule_group_id] = g.[rule_group_id] AND ru.[identifier] = a3.[identifier]
LEFT JOIN   [dbo].[act_choice] AS ch ON ch.[rule_id] = ru.[rule_id]
LEFT JOIN   [dbo].[act_sub_action] AS acsa ON acsa.[sub_action_id] = ch.[sub_action_id]
LEFT JOIN   [dbo].[act_action] AS aca ON aca.[action_id] = acsa.[action_id]
LEFT JOIN   [dbo].[act_action_complexity] AS aac ON aac.[action_complexity_id] = aca.[action_complexity_id]
WHERE       s.[sticky_application_id] = {%STICKY_APPLICATION_ID%}
