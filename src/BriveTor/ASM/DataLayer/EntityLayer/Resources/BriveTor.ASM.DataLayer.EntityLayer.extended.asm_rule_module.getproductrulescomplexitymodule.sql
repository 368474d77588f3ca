-- The module's rules with how many of the applications each one triggered.
SELECT      r.[rule_id], r.[identifier], r.[name], r.[rag],
            (SELECT COUNT(DISTINCT a1.[axis_one_id])
             FROM [dbo].[rep_cell] AS c
             INNER JOIN [dbo].[rep_axis_one] AS a1 ON a1.[axis_one_id] = c.[axis_one_id]
             INNER JOIN [dbo].[rep_axis_three] AS a3 ON a3.[axis_three_id] = c.[axis_three_id]
             WHERE a3.[identifier] = r.[identifier] AND a1.[identifier] IN (SELECT CAST([id] AS NVARCHAR(128)) FROM [dbo].[fn_id_list_to_table](@app_ids))) AS [applications]
FROM        [dbo].[asm_rule] AS r
INNER JOIN  [dbo].[asm_rule_group] AS g ON g.[rule_group_id] = r.[rule_group_id]
INNER JOIN  [dbo].[asm_rule_module] AS m ON m.[rule_module_id] = g.[rule_module_id]
WHERE       m.[identifier] = @identifier
ORDER BY    r.[identifier]
