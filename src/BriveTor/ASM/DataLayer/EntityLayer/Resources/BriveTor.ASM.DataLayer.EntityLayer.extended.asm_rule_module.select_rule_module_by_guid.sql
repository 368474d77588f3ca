SELECT      g.[rule_group_id], g.[rule_module_id], g.[identifier], g.[active], g.[description], g.[name], g.[openquery], g.[linked_identifier]
FROM        [dbo].[asm_rule_group] AS g
INNER JOIN  [dbo].[asm_rule_module] AS m ON m.[rule_module_id] = g.[rule_module_id]
WHERE       m.[guid] = '{GUID}'
ORDER BY    g.[identifier]
