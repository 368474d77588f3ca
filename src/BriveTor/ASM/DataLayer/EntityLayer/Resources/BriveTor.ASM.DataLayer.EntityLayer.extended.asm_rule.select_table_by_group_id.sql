-- The group's rules, with their texts in the user's language and the OS families they need before (pre_os_family) and
-- after (post_os_family) the migration.
SELECT      r.[rule_id], r.[rule_group_id], r.[identifier], r.[active], r.[description], r.[name], r.[manifestation],
            r.[remediation], r.[rag], r.[fixed_rag], r.[openquery], r.[linked_identifier], r.[algorithm],
            STUFF((SELECT N', ' + f.[family_identifier] FROM [dbo].[asm_rule_os_family] AS rf INNER JOIN [dbo].[snap_os_family] AS f ON f.[family_id] = rf.[family_id]
                   WHERE rf.[rule_id] = r.[rule_id] AND rf.[pre_os] = 1 FOR XML PATH('')), 1, 2, N'') AS [pre_os_family],
            STUFF((SELECT N', ' + f.[family_identifier] FROM [dbo].[asm_rule_os_family] AS rf INNER JOIN [dbo].[snap_os_family] AS f ON f.[family_id] = rf.[family_id]
                   WHERE rf.[rule_id] = r.[rule_id] AND rf.[pre_os] = 0 FOR XML PATH('')), 1, 2, N'') AS [post_os_family]
FROM        [dbo].[fn_asm_rule_localized](@LCID) AS r
INNER JOIN  [dbo].[asm_rule_group] AS g ON g.[rule_group_id] = r.[rule_group_id]
WHERE       g.[identifier] = @aGROUP_ID
ORDER BY    r.[identifier]
