-- The application's attribute values, with their attributes and the values picked from lists.
SELECT      v.[sticky_application_id], a.[attribute_id], a.[unique_identifier], a.[is_system], a.[name], a.[data_type],
            a.[module_dependant], a.[locked], a.[show_in_applist], a.[show_in_overview], a.[show_in_issues_action],
            a.[show_in_remediation], a.[order], v.[module_id], v.[text_value], v.[float_value], v.[date_value],
            v.[boolean_value], v.[pick_value_id], p.[value] AS [pick_value], v.[rag_value]
FROM        [dbo].[atr_application_attribute] AS v
INNER JOIN  [dbo].[atr_attribute] AS a ON a.[attribute_id] = v.[attribute_id]
LEFT JOIN   [dbo].[atr_pick_value] AS p ON p.[pick_value_id] = v.[pick_value_id]
WHERE       v.[sticky_application_id] = {STICKYAPPID}
ORDER BY    a.[order], a.[name]
