-- The module of an open query rule.
SELECT      m.[rule_module_id], m.[identifier]
FROM        [dbo].[asm_rule] AS r
INNER JOIN  [dbo].[asm_rule_group] AS g ON g.[rule_group_id] = r.[rule_group_id]
INNER JOIN  [dbo].[asm_rule_module] AS m ON m.[rule_module_id] = g.[rule_module_id]
WHERE       r.[identifier] = N'{RULE_IDENTIFIER}'
