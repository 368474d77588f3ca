-- The attributes an application can have (all of them), with their pick lists.
SELECT      a.[attribute_id], a.[unique_identifier], a.[is_system], a.[name], a.[data_type], a.[module_dependant], a.[locked],
            a.[show_in_applist], a.[show_in_overview], a.[show_in_issues_action], a.[show_in_remediation], a.[order],
            pl.[pick_list_id]
FROM        [dbo].[atr_attribute] AS a
LEFT JOIN   [dbo].[atr_attribute_pick_list] AS pl ON pl.[attribute_id] = a.[attribute_id]
WHERE       EXISTS (SELECT * FROM [dbo].[asm_sticky_application] AS s WHERE s.[sticky_application_id] = {STICKYAPPID})
ORDER BY    a.[order], a.[name]
