-- The module's rules, with their texts in the user's language.
SELECT      r.[rule_id], r.[rule_group_id], r.[identifier], r.[active], r.[description], r.[name], r.[manifestation],
            r.[remediation], r.[rag], r.[fixed_rag], r.[openquery], r.[linked_identifier], r.[algorithm]
FROM        [dbo].[fn_asm_rule_localized](@LCID) AS r
INNER JOIN  [dbo].[asm_rule_group] AS g ON g.[rule_group_id] = r.[rule_group_id]
WHERE       g.[rule_module_id] = @id
ORDER BY    g.[identifier], r.[identifier]
