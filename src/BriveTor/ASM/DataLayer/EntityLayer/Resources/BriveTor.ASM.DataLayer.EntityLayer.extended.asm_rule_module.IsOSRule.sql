-- The modules whose rules depend on an OS image, when the module given has such rules itself.
SELECT DISTINCT m.[rule_module_id], m.[identifier]
FROM        [dbo].[asm_rule_module] AS m
INNER JOIN  [dbo].[asm_rule_group] AS g ON g.[rule_module_id] = m.[rule_module_id]
INNER JOIN  [dbo].[asm_rule] AS r ON r.[rule_group_id] = g.[rule_group_id]
INNER JOIN  [dbo].[asm_rule_os_family] AS rf ON rf.[rule_id] = r.[rule_id]
WHERE       m.[active] = 1
AND         EXISTS (SELECT * FROM [dbo].[asm_rule_group] AS g2 INNER JOIN [dbo].[asm_rule] AS r2 ON r2.[rule_group_id] = g2.[rule_group_id]
                    INNER JOIN [dbo].[asm_rule_os_family] AS rf2 ON rf2.[rule_id] = r2.[rule_id] WHERE g2.[rule_module_id] = {RULE_MODULE_ID})
