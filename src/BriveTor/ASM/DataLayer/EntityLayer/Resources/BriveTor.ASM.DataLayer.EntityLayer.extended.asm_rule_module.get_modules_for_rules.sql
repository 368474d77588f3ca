SELECT DISTINCT g.[rule_module_id]
FROM        [dbo].[asm_rule] AS r
INNER JOIN  [dbo].[asm_rule_group] AS g ON g.[rule_group_id] = r.[rule_group_id]
WHERE       r.[rule_id] IN ({RULE_IDS})
