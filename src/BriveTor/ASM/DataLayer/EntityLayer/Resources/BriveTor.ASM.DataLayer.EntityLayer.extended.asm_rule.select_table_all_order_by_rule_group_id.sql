-- All the rules, with their texts in the user's language, group by group.
SELECT      r.[rule_id], r.[rule_group_id], r.[identifier], r.[active], r.[description], r.[name], r.[manifestation],
            r.[remediation], r.[rag], r.[fixed_rag], r.[openquery], r.[linked_identifier], r.[algorithm]
FROM        [dbo].[fn_asm_rule_localized](@LCID) AS r
ORDER BY    r.[rule_group_id], r.[identifier]
