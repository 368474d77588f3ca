-- The rules the task's processing runs ended, with their groups, modules and how long each took.
SELECT      r.[identifier], r.[description], r.[manifestation], pr.[success], pr.[reason],
            pr.[started] AS [rule_started], pr.[ended] AS [rule_ended],
            g.[name] AS [rule_group_name], g.[description] AS [rule_group_description], m.[identifier] AS [rule_module],
            CAST(pr.[ended] - pr.[started] AS DATETIME) AS [duration]
FROM        [dbo].[asm_processing] AS p
INNER JOIN  [dbo].[asm_processing_rule] AS pr ON pr.[processing_id] = p.[processing_id]
INNER JOIN  [dbo].[asm_rule] AS r ON r.[rule_id] = pr.[rule_id]
INNER JOIN  [dbo].[asm_rule_group] AS g ON g.[rule_group_id] = r.[rule_group_id]
INNER JOIN  [dbo].[asm_rule_module] AS m ON m.[rule_module_id] = g.[rule_module_id]
WHERE       p.[task_id] = {%TASK_ID%} AND pr.[ended] IS NOT NULL
ORDER BY    pr.[started]
