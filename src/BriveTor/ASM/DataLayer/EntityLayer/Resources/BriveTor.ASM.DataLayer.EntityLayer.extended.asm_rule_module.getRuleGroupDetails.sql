-- The module's groups and rules, with their texts in the user's language.
SELECT      g.[identifier] AS [group_identifier], g.[name] AS [group_name], g.[description] AS [group_description],
            r.[identifier], r.[name], r.[description], r.[manifestation], r.[remediation], r.[rag], r.[active]
FROM        [dbo].[fn_asm_rule_group_localized](@LCID) AS g
INNER JOIN  [dbo].[asm_rule_module] AS m ON m.[rule_module_id] = g.[rule_module_id]
INNER JOIN  [dbo].[fn_asm_rule_localized](@LCID) AS r ON r.[rule_group_id] = g.[rule_group_id]
WHERE       m.[identifier] = @identifier
ORDER BY    g.[identifier], r.[identifier]
