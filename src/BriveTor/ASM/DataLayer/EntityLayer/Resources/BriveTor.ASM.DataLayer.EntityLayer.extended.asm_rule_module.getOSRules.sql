-- The module's rules with the OS families they depend on.
SELECT      r.[rule_id], r.[identifier], r.[active], f.[family_name], rf.[pre_os] AS [RequiresPreOS]
FROM        [dbo].[asm_rule] AS r
INNER JOIN  [dbo].[asm_rule_group] AS g ON g.[rule_group_id] = r.[rule_group_id]
INNER JOIN  [dbo].[asm_rule_os_family] AS rf ON rf.[rule_id] = r.[rule_id]
INNER JOIN  [dbo].[snap_os_family] AS f ON f.[family_id] = rf.[family_id]
WHERE       g.[rule_module_id] = {RULE_MODULE_ID}
ORDER BY    r.[identifier]
