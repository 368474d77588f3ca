-- The module's rules, with their texts in the user's language and their module's identifier.
SELECT      r.[rule_id], r.[rule_group_id], r.[identifier], r.[active], r.[description], r.[name], r.[manifestation],
            r.[remediation], r.[rag], r.[fixed_rag], r.[openquery], r.[linked_identifier], r.[algorithm],
            m.[identifier] AS [rule_module_identifier]
FROM        [dbo].[fn_asm_rule_localized](@LCID) AS r
INNER JOIN  [dbo].[asm_rule_group] AS g ON g.[rule_group_id] = r.[rule_group_id]
INNER JOIN  [dbo].[asm_rule_module] AS m ON m.[rule_module_id] = g.[rule_module_id]
WHERE       m.[identifier] = @identifier
ORDER BY    g.[identifier], r.[identifier]
